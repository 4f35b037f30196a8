/*
 * A drag tool that, on its first hover over a target, decides whether it matched. On a match it
 * shrinks and fades itself away and fades in the tool's copy on the target. On a miss it snaps
 * back. Either way drag and touch are locked and the hover event fires. Listeners can then read
 * realHover and HoverColName to tell a match from a miss.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

//此类用于处理拖拽物体 与 2D碰撞触发 -相关的Tween动画和事件， 靠近物体停止拖拽跟随，

public class MiniGameDrag : CollisionTriggerTool
{
    [Space]
    [Header("MiniGameDrag Tool")]
    [SerializeField]
    private UnityEngine.Events.UnityEvent m_OnHoverconfirmEvent = new UnityEngine.Events.UnityEvent();
    [SerializeField]
    private UnityEngine.Events.UnityEvent m_OndragbeganEvent = new UnityEngine.Events.UnityEvent();
    public UnityEngine.Events.UnityEvent OnHoverconfirmEvent {
        get { return m_OnHoverconfirmEvent; }
    }
    public UnityEngine.Events.UnityEvent OndragbeganEvent {
        get { return m_OndragbeganEvent; }
    }

    private string _ColName;

    public string HoverColName
    {
        get { return _ColName; }
    }

    private bool _isrealHover;

    public bool realHover
    { get { return _isrealHover; } }


    protected override void Start()
    {
        base.Start();
    }

    protected override void OnToolHover(Collider2D[] hoverObjs)
    {
        foreach (var col in hoverObjs)
        {
            if (col.enabled)
            {
                _ColName = col.gameObject.name;
                // A match means the tool name begins with the target's name. For example, a tool
                // "brush_red" matches a target named "brush".
                if (toolName.StartsWith(col.gameObject.name))
                {
                    _ColName=col.gameObject.name;
                    _isrealHover = true;

                    SetDragEnable(false);
                    SetTouchEnable(false);

                    transform.DOScale(new Vector3(0.6f, 0.6f, 0.6f), 0.3f);
                    tool_default_Image.DOFade(0, 0.2f).SetDelay(0.15f).OnComplete(() =>
                    {
                        gameObject.SetActive(false);
                    });

                    // The target must have a child named exactly like the tool, with an Image,
                    // which fades to full opacity as the dragged tool fades out.
                    col.transform.Find(toolName).GetComponent<Image>().DOFade(1, 0.2f).SetDelay(0.15f);
                }
                else
                {
                    _isrealHover = false;
                    SetDragEnable(false);
                    SetTouchEnable(false);
                    m_drag.BackPosition();
                }

                m_OnHoverconfirmEvent.Invoke();

            }

            // The break sits outside the enabled check, so only the first hovered collider is ever
            // looked at. If it is disabled, nothing happens.
            break;
        }
    }

    protected override void OnDragToolBegin(UGUIDrag drag, UnityEngine.EventSystems.PointerEventData eventData)
    {
        base.OnDragToolBegin(drag, eventData);
        m_OndragbeganEvent.Invoke();
    }
}
