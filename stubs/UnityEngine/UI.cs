// Plain stand-in for UnityEngine.UI: the UI components the scripts use, holding their values
// (sprite, colour, text, alpha, interactable); nothing is drawn. A UI element's world position is its
// transform's, in the one world space the canvases share.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour
	{
		protected virtual void Awake() { }
		protected virtual void OnEnable() { }
		protected virtual void Start() { }
		protected virtual void OnDisable() { }
		protected virtual void OnDestroy() { }
	}

	public interface ICanvasRaycastFilter { bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera); }
}

namespace UnityEngine
{
	public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

	public class Canvas : Behaviour
	{
		public Camera worldCamera;
		public RenderMode renderMode = RenderMode.ScreenSpaceCamera;
		public int sortingOrder;
		public string sortingLayerName = "Default";
		public bool overrideSorting;
		public float planeDistance = 100;
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha = 1;
		public bool interactable = true;
		public bool blocksRaycasts = true;
	}
}

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class Graphic : UIBehaviour
	{
		[SerializeField] Color m_Color = Color.white;
		public virtual Color color { get { return m_Color; } set { m_Color = value; } }
		public bool raycastTarget = true;
		public Material material;
		public RectTransform rectTransform { get { return transform as RectTransform; } }
		public Canvas canvas { get { return GetComponentInParent<Canvas>(); } }
		public virtual Texture mainTexture { get { return null; } }
		public virtual void SetNativeSize() { }
		/// <summary>
		/// Unlike Unity, which fades the canvas renderer's alpha over the duration and leaves color
		/// alone, this stub writes the alpha into color at once and ignores duration and
		/// ignoreTimeScale.
		/// </summary>
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { Color c = color; c.a = alpha; color = c; }
	}

	public class MaskableGraphic : Graphic
	{
		public bool maskable = true;
	}

	public class Image : MaskableGraphic
	{
		public enum Type { Simple, Sliced, Tiled, Filled }
		public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
		public Sprite sprite;
		/// <summary>
		/// Unity keeps an override sprite apart from sprite, so setting it leaves sprite unchanged.
		/// Here both names read and write the same field, so setting overrideSprite replaces
		/// sprite.
		/// </summary>
		public Sprite overrideSprite { get { return sprite; } set { sprite = value; } }
		public Type type;
		public FillMethod fillMethod;
		public float fillAmount = 1;
		public bool preserveAspect;
		public override Texture mainTexture { get { return sprite != null ? sprite.texture : null; } }
		public override void SetNativeSize()
		{
			if (sprite != null && rectTransform != null) rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
		}
	}

	public class RawImage : MaskableGraphic
	{
		public Texture texture;
		public Rect uvRect = new Rect(0, 0, 1, 1);
		public override Texture mainTexture { get { return texture; } }
		public override void SetNativeSize()
		{
			if (texture != null && rectTransform != null) rectTransform.sizeDelta = new Vector2(texture.width, texture.height);
		}
	}

	public class Text : MaskableGraphic
	{
		[SerializeField] string m_Text = "";
		public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
		public int fontSize = 14;
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable = true;
		public Graphic targetGraphic;
		public Image image { get { return targetGraphic as Image; } set { targetGraphic = value; } }
	}

	public class Button : Selectable, IPointerClickHandler
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			// Unity also ignores clicks that are not the left button and treats the button as not
			// interactable when a parent CanvasGroup blocks interaction. This stub checks only its
			// own interactable flag and whether it is active and enabled.
			if (interactable && isActiveAndEnabled) onClick.Invoke();
		}
	}

	public class Toggle : Selectable
	{
		/// <summary>
		/// isOn here is a plain field. Unity's setter also fires onValueChanged and updates the
		/// toggle group; none of that happens in this stub.
		/// </summary>
		public bool isOn;
	}

	public class Mask : UIBehaviour
	{
		public bool showMaskGraphic = true;
	}

	public class LayoutGroup : UIBehaviour
	{
		public float spacing;
	}
	public class HorizontalOrVerticalLayoutGroup : LayoutGroup { }
	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
	public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

	/// <summary>Scrolls its content along the drag (horizontal or vertical); no inertia or elasticity.</summary>
	public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		public RectTransform content;
		public bool horizontal = true;
		public bool vertical = true;
		public float scrollSensitivity = 1;
		Vector2 m_StartContent, m_StartPointer;
		bool m_Dragging;

		public virtual void OnBeginDrag(PointerEventData eventData)
		{
			if (content == null) return;
			m_Dragging = true;
			m_StartContent = content.anchoredPosition;
			m_StartPointer = ToLocal(eventData.position);
		}
		public virtual void OnDrag(PointerEventData eventData)
		{
			if (!m_Dragging || content == null) return;
			Vector2 d = ToLocal(eventData.position) - m_StartPointer;
			if (!horizontal) d.x = 0;
			if (!vertical) d.y = 0;
			content.anchoredPosition = m_StartContent + d;
		}
		public virtual void OnEndDrag(PointerEventData eventData) { m_Dragging = false; }
		Vector2 ToLocal(Vector2 screen)
		{
			// Unity maps the pointer into the viewport rect through the camera that pressed it.
			// This stub goes through Camera.main, or takes the screen point as a world point when
			// there is no main camera, and then uses this object's transform.
			Camera cam = Camera.main;
			Vector3 world = cam != null ? cam.ScreenToWorldPoint(screen) : (Vector3)screen;
			return transform.InverseTransformPoint(world);
		}
	}
}
