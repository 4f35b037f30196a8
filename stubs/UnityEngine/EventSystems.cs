// Plain stand-in for UnityEngine.EventSystems: the pointer handler interfaces, the event data, the
// EventTrigger component, and ExecuteEvents, which delivers a pointer event to every enabled handler
// on the object hit or, failing that, on its nearest parent that has one.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

	public class BaseEventData
	{
		public GameObject selectedObject;
		public bool used;
		public void Use() { used = true; }
	}

	public class PointerEventData : BaseEventData
	{
		public Vector2 position;
		public Vector2 pressPosition;
		public Vector2 delta;
		public bool dragging;
		public GameObject pointerPress;
		public GameObject pointerDrag;
		public GameObject pointerEnter;
		public int pointerId;
		public int clickCount = 1;
		/// <summary>
		/// Always gives Camera.main here, unlike Unity, which gives the camera that raycast the
		/// press and null for a Screen Space - Overlay canvas.
		/// </summary>
		public Camera pressEventCamera { get { return Camera.main; } }
		public Camera enterEventCamera { get { return Camera.main; } }
	}

	public enum EventTriggerType { PointerEnter = 0, PointerExit = 1, PointerDown = 2, PointerUp = 3, PointerClick = 4, Drag = 5, Drop = 6, Scroll = 7, UpdateSelected = 8, Select = 9, Deselect = 10, Move = 11, InitializePotentialDrag = 12, BeginDrag = 13, EndDrag = 14, Submit = 15, Cancel = 16 }

	/// <summary>
	/// Only these eight pointer and drag handlers are implemented, so entries for Drop, Scroll,
	/// Select, Deselect, Move, Submit, Cancel and the other types never fire here, unlike Unity's
	/// EventTrigger, which handles them all.
	/// </summary>
	public class EventTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerEnterHandler, IPointerExitHandler
	{
		[Serializable] public class TriggerEvent : UnityEvent<BaseEventData> { }
		[Serializable]
		public class Entry
		{
			public EventTriggerType eventID = EventTriggerType.PointerClick;
			public TriggerEvent callback = new TriggerEvent();
		}
		public List<Entry> triggers = new List<Entry>();

		void Execute(EventTriggerType id, BaseEventData data)
		{
			foreach (Entry e in triggers.ToArray()) if (e.eventID == id && e.callback != null) e.callback.Invoke(data);
		}
		public virtual void OnPointerDown(PointerEventData d) { Execute(EventTriggerType.PointerDown, d); }
		public virtual void OnPointerUp(PointerEventData d) { Execute(EventTriggerType.PointerUp, d); }
		public virtual void OnPointerClick(PointerEventData d) { Execute(EventTriggerType.PointerClick, d); }
		public virtual void OnBeginDrag(PointerEventData d) { Execute(EventTriggerType.BeginDrag, d); }
		public virtual void OnDrag(PointerEventData d) { Execute(EventTriggerType.Drag, d); }
		public virtual void OnEndDrag(PointerEventData d) { Execute(EventTriggerType.EndDrag, d); }
		public virtual void OnPointerEnter(PointerEventData d) { Execute(EventTriggerType.PointerEnter, d); }
		public virtual void OnPointerExit(PointerEventData d) { Execute(EventTriggerType.PointerExit, d); }
	}

	public static class ExecuteEvents
	{
		/// <summary>The object, or its nearest parent, that has an enabled handler of type T.</summary>
		public static GameObject GetEventHandler<T>(GameObject go) where T : IEventSystemHandler
		{
			for (Transform t = go == null ? null : go.transform; t != null; t = t.parent)
				if (Handlers<T>(t.gameObject).Count > 0) return t.gameObject;
			return null;
		}
		static List<T> Handlers<T>(GameObject go)
		{
			List<T> l = new List<T>();
			if (!go.activeInHierarchy) return l;
			foreach (Component c in go.GetComponents<Component>())
				if (c is T && (!(c is Behaviour) || ((Behaviour)c).enabled)) l.Add((T)(object)c);
			return l;
		}
		/// <summary>Calls every enabled handler of type T on the object; false when it has none.</summary>
		public static bool Execute<T>(GameObject go, BaseEventData data, Action<T, BaseEventData> functor) where T : IEventSystemHandler
		{
			if (go == null) return false;
			List<T> hs = Handlers<T>(go);
			foreach (T h in hs)
			{
				if (h is Object && !(Object)(object)h) continue;
				try { functor(h, data); }
				catch (Exception e) { Debug.LogException(e); }
			}
			return hs.Count > 0;
		}
		/// <summary>Delivers the event to the object or its nearest parent with a handler; returns that object.</summary>
		public static GameObject ExecuteHierarchy<T>(GameObject go, BaseEventData data, Action<T, BaseEventData> functor) where T : IEventSystemHandler
		{
			GameObject h = GetEventHandler<T>(go);
			if (h != null) Execute(h, data, functor);
			return h;
		}
	}
}
