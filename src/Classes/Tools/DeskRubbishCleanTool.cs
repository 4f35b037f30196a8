/*
 * A scrubbing tool that measures cleaning through a PaintCompleteChecker, which is fed the tool's
 * screen position during each drag. Progress is shown on a progress bar, and reaching 0.97 sets a
 * flag. The tool completes only when a drag ends with that flag set; it then turns off input and
 * fires onAllFinishEvent.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class DeskRubbishCleanTool : ScribbleCleanTool
{
    public PaintCompleteChecker _checkers;
    bool finishflag;
    private ProgressBar _proBar;
    [SerializeField] private UnityEvent _onAllFinishEvent = new UnityEvent();
    public UnityEvent onAllFinishEvent { get { return _onAllFinishEvent; } }
    protected override void Start()
    {
        base.Start();
        _proBar = ProgressBar.AddBarToScene();
    }

    protected override void OnDragToolBegin(UGUIDrag drag, UnityEngine.EventSystems.PointerEventData eventData)
    {
        base.OnDragToolBegin(drag, eventData); 
		if (_proBar != null)
        {
            _proBar.showProgress();
        }
        // The indicator marks the first painter canvas, and only when that canvas has an enabled,
        // active collider.
        Collider2D col = painterCanvas[0].GetComponent<Collider2D>();
        if (col)
        {
            showIndicator(col);
        }
    }
    protected override void OnDragTool(UGUIDrag drag, UnityEngine.EventSystems.PointerEventData eventData)
    {
        base.OnDragTool(drag, eventData);

        // Falls back to the drag target when no trigger point is set.
        var trigger = drag.triggerPos != null ? drag.triggerPos : drag.dragTarget;
        _checkers.Drawing(Camera.main.WorldToScreenPoint(trigger.position), null);
        if (!finishflag)
        {
            // The flag is set once and is never cleared in this class.
            if (_checkers.Progress >= 0.97)
            {
				//垃圾桶打扫干净的
                print("-=============" + _checkers.Progress);
                finishflag = true;
            }
        }

        if (_proBar != null)
        {
            // Progress is scaled by 100 for the bar, so 0.97 shows as 97.
            _proBar.SetPersent(_checkers.Progress * 100f);
        }
		
    }
    protected override void OnDragToolEnd(UGUIDrag drag, UnityEngine.EventSystems.PointerEventData eventData)
    {

        base.OnDragToolEnd(drag, eventData);

        _checkers.EndDraw();

		removeIndicators();

		// An unfinished drag hides the bar with 0, while a finished one passes 0.5 further down.
		if (!finishflag && _proBar != null)
        {
            _proBar.hideProgress(0f);
        }
        if (finishflag)
        {
			//完美清理
            finishTool();
            SetDragEnable(false);
            SetTouchEnable(false);
            m_drag.BackPosition();
            _onAllFinishEvent.Invoke();
            if (_proBar != null)
            {
                _proBar.hideProgress(0.5f);
            }
        }
    }
    public void showIndicator(Collider2D col)
    {
        if (col.enabled && col.gameObject.activeSelf)
        {

            Indicators.Instance.showIndicator(col.bounds.center, col.gameObject.name, ToolTips.Direction.FACE_DEFAULT, null);
        }
    }
    public void removeIndicators()
    {
        Indicators.Instance.removeIndicators();
    }
}
