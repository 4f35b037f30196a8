/*
 * A drag tool that reacts when it hovers over an enabled collider. It stops its own dragging and
 * touch input, removes the indicators, calls back to its drag start position and then raises a
 * serialized confirmation event. Two serialized strings are exposed read-only for other code to
 * use.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class DragHoverTool : CollisionTriggerTool
{
    [UnityEngine.SerializeField]
    string secondProfab;
    [UnityEngine.SerializeField]
    string secondIconName;

    [UnityEngine.Space]
    [UnityEngine.Header("DragHover Tool")]
    [UnityEngine.SerializeField]
    private UnityEvent m_OnHoverconfirmEvent = new UnityEvent();

    public UnityEvent OnHoverconfirmEvent
    {
        get { return m_OnHoverconfirmEvent; }
    }

    public string get2ndProfab
    {
        get { return secondProfab; }
    }

    public string get2ndIconName
    {
        get { return secondIconName; }
    }


    protected override void OnToolHover(Collider2D[] hoverObjs)
    {
        // Only the first collider in the array is examined. The break runs after the first pass
        // whether or not that collider was enabled, so a disabled first collider means nothing
        // happens.
        foreach (Collider2D col in hoverObjs)
        {
            if (col.enabled)
            {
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
