/*
 * A sprite drag tool that reacts when it hovers over a chosen set of 2D colliders. The drag
 * component reports hovers by method name. Each report is filtered down to the colliders gathered
 * from collidersContainer, and the hover event is raised on a match. A hover-out callback runs
 * only once after a matching hover ends. Drag begin and end turn a particle effect and the
 * collider indicators on and off.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Events;

public class SpriteCollisionTriggerTool : SpriteBaseTool
{
    [Space()]
    [Header("Collision Trigger Tool")]
    public Collider2D[] colliders;
    public Transform collidersContainer;
    public bool UpdateColsStartDrag = false;
    public ToolTips toolTipsPrefab;

    public ParticleSystem dragingParticle;

    /// <summary>
    /// 是否正在触发碰撞事件
    /// </summary>
    bool isHovered;

    public bool IsShowToolTips = true;

    #region 事件派发
    [SerializeField] private UnityEvent m_onHoverCollisions = new UnityEvent();
    #endregion

    #region Property

    /// <summary>
    /// 碰撞事件
    /// </summary>
    public UnityEvent onHoverCollisionsEvt
    {
        get { return m_onHoverCollisions; }
    }
    #endregion

   
    protected override void Start()
    {
        base.Start();
        if (m_drag)
        {
            m_drag.sendHoverEvent = true;
            // The drag component calls these methods by name, so renaming doOnSpriteToolHover or
            // doOnSpriteToolHoverOut breaks hover reporting.
            m_drag.onHoverMethodName = "doOnSpriteToolHover";
            m_drag.onHoverOutMethodName = "doOnSpriteToolHoverOut";
             }
         updateContainer();
       }

    public void updateContainer()
    {
        if (collidersContainer != null)
        {
            colliders = collidersContainer.GetComponentsInChildren<Collider2D>();
        }
        else
        {
            // An empty array, not null, keeps the loops over colliders safe when no container is
            // set.
            colliders = new Collider2D[0];
        }
    }

    protected void doOnSpriteToolHover(Collider2D[] hoverObjs)
    {
        // Returns early when the first SpriteBaseTool on this object is disabled, so a disabled
        // tool ignores hovers.
        if (!transform.GetComponent<SpriteBaseTool>().enabled) return;
        var hoverHitColliders = filterColliders(hoverObjs);
        // Subclasses get the filtered array even when it is empty; only a non-empty result marks
        // the tool as hovered.
        OnToolHover(hoverHitColliders);
        if (hoverHitColliders.Length > 0)
        {
            isHovered = true;
        }
        else 
        {
            doOnSpriteToolHoverOut();
        }
    }

    //碰撞事件
    protected virtual void OnToolHover(Collider2D[] hoverObjs)
    {
        if (hoverObjs != null && hoverObjs.Length > 0)
        {
            m_onHoverCollisions.Invoke();
        }
    }

    protected void doOnSpriteToolHoverOut()
    {
        // The isHovered flag makes OnToolHoverOut run once per hover, even if repeated hovers
        // match nothing.
        if (isHovered)
        {
            isHovered = false;
            OnToolHoverOut();
        }
    }

    protected virtual void OnToolHoverOut()
    {

    }

    protected override void OnDragToolBegin(SpriteDrag drag)
    {
        base.OnDragToolBegin(drag);
        // Refreshing on drag start picks up colliders added to the container after Start.
        if (UpdateColsStartDrag)
        {
            updateContainer();
        }
        if (IsShowToolTips)
        {
            showIndicators();
        }
        if (dragingParticle)
        {
            dragingParticle.Play();
        }
    }

    protected override void OnDragToolEnd(SpriteDrag drag)
    {
        base.OnDragToolEnd(drag);
        removeIndicators();
        if (dragingParticle)
        {
            dragingParticle.Stop();
         }
    }

    private bool inColliders(Collider2D _col)
    {
        if (colliders != null)
        {
            foreach (var col in colliders)
            {
                // Matching is by GameObject, so any collider on the same object as a tracked one
                // counts as inside.
                if (col.gameObject == _col.gameObject)
                {
                    return true;
                }
            }
        }
        return false;
    }

    protected Collider2D[] filterColliders(Collider2D[] hoverObjs)
    {
        System.Collections.ArrayList arrList = new System.Collections.ArrayList();
        foreach (Collider2D col in hoverObjs)
        {
            if (inColliders(col))
            {
                arrList.Add(col);
            }
        }
        return (Collider2D[])arrList.ToArray(typeof(Collider2D));
    }

    public void removeCollider(Collider2D collider)
    {
        System.Collections.ArrayList arrList = new System.Collections.ArrayList();
        foreach (Collider2D col in colliders)
        {
            // Removes every tracked collider that shares the given collider's GameObject, not only
            // that one instance.
            if (col.gameObject != collider.gameObject)
            {
                arrList.Add(col);
            }
        }
        colliders = (Collider2D[])arrList.ToArray(typeof(Collider2D));
    }

    /// <summary>
    /// 显示提示
    /// </summary>
    public virtual void showIndicators()
    {
        foreach (var col in colliders)
        {
            // Indicators are shown only for colliders that are enabled and on objects that are
            // themselves active.
            if (col.enabled == true && col.gameObject.activeSelf)
            {
                this.showIndicator(col);
            }
        }
    }

    public void showIndicator(Collider2D col)
    {
    }

    public void removeIndicators()
    {
    }

    public void removeIndicator(string indicatorName)
    {
    }
}
