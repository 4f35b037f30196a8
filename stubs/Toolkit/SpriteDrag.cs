// Replacement for the toolkit's SpriteDrag, doing the real work: a world sprite dragged by the mouse,
// polled in Update. A press (Input.GetMouseButtonDown(0)) over one of its own enabled Collider2Ds
// starts the drag; while the button is held the object's position follows the pointer's world
// position (z kept) and, with sendHoverEvent, each frame sends onHoverMethodName(Collider2D[] under
// its position, its own colliders left out) or onHoverOutMethodName. canDrag = false during a drag
// stops the following and skips the end of that drag. On release it glides back (BackPosition).
using System;
using System.Collections.Generic;
using UnityEngine;

public class SpriteDrag : MonoBehaviour
{
	const float BackDuration = 0.3f;

	public event Action<SpriteDrag> OnBeginDragAction;
	public event Action<SpriteDrag> OnDragAction;
	public event Action<SpriteDrag> OnEndDragAction;

	public bool sendHoverEvent;
	public string onHoverMethodName = "";
	public string onHoverOutMethodName = "";

	[NonSerialized] bool m_CanDrag = true;
	[NonSerialized] bool m_Dragging, m_Tweening, m_HasStart;
	[NonSerialized] Vector3 m_StartLocal;

	public bool canDrag { get { return m_CanDrag; } set { m_CanDrag = value; } }
	public bool isDragging { get { return m_Dragging; } }

	void Update()
	{
		Camera cam = Camera.main;
		if (cam == null || m_Tweening) return;
		Vector3 w = cam.ScreenToWorldPoint(Input.mousePosition);
		if (!m_Dragging)
		{
			if (m_CanDrag && Input.GetMouseButtonDown(0) && Hit(w)) Begin(w);
			return;
		}
		if (!Input.GetMouseButton(0))
		{
			End();
			return;
		}
		if (!m_CanDrag) return;
		Follow(w);
		if (OnDragAction != null) OnDragAction(this);
		if (m_Dragging && m_CanDrag && sendHoverEvent) SendHover();
	}

	bool Hit(Vector3 w)
	{
		foreach (Collider2D c in GetComponents<Collider2D>())
			if (c.enabled && c.OverlapPoint(w)) return true;
		return false;
	}

	void Begin(Vector3 w)
	{
		if (!m_HasStart)
		{
			m_StartLocal = transform.localPosition;
			m_HasStart = true;
		}
		m_Dragging = true;
		Follow(w);
		if (OnBeginDragAction != null) OnBeginDragAction(this);
	}

	void End()
	{
		m_Dragging = false;
		if (!m_CanDrag) return;
		if (OnEndDragAction != null) OnEndDragAction(this);
		BackPosition();
	}

	/// <summary>Glides back to where the drag started; disabled meanwhile, then enabled with canDrag true.</summary>
	public void BackPosition()
	{
		if (m_Tweening || !m_HasStart) return;
		m_Dragging = false;
		m_Tweening = true;
		enabled = false;
		ToolkitTween.MoveLocal(transform, m_StartLocal, BackDuration, TweenOver);
	}

	void TweenOver()
	{
		m_Tweening = false;
		m_HasStart = false;
		m_CanDrag = true;
		enabled = true;
	}

	// Turned off by another script in the middle of a drag: it goes straight back, and stays off.
	void OnDisable()
	{
		if (!m_Dragging || m_Tweening) return;
		m_Dragging = false;
		m_HasStart = false;
		transform.localPosition = m_StartLocal;
	}

	void Follow(Vector3 w)
	{
		transform.position = new Vector3(w.x, w.y, transform.position.z);
	}

	void SendHover()
	{
		List<Collider2D> hits = new List<Collider2D>();
		foreach (Collider2D c in Physics2D.OverlapPointAll(transform.position))
			if (c.gameObject != gameObject) hits.Add(c);
		if (hits.Count > 0)
		{
			if (!string.IsNullOrEmpty(onHoverMethodName)) gameObject.SendMessage(onHoverMethodName, hits.ToArray(), SendMessageOptions.DontRequireReceiver);
		}
		else if (!string.IsNullOrEmpty(onHoverOutMethodName)) gameObject.SendMessage(onHoverOutMethodName, null, SendMessageOptions.DontRequireReceiver);
	}
}
