/*
 * Fires a confirm event the first time the dragged tool hovers an enabled collider. It records the
 * collider's name, removes indicators, disables input and sends the tool back. Only the first
 * collider in the hover array is checked.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class L5DragTool : CollisionTriggerTool
{
    private string _ColName;
    [UnityEngine.Space]
    [UnityEngine.Header("DragTool Tool")]
    [UnityEngine.SerializeField]
    private UnityEvent m_OnHoverconfirmEvent = new UnityEvent();

    public UnityEvent OnHoverconfirmEvent
    {
        get { return m_OnHoverconfirmEvent; }
    }

    /// <summary>
    /// Set just before the event is invoked, so listeners can read which collider was hovered.
    /// </summary>
    public string HoverColName {
        get
        {
            return _ColName;
        }
    }

    protected override void OnToolHover(Collider2D[] hoverObjs)
    {
        foreach (Collider2D col in hoverObjs)
        {
            if (col.enabled)
            {
                _ColName = col.gameObject.name;
                removeIndicators();
                SetDragEnable(false);
                SetTouchEnable(false);
                m_drag.BackPosition();
                this.m_OnHoverconfirmEvent.Invoke();
            }
            break;
        }
    }


}
