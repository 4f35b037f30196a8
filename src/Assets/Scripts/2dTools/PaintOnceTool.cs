/*
 * Lets the player paint one area and completes once the checker reports at least 97 percent
 * coverage. Each drag step feeds the tool's screen position to the checker and mirrors its
 * progress on a progress bar. When the drag ends, the bar is hidden if the threshold was not
 * reached. If it was reached, input is disabled, the tool is returned, the paint-once event is
 * raised and the bar is hidden after a short delay.
 */
using UnityEngine;
using UnityEngine.Events;

public class PaintOnceTool : MakeupTool1
{
    public PaintCompleteChecker _checkers;
    private bool finishflag;
    public string _2ndtoolname;
    /// <summary>
    /// When false, the tool is not finished at completion, though input is still disabled and the
    /// event is still raised.
    /// </summary>
    public bool _isShouldFinish = true;

    [SerializeField]
    private UnityEvent _paintOnceFinish = new UnityEvent();

    public UnityEvent onPaintOnceFinishEvt
    {
        get { return _paintOnceFinish; }     
    }

    private ProgressBar _proBar;

    protected override void Start()
    {
        base.Start();

        _proBar = ProgressBar.AddBarToScene();

    }



    protected override void OnDragToolBegin(UGUIDrag drag, UnityEngine.EventSystems.PointerEventData eventData)
    {
        base.OnDragToolBegin(drag, eventData);
        Collider2D col = painterCanvas[0].GetComponent<Collider2D>();
        if (col)
        {
            showIndicator(col);
        }
        if (_proBar!=null)
        {
            _proBar.showProgress();
        }
    }

    protected override void OnDragTool(UGUIDrag drag, UnityEngine.EventSystems.PointerEventData eventData)
    {
        base.OnDragTool(drag, eventData);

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

        if (_proBar!=null)
        {
            // Progress is a 0 to 1 fraction, so 0.5 shows as 50 on the bar.
            _proBar.SetPersent(_checkers.Progress * 100);
        }
      
    }

    protected override void OnDragToolEnd(UGUIDrag drag, UnityEngine.EventSystems.PointerEventData eventData)
    {
        base.OnDragToolEnd(drag, eventData);
        _checkers.EndDraw();
        removeIndicators();
        if (!finishflag)
        {
            if (_proBar!=null)
            {
                _proBar.hideProgress();
            }          

        }
        if (finishflag)
        {
          
            // Cleared so the completion branch does not repeat on the next drag end unless the
            // threshold is reached again.
            finishflag = false;
            if (_isShouldFinish)
            {
                finishTool();
            }
           
            SetDragEnable(false);
            SetTouchEnable(false);
            m_drag.BackPosition();
            _paintOnceFinish.Invoke();

            if (_proBar!=null)
            {
                _proBar.hideProgress(delay:0.5f);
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
