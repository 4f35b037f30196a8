/*
 * A scribble tool that paints powder while a completion checker tracks coverage. When a second
 * painter is initialized, each stroke is mirrored onto it. A progress bar created at start shows
 * coverage as a percentage while dragging. Once coverage reaches 0.97 a flag is set. On the next
 * drag release the tool finishes, locks itself, goes back and fires its finish event. Otherwise
 * the release hides the bar immediately.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class PowderShowTool : ScribbleTool
{
    public PaintCompleteChecker _checkers;
    /// <summary>
    /// Set once when coverage reaches 0.97 and never reset in this class, so completion is acted on
    /// at drag end rather than in the middle of a stroke.
    /// </summary>
    bool finishflag;
    ProgressBar _proBar;
    public RenderTexturePainter _cleanPainter;
    [UnityEngine.SerializeField]
    private UnityEvent _powderShowFinish = new UnityEvent();

    public UnityEvent onPowderShowFinishEvt
    {
        get { return _powderShowFinish; }
    }

    protected override void Start()
    {
        base.Start();
        _proBar = ProgressBar.AddBarToScene();
    }

    protected override void OnDragToolBegin(UGUIDrag drag, PointerEventData eventData)
    {
        base.OnDragToolBegin(drag, eventData);
        Collider2D col = painterCanvas.GetComponent<Collider2D>();
        if (col)
        {
            showIndicator(col);
        }

        if (_proBar != null)
        {
            _proBar.showProgress();
        }
    }

    protected override void OnDragTool(UGUIDrag drag, PointerEventData eventData)
    {
        base.OnDragTool(drag, eventData);
        // Uses the trigger point if one is set, otherwise the dragged object, converted to screen
        // space for the checker.
        var dragTransform = drag.triggerPos != null ? drag.triggerPos : drag.dragTarget;
        _checkers.Drawing(Camera.main.WorldToScreenPoint(dragTransform.position));

        if (_cleanPainter.isInited)
        {
            var cleanDrawTarget = m_drag.triggerPos != null ? m_drag.triggerPos : m_drag.dragTarget;
            _cleanPainter.Drawing(Camera.main.WorldToScreenPoint(cleanDrawTarget.position));
        }

        if (!finishflag)
        {
            if (this._checkers.Progress >= 0.97)
            {
                print("-=============" + this._checkers.Progress);
                this.finishflag = true;
            }
        }
        if (_proBar != null)
        {
            // Progress is a fraction from 0 to 1 scaled to a percent, so 0.5 shows 50.
            _proBar.SetPersent(this._checkers.Progress * 100);
        }
    }

    protected override void OnDragToolEnd(UGUIDrag drag, PointerEventData eventData)
    {
        base.OnDragToolEnd(drag, eventData);
        if (_cleanPainter.isInited)
        {
            _cleanPainter.EndDraw();
        }
        this._checkers.EndDraw();
        removeIndicators();
        if (!finishflag)
        {
            if (_proBar != null)
            {
                _proBar.hideProgress(0);
            }
        }
        // Reached only after a release, so a stroke that crosses 0.97 keeps painting until the
        // finger lifts.
        if (finishflag)
        {
            finishTool();
             SetDragEnable(false);
             SetTouchEnable(false);
             m_drag.BackPosition();
             _powderShowFinish.Invoke();
             if (_proBar != null)
             {
                 // Hidden with an argument of 0.5 here, compared with 0 on an unfinished release.
                 _proBar.hideProgress(0.5f);
             }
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
}
