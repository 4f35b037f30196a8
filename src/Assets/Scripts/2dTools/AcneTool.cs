/*
 * Swaps each touched acne spot for a new sprite and fades it out as the dragged tool passes over
 * it. Every spot is handled once and counted. When the count reaches the number of tracked
 * colliders, the tool is finished, locked and sent back, and the all-done event fires.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

public class AcneTool : CollisionTriggerTool
{
    public Sprite _spriteTem;
    [SerializeField]
    private UnityEvent _onFinishOnceEvent = new UnityEvent();

    public UnityEvent onFinishOnceEvent
    {
        get { return _onFinishOnceEvent; }
    }

    [SerializeField]
    private UnityEvent _onAllFinishEvent = new UnityEvent();

    public UnityEvent onAllFinishEvent
    {
        get { return _onAllFinishEvent; }
    }

    private int _finishNum;

    private void Start()
    {
        base.Start();
    }

    protected override void OnToolHover(Collider2D[] hoverObjs)
    {
        foreach (var col in hoverObjs)
        {
            // Only the first still-enabled collider is handled per hover. Disabling it first means
            // a spot is never counted twice, even if it is hovered again.
            if (col.enabled)
            {
                col.enabled = false;
                changeSprite(col);
                removeIndicator(col.gameObject.name);
                finishAllCheck();
                break;
            }
        }
    }
    void changeSprite(Collider2D col)
    {
        SpriteRenderer spr = col.GetComponent<SpriteRenderer>();

        spr.sprite = _spriteTem;

        // The 0.2s delay lets the new sprite show briefly before its 0.6s fade to transparent.
        spr.DOFade(0, 0.6f).SetDelay(0.2f);

        _onFinishOnceEvent.Invoke();

        _finishNum++;
        print("=========" + _finishNum);
    }

    void finishAllCheck()
    {
        // Equality works because each collider adds exactly one to the count. For example, with 5
        // spots the tool completes on the fifth.
        if (_finishNum == colliders.Length)
        {
            finishTool();
            removeIndicators();
            SetDragEnable(false);
            SetTouchEnable(false);
            m_drag.BackPosition();
            _onAllFinishEvent.Invoke();
        }

    }
}
