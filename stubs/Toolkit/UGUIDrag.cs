// Replacement for the toolkit's UGUIDrag, doing the real work: a UI element (a tool icon) that the
// pointer drags. A drag starts only when every DragValidCheckEvent handler answers true (else it is
// left to the ScrollRect, which BaseTool forwards to). While dragging, dragTarget is lifted to
// dragingParentNode or the root Canvas, follows the pointer's world position (z kept), its Graphic
// stops catching raycasts, and each drag event sends onHoverMethodName(Collider2D[] under triggerPos)
// or onHoverOutMethodName to its own object. canDrag = false during a drag stops the following and
// skips the end of that drag. On release it glides back (BackPosition) unless dragingParentNode is
// set, in which case it stays where it was dropped.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UGUIDrag : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	public delegate bool DragValidCheckHandler(PointerEventData eventData);

	const float BackDuration = 0.3f;

	public event DragValidCheckHandler DragValidCheckEvent;
	public event Action<UGUIDrag, PointerEventData> OnBeginDragAction;
	public event Action<UGUIDrag, PointerEventData> OnDragAction;
	public event Action<UGUIDrag, PointerEventData> OnEndDragAction;
	public event Action<UGUIDrag> OnTweenOverAction;

	/// <summary>Where the target is parented while dragged (default: the root Canvas); when set, a drop stays put.</summary>
	public Transform dragingParentNode;
	public bool sendHoverEvent;
	public string onHoverMethodName = "";
	public string onHoverOutMethodName = "";
	[SerializeField] Transform m_DragTarget;
	[SerializeField] Transform m_TriggerPos;

	[NonSerialized] bool m_CanDrag = true;
	[NonSerialized] bool m_Dragging, m_Tweening, m_HasStart;
	[NonSerialized] Transform m_StartParent;
	[NonSerialized] Vector3 m_StartLocal;
	[NonSerialized] int m_StartSibling;
	[NonSerialized] Graphic m_Graphic;
	[NonSerialized] bool m_RaycastWas;

	/// <summary>The transform that moves (default: this one).</summary>
	public Transform dragTarget
	{
		get { return m_DragTarget != null ? m_DragTarget : transform; }
		set { m_DragTarget = value; }
	}
	/// <summary>The point whose colliders are reported (default: dragTarget).</summary>
	public Transform triggerPos
	{
		get { return m_TriggerPos != null ? m_TriggerPos : dragTarget; }
		set { m_TriggerPos = value; }
	}
	public Vector3 dragTargetWorldPos
	{
		get { return dragTarget.position; }
		set { dragTarget.position = value; }
	}
	public bool canDrag { get { return m_CanDrag; } set { m_CanDrag = value; } }
	public bool isDragging { get { return m_Dragging; } }

	public void OnBeginDrag(PointerEventData eventData)
	{
		if (m_Dragging || m_Tweening || !m_CanDrag) return;
		if (DragValidCheckEvent != null)
			foreach (DragValidCheckHandler check in DragValidCheckEvent.GetInvocationList())
				if (!check(eventData)) return;
		Transform t = dragTarget;
		if (!m_HasStart)
		{
			m_StartParent = t.parent;
			m_StartLocal = t.localPosition;
			m_StartSibling = t.GetSiblingIndex();
			m_HasStart = true;
		}
		Transform p = dragingParentNode != null ? dragingParentNode : DragCanvas();
		if (p != null && p != t && !p.IsChildOf(t))
		{
			if (t.parent != p) t.SetParent(p, true);
			t.SetAsLastSibling();
		}
		m_Graphic = GetComponent<Graphic>();
		if (m_Graphic != null)
		{
			m_RaycastWas = m_Graphic.raycastTarget;
			m_Graphic.raycastTarget = false;
		}
		m_Dragging = true;
		Follow(eventData);
		if (OnBeginDragAction != null) OnBeginDragAction(this, eventData);
	}

	public void OnDrag(PointerEventData eventData)
	{
		if (!m_Dragging || !m_CanDrag) return;
		Follow(eventData);
		if (OnDragAction != null) OnDragAction(this, eventData);
		if (m_Dragging && m_CanDrag && sendHoverEvent) SendHover();
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		if (!m_Dragging) return;
		m_Dragging = false;
		if (!m_CanDrag) return;
		if (OnEndDragAction != null) OnEndDragAction(this, eventData);
		if (m_Tweening || !m_HasStart) return;
		if (dragingParentNode != null)
		{
			m_HasStart = false;
			RestoreRaycast();
		}
		else BackPosition();
	}

	/// <summary>Glides dragTarget back to its place and parent from before the drag; disabled meanwhile, then fires OnTweenOverAction.</summary>
	public void BackPosition()
	{
		if (m_Tweening || !m_HasStart) return;
		m_Dragging = false;
		m_Tweening = true;
		enabled = false;
		Transform t = ReturnToParent();
		ToolkitTween.MoveLocal(t, m_StartLocal, BackDuration, TweenOver);
	}

	void TweenOver()
	{
		m_Tweening = false;
		m_HasStart = false;
		m_CanDrag = true;
		RestoreRaycast();
		enabled = true;
		if (OnTweenOverAction != null) OnTweenOverAction(this);
	}

	// Turned off by another script in the middle of a drag: the target goes straight back, and stays off.
	void OnDisable()
	{
		if (!m_Dragging || m_Tweening) return;
		m_Dragging = false;
		m_HasStart = false;
		ReturnToParent().localPosition = m_StartLocal;
		RestoreRaycast();
		if (OnTweenOverAction != null) OnTweenOverAction(this);
	}

	Transform ReturnToParent()
	{
		Transform t = dragTarget;
		bool parentGone = !ReferenceEquals(m_StartParent, null) && m_StartParent == null;
		if (t.parent != m_StartParent && !parentGone) t.SetParent(m_StartParent, true);
		t.SetSiblingIndex(m_StartSibling);
		return t;
	}

	void RestoreRaycast()
	{
		if (m_Graphic != null) m_Graphic.raycastTarget = m_RaycastWas;
		m_Graphic = null;
	}

	void Follow(PointerEventData eventData)
	{
		Camera cam = Camera.main;
		if (cam == null) return;
		Transform t = dragTarget;
		Vector3 w = cam.ScreenToWorldPoint(eventData.position);
		t.position = new Vector3(w.x, w.y, t.position.z);
	}

	void SendHover()
	{
		Transform t = dragTarget;
		List<Collider2D> hits = new List<Collider2D>();
		foreach (Collider2D c in Physics2D.OverlapPointAll(triggerPos.position))
			if (!c.transform.IsChildOf(t)) hits.Add(c);
		if (hits.Count > 0)
		{
			if (!string.IsNullOrEmpty(onHoverMethodName)) gameObject.SendMessage(onHoverMethodName, hits.ToArray(), SendMessageOptions.DontRequireReceiver);
		}
		else if (!string.IsNullOrEmpty(onHoverOutMethodName)) gameObject.SendMessage(onHoverOutMethodName, null, SendMessageOptions.DontRequireReceiver);
	}

	// The outermost Canvas above the target, else the scene's /Canvas.
	Transform DragCanvas()
	{
		Transform found = null;
		for (Transform p = dragTarget.parent; p != null; p = p.parent)
			if (p.GetComponent<Canvas>() != null) found = p;
		if (found != null) return found;
		GameObject root = GameObject.Find("/Canvas");
		return root != null ? root.transform : null;
	}
}
