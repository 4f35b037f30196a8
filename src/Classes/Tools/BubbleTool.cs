/*
 * Lets the player paint bubbles onto a target collider by dragging the tool across it. On each
 * hover over the first hovered collider, the tool may spawn a bubble at the drag target. It does
 * so only if the drag target moved more than movingCheck since the last hover and no existing
 * bubble lies within minDistance. The new bubble becomes a child of that collider and gets a
 * random prefab, size and offset. m_Bubbles feeds progress, the progress bar and onCountChange;
 * reaching maxCount fires onComplete, disables the collider and ends the tool.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using DG.Tweening;

//泡泡道具
public class BubbleTool : CollisionTriggerTool
{
    public int maxCount = 50;//泡泡数量限制
    public Transform[] bubblePrefabs;//泡泡prefab

    public float minDistance = 0.3f;//泡泡的生成半径
    public float maxDistance = 0.7f;
    public float minBubbleScale = 1f;//泡泡的大小随机
    public float maxBubbleScale = 1.2f;
    public float movingCheck = 0.02f; // 要出现泡泡，最小的移动距离        

    private List<Transform> m_Bubbles = new List<Transform>();
    private Vector2 m_dragPos;

    [SerializeField] protected UnityEvent _onCountChange = new UnityEvent();
    [SerializeField] protected UnityEvent m_onComplete = new UnityEvent();

    public float progress
    {
        // This gives the fraction of the cap reached: 20 bubbles with maxCount 50 give 0.4, shown
        // as 40 on the bar.
        get { return 1f * m_Bubbles.Count / maxCount; }
    }

    public List<Transform> bubbles { get {
            return m_Bubbles;
        } }

    public UnityEvent onCountChange { get { return _onCountChange; } }
    public UnityEvent onComplete { get { return m_onComplete; } }


    //提示信息偏移量
    [Tooltip("偏移量")]
    public Vector3 _posDeltaIndicator = Vector3.zero;


    private ProgressBar _proBar;

    protected override void Start()
    {
        base.Start();
        _proBar = ProgressBar.AddBarToScene();
    }

    protected override void OnDragToolBegin(UGUIDrag drag, PointerEventData eventData)
    {
        base.OnDragToolBegin(drag, eventData);
        if (_proBar != null)
        {
            _proBar.showProgress();
            _proBar.SetPersent(progress * 100f);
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

        foreach (Collider2D col in hoverObjs)
        {
            if (col.enabled)
            {
                Vector2 dragPos = m_drag.dragTarget.position;
                // m_dragPos is updated on every hover, so the check compares against the previous
                // hover, not the last bubble. A drag moving 0.01 per hover with movingCheck 0.02
                // never spawns a bubble.
                if (Vector2.Distance(dragPos, m_dragPos) > movingCheck)
                {

                    AddBubble(m_drag.dragTarget.position, col.transform);
                    if (_proBar != null)
                    {
                        _proBar.SetPersent(progress * 100f);
                    }
                }
                m_dragPos = dragPos;
            }
            break;
        }
    
    }

    private void AddBubble(Vector3 worldPos, Transform parent)
    {

        if (m_Bubbles.Count >= maxCount)
            return;

        for (int i = 0; i < m_Bubbles.Count; i++)
        {
            Transform bubble = m_Bubbles[i];
            // The spacing test uses the pointer position before the random offset is applied, and
            // the bool test on bubble skips destroyed entries.
            if (bubble && Vector2.Distance(bubble.position, worldPos) <= minDistance)
            {
                return;
            }
        }

        Transform bubblePrefab = bubblePrefabs[Random.Range(0, bubblePrefabs.Length)];

        Transform newBubble = Instantiate(bubblePrefab);
        // The bubble becomes a child of the hovered collider's transform, so it moves with that
        // object afterwards.
        newBubble.SetParent(parent);

        Vector3 localScale = bubblePrefab.localScale * Random.Range(minBubbleScale, maxBubbleScale);
        // This tweens over 0.25 seconds toward the prefab's scale times a factor in the range
        // minBubbleScale to maxBubbleScale.
        newBubble.DOScale(localScale, 0.25f);

        newBubble.position = worldPos;

        Vector3 pos = newBubble.localPosition;
        pos.z = 0;

        // Each axis gets its own sign, so the offset lands in one of four diagonal quadrants
        // around the pointer.
        float xSign = Random.value > 0.5f ? 1 : -1;
        float ySign = Random.value > 0.5f ? 1 : -1;

        // With the defaults, each axis moves 0.3 to 0.7 away. z steps by -0.001 per existing
        // bubble, so the 11th bubble sits at local z -0.01 and successive bubbles get distinct
        // depths.
        pos += new Vector3(
            Random.Range(minDistance, maxDistance) * xSign,
            Random.Range(minDistance, maxDistance) * ySign,
            -m_Bubbles.Count * 0.001f
        );
        newBubble.localPosition = pos;

        m_Bubbles.Add(newBubble);
        _onCountChange.Invoke();
        if (m_Bubbles.Count >= maxCount)
        {
            m_onComplete.Invoke();
            // parent is the hovered collider's transform, so this switches off that collider and
            // stops further hovers from spawning bubbles on it.
            parent.GetComponent<Collider2D>().enabled = false;
            finishTool();
            removeIndicators();
            SetDragEnable(false);
            SetTouchEnable(false);
            m_drag.BackPosition();
            _proBar.hideProgress(0.7f);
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
