/*
 * Removes one acne mark per hover over an enabled trigger collider, then stops the drag and
 * returns the tool. The collider's last name character selects the matching Acnes child under its
 * grandparent. The feel-good sound plays on every other removal.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

public class SeaWeedTool : CollisionTriggerTool
{
    private int finishNum;
    [SerializeField]
    private UnityEvent _onFinishOnceEvent = new UnityEvent();

    public UnityEvent onFinishOnceEvent
    {
        get { return _onFinishOnceEvent; }
    }

    protected override void OnToolHover(Collider2D[] hoverObjs)
    {
        foreach (var col in hoverObjs)
        {
            if (col.enabled)
            {
                col.enabled = false;
                removeIndicators();
                SetDragEnable(false);
                SetTouchEnable(false);
                m_drag.BackPosition();

                col.transform.parent.parent.Find("Acnes/Acne" + col.name.Substring(col.name.Length - 1)+"/Acne_d").gameObject.SetActive(false);
                // finishNum starts at 0, so the sound plays on the first, third and fifth
                // removals.
                if (finishNum%2==0)
                {
                    AudioManager.Instance.PlaySoundEffect("Level_2/feels good");
                }
                finishNum++;
                removeCollider(col);
                col.GetComponent<SeaWeed>().delayShineSlef();
                _onFinishOnceEvent.Invoke();
            }

            break;
        }

    }
}
