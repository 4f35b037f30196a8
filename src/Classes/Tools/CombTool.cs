/*
 * Counts combing strokes while the tool hovers over hair colliders and shows progress on a bar.
 * Each hover adds at most one count, then a 0.2 second coroutine checks it and reopens counting.
 * More than 20 counts completes one pass, and the second pass ends the tool, turns off input and
 * fires the finish event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

//梳子
public class CombTool : CollisionTriggerTool {
	
    /// <summary>
    /// Set while a check is pending, so hover frames in between add nothing.
    /// </summary>
    bool _isAddNum;
    int _num;
    int _changeNum;

    private SpriteRenderer[] hairMs;

    [SerializeField] private UnityEvent _onAllFinishEvent = new UnityEvent();
    [SerializeField] private UnityEvent _onFinishOnceEvent = new UnityEvent();

    public int getChangeNum { get { return _changeNum; } }
    public UnityEvent onAllFinishEvent { get { return _onAllFinishEvent; } }
    public UnityEvent onFinishOnceEvent { get { return _onFinishOnceEvent; } }

    protected override void Start()
    {
        base.Start();
        _proBar = ProgressBar.AddBarToScene();

        hairMs = collidersContainer.GetComponentsInChildren<SpriteRenderer>();
    }

 

    protected override void OnToolHover(Collider2D[] hoverObjs)
    {
        foreach (Collider2D col in hoverObjs)
        {
            // Because of the break, only the first hovered collider is looked at, enabled or not.
            if (col.enabled && !_isAddNum) {
                _isAddNum = true;
                _num++;
                StartCoroutine(checkNumDelay());
            }
            break;
        }
    }



    private ProgressBar _proBar;

    protected override void OnDragToolBegin(UGUIDrag drag, PointerEventData eventData)
    {
        base.OnDragToolBegin(drag, eventData);
        if (_proBar != null)
        {
            _proBar.showProgress();
            // Each pass is worth 50 percent and each count 2.5, so 20 counts in pass one read as
            // 50.
            _proBar.SetPersent(_changeNum * 50f + _num * 2.5f);
        }
    }

    protected override void OnDragToolEnd(UGUIDrag drag, PointerEventData eventData)
    {
        base.OnDragToolEnd(drag, eventData);
        _proBar.hideProgress(0f);
    }

    IEnumerator checkNumDelay() {
        yield return new WaitForSeconds(0.2f);
        checkNum();
    }

    void checkNum() {
        print("=================_num = " + _num);
        if (_proBar != null)
        {
            _proBar.SetPersent(_changeNum * 50f + _num * 2.5f);
        }
        if (_num > 20) {
            // Resetting the count makes the second pass start from 50 percent on the bar.
            _num = 0;
            _changeNum++;
            finishOnce(_changeNum);
            if (_changeNum == 2) {
				//两次梳头
                finishTool();
                removeIndicators();
                SetDragEnable(false);
                SetTouchEnable(false);
                m_drag.BackPosition();
                _proBar.hideProgress(0.7f);
                _onAllFinishEvent.Invoke(); 
            }

        }
        _isAddNum = false;
    }


    void finishOnce(int num) {
        _onFinishOnceEvent.Invoke();
    }

    public override void finishTool()
    {
        base.finishTool();
        // Stops the drag sound by its id and clears the id so it is not stopped a second time.
        if (!string.IsNullOrEmpty(m_dragingToolSoundId))
        {
            AudioManager.Instance.StopMusicByGUID(m_dragingToolSoundId);
            m_dragingToolSoundId = null;
        }
    }
}
