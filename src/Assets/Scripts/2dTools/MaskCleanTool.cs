/*
 * Tracks how much of a painted area has been scrubbed while the tool is dragged, and finishes the
 * tool once coverage reaches 97 percent. Each drag step sends the tool's screen position to the
 * completion checker. The flag set there is only acted on when the drag ends, which disables the
 * tool and raises the finish event. An indicator marks the first paint canvas while dragging.
 */
using UnityEngine;
using UnityEngine.Events;

public class MaskCleanTool : ScribbleCleanTool
{
    public PaintCompleteChecker _checkers;
    private bool finishflag;
    [SerializeField]
    private UnityEvent _onAllFinishEvent = new UnityEvent();

    public UnityEvent onAllFinishEvent
    {
        get { return _onAllFinishEvent; }
    }

    protected override void Start()
    {
        base.Start();

    }

    protected override void OnDragToolBegin(UGUIDrag drag, UnityEngine.EventSystems.PointerEventData eventData)
    {
        base.OnDragToolBegin(drag, eventData);
        // Only the first paint canvas gets an indicator, and a canvas without a Collider2D shows
        // none.
        Collider2D col = painterCanvas[0].GetComponent<Collider2D>();
        if (col)
        {
            showIndicator(col);
        }
    }

    protected override void OnDragTool(UGUIDrag drag, UnityEngine.EventSystems.PointerEventData eventData)
    {
        base.OnDragTool(drag, eventData);

        // Uses the trigger point when one is set, otherwise the dragged object itself.
        Transform triggerObj = drag.triggerPos != null ? drag.triggerPos : drag.dragTarget;

        Vector3 dragPos = Camera.main.WorldToScreenPoint(triggerObj.position);
        _checkers.Drawing(dragPos, null);

        if (!finishflag)
        {
            if (_checkers.Progress<0.97f)
            {

            }
            else
            {
                print("-=============" + _checkers.Progress);
                finishflag = true;
            }
        }

    }

    protected override void OnDragToolEnd(UGUIDrag drag, UnityEngine.EventSystems.PointerEventData eventData)
    {
        base.OnDragToolEnd(drag, eventData);
        _checkers.EndDraw();
        removeIndicators();
        // Completion is checked at drag end, so reaching 97 percent mid-drag still lets the
        // current stroke continue.
        if (finishflag)
        {

            finishTool();
            SetDragEnable(false);
            SetTouchEnable(false);
            _onAllFinishEvent.Invoke();
        }
    }

    public void showIndicator(Collider2D col)
    {
        if (col.enabled && col.gameObject.activeSelf)
        {
            Indicators.Instance.showIndicator(col.bounds.center, col.gameObject.name, ToolTips.Direction.FACE_DEFAULT);
        }
    }

    public void removeIndicators()
    {
        Indicators.Instance.removeIndicators();
    }

    public void reseatCheckData()
    {
        _checkers.Reset();
    }
}
