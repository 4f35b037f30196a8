/*
 * Fades sprites under a dragged tool until every trigger collider is cleared, then ends the tool.
 * Hover calls from the base class are counted, and only every few calls remove a slice of alpha
 * from the first enabled collider's sprite. A fully cleared sprite has its collider disabled and
 * counts toward completion. A progress bar created in Start shows the average cleared amount while
 * dragging and keeps its value between drags.
 */
using UnityEngine;
using UnityEngine.UI;

public class DirtHideTool : CollisionTriggerTool
{
    [SerializeField] 
    private UnityEngine.Events.UnityEvent _finishToolevent = new UnityEngine.Events.UnityEvent();
    public UnityEngine.Events.UnityEvent OnfinishToolevent { 
        get { return _finishToolevent; } 
    }

    /// <summary>
    /// Counts hover calls since the last fade and is compared against _hideSpeed, so with the
    /// default 5 a fade happens on the sixth call.
    /// </summary>
    private int _perSubTiems;
    public int _hideSpeed = 5;
    public float _hidePerAlpha = 0.2f;
    private int finishNum;
    private ProgressBar _proBar;
    private float _proBarValue;

    protected override void Start()
    {
        base.Start();
        _proBar = ProgressBar.AddBarToScene();

    }

    protected override void OnDragToolBegin(UGUIDrag drag, UnityEngine.EventSystems.PointerEventData eventData)
    {
        base.OnDragToolBegin(drag, eventData);
        if (_proBar!=null)
        {
            _proBar.showProgress();
            // Restores the last value so the bar resumes where the previous drag left off.
            _proBar.SetPersent(_proBarValue);
        }       
    }

    protected override void OnDragToolEnd(UGUIDrag drag, UnityEngine.EventSystems.PointerEventData eventData)
    {
        base.OnDragToolEnd(drag, eventData);

        _proBar.hideProgress();
    }

    protected override void OnToolHover(Collider2D[] hoverObjs)
    {
        foreach (var col in hoverObjs)
        {
            if (col.enabled)
            {
                print("================="+_perSubTiems);
                _perSubTiems++;
                if(_perSubTiems> _hideSpeed)//减慢消除的速度
                {
                    SpriteRenderer s = col.GetComponent<SpriteRenderer>();
                  
                    // The sprite fades in steps of _hidePerAlpha and is cleared outright once its
                    // alpha is no longer above one step.
                    if (s.color.a > _hidePerAlpha)
                    {
                        s.color-=new Color(0,0,0,_hidePerAlpha);
                        _perSubTiems = 0;
                        //------------progressbar
                        updateprogress();
                    }
                    else
                    {
                        // The counter is not reset on this branch, so the next enabled collider is
                        // faded on its first hover.
                        s.color = new Color(0, 0, 0, 0);
                        col.enabled = false;
                        finishNum++;
                        checkfinish();

                        if (toolName=="tool4")
                        {
                            AudioManager.Instance.PlaySoundEffect("Level_1/Ouch!");
                        }
                        removeIndicator(col.gameObject.name);
                    }
                   
               
                }
           
                // Only the first enabled collider is handled per call, and cleared colliders are
                // skipped because they are disabled.
                break;
            }
        }
    }

    void updateprogress()
    {
        float onepersent=0;

        // Averages the cleared amount over all colliders: alphas of 0.6 and 1 give (0.4 + 0) / 2 *
        // 100 = 20 percent.
        for (int i = 0; i < colliders.Length; i++)
        {
            onepersent += (1 - colliders[i].GetComponent<SpriteRenderer>().color.a);
            
        }

        if (_proBar!=null)
        {
            _proBarValue = (onepersent ) / colliders.Length*100;
            _proBar.SetPersent(_proBarValue);
        }
    }

    private void checkfinish()
    {
        
        // finishNum grows once per cleared collider, since a cleared collider is disabled and not
        // handled again.
        if (finishNum>=colliders.Length)
        {
            finishTool();
            removeIndicators();
            SetDragEnable(false);
            SetTouchEnable(false);
            m_drag.BackPosition();
            if (_proBar!=null) 
            {
                _proBar.hideProgress(delay: 0.7f);
            }
            _finishToolevent.Invoke();
        }
    }

    public override void finishTool()
    {
        base.finishTool();
        if (!string.IsNullOrEmpty(m_dragingToolSoundId))
        {
            AudioManager.Instance.StopMusicByGUID(m_dragingToolSoundId);
            m_dragingToolSoundId = null;
        }
    }
}
