/*
 * Covers hand targets with cream as the tool hovers over them. Each enabled collider that is
 * reached is disabled, loses its indicator, is counted, animated and plays a squeeze sound. When
 * the count equals colliders.Length, the tool finishes, locks input, returns to its start and
 * invokes the finish event.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

public class CreamHoverTool : CollisionTriggerTool
{
    [SerializeField]
    private UnityEvent _finishCallEvent = new UnityEvent();

    private int finishNum;

    public UnityEvent onFinishCallEvent
    {
        get { return _finishCallEvent; }
    }


    protected override void OnToolHover(Collider2D[] hoverObjs)
    {
        foreach (Collider2D col in hoverObjs)
        {
            if (col.enabled)
            {
                col.enabled = false;
                removeIndicator(col.gameObject.name);
                finishNum++;
                hideOne(col);
                checkfinish();
                AudioManager.Instance.PlaySoundEffect("Tools/squeeze");
            }
            break;
        }
    }

    void hideOne(Collider2D col)
    {
        // The cream child scales in over 0.3s after a 0.2s delay, then waits 2s and fades over 3s.
        // The target sprite starts its own 3.4s fade after 2.8s.
        Sequence s = DOTween.Sequence();
        s.Append(col.transform.Find("hand_cream").DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack));
        s.Append(col.transform.Find("hand_cream").GetComponent<SpriteRenderer>().DOFade(0, 3f).SetDelay(2));
        s.Play().SetDelay(0.2f);

        col.GetComponent<SpriteRenderer>().DOFade(0, 3.4f).SetDelay(2.8f);
    }


    void checkfinish()
    {
        // Each collider is disabled when counted, so it cannot add twice. With 3 colliders, the
        // third hover finishes the tool.
        if (finishNum == colliders.Length)
        {
            finishTool();
            SetDragEnable(false);
            SetTouchEnable(false);
            m_drag.BackPosition();
            _finishCallEvent.Invoke();
        }
    }
}
