/*
 * Lets the player scrub away a list of bubble objects by dragging the tool over a target collider.
 * Each hover on an enabled collider shrinks every bubble within triggerRadius of each TriggerPos
 * point and drops destroyed ones from _bubble. It then updates a progress bar with the share
 * removed. Once _bubble is empty, the tool fires onComplete, finishes, turns off its drag and
 * touch input, and sends the dragged object back with BackPosition.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class BubbleRemoveTool : CollisionTriggerTool {

    public List<Transform> _bubble;
    public List<Transform> TriggerPos;
    public float triggerRadius = 0.5f;
    public int _maxCount = 255;

    //提示信息偏移量
    [Tooltip("偏移量")]
    public Vector3 _posDeltaIndicator = Vector3.zero;

    private ProgressBar _proBar;

    private bool _ishideshower = false;

    [SerializeField] protected UnityEvent m_onComplete = new UnityEvent();

    public UnityEvent onComplete { get { return m_onComplete; } }

    protected override void Start()
    {
        base.Start();
        _proBar = ProgressBar.AddBarToScene();
    }

    protected override void OnDragToolBegin(UGUIDrag drag, PointerEventData eventData)
    {
        base.OnDragToolBegin(drag, eventData);
        // 255 acts as an unset marker. On the first drag it becomes the current bubble count, so
        // 12 bubbles give _maxCount 12, and later drags keep that total.
        if (_maxCount == 255)
        {
            _maxCount = _bubble.Count;
        }
        if (_proBar != null)
        {
            _proBar.showProgress();
            // This shows the removed share as a percentage: with _maxCount 12 and 9 bubbles left,
            // (12-9)/12*100 = 25.
            _proBar.SetPersent((_maxCount - _bubble.Count) * 1f / _maxCount * 100f);
        }
        if (!_ishideshower)
        {
            _ishideshower = true;
        }
        
    }

    //show indicator on collider
    public override void showIndicators()
    {

        foreach (var col in colliders)
        {
            if (col.enabled && col.gameObject.activeSelf)
            {
                Indicators.Instance.showIndicator(col.bounds.center + _posDeltaIndicator, col.gameObject.name, ToolTips.Direction.FACE_DEFAULT, toolTipsPrefab);
            }

        }
    }

    protected override void OnDragToolEnd(UGUIDrag drag, PointerEventData eventData)
    {
        base.OnDragToolEnd(drag, eventData);
        _proBar.hideProgress(0f);
    }

    protected override void OnToolHover(Collider2D[] hoverObjs)
    {
        // Only the first hovered collider is examined, because of the break below; if that
        // collider is disabled, this hover does nothing.
        foreach (Collider2D col in hoverObjs)
        {
            if (col.enabled) { 
                // Every trigger point shrinks the bubbles within its range, so a bubble reached by
                // two points shrinks twice per hover.
                foreach (Transform pos in TriggerPos)
                {
                    RemoveBubble(pos.position, triggerRadius);
                }

                if (_proBar != null)
                {
                    _proBar.SetPersent((_maxCount - _bubble.Count) * 1f / _maxCount * 100f);
                }

                if (_bubble.Count == 0)
                {
                    col.enabled = false;
                    print("finishTool");
                    m_onComplete.Invoke();
                    finishTool();
                    removeIndicators();
                    SetDragEnable(false);
                    SetTouchEnable(false);
                    m_drag.BackPosition();
                    _proBar.hideProgress(0.7f);
                }
            }

            break;
        }
    
    
    }



    void RemoveBubble(Vector3 pos, float radius)
    {
        List<int> removeList = new List<int>();
        for (int i = 0; i < _bubble.Count; i++)
        {
            if (_bubble[i] != null)
            {
                Vector3 distance = _bubble[i].position - pos;
                if (distance.sqrMagnitude < radius * radius)
                {
                    Vector3 scale = _bubble[i].localScale;
                    // Each hit takes 0.02 off x and y. A bubble starting at scale 1 reaches 0.04
                    // after 48 hits and is destroyed then.
                    scale.x -= 0.02f;
                    scale.y -= 0.02f;
                    _bubble[i].localScale = scale;
                    if (scale.x <= 0.05f)
                    {
                        removeList.Add(i);
                        GameObject.Destroy(_bubble[i].gameObject);
                       
                    }
                }
            }
            else
            {
                // Null entries cover bubbles destroyed elsewhere or on an earlier pass.
                removeList.Add(i);
            }
        }

        // Walking backwards keeps the lower stored indices valid after each RemoveAt.
        for (int i = removeList.Count - 1; i >= 0; --i)
        {
            
            // Destroy takes effect at the end of the frame, so a bubble destroyed in this pass
            // still compares non-null here. It leaves the list on a later pass, through the null
            // branch above.
            if (removeList[i] < _bubble.Count && _bubble[removeList[i]] == null)
            {
                _bubble.RemoveAt(removeList[i]);
            }

        }
    }




    public override void finishTool()
    {
        base.finishTool();
        if (dragingParticle)
        {
            dragingParticle.Stop();
        }
        // Clearing the id afterwards keeps a second finishTool call from stopping the sound again.
        if (!string.IsNullOrEmpty(m_dragingToolSoundId))
        {
            AudioManager.Instance.StopMusicByGUID(m_dragingToolSoundId);
            m_dragingToolSoundId = null;
        }
    }

}
