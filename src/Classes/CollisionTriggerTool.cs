/*
 * Lets a draggable tool react only when it hovers over a chosen set of 2D colliders, with optional
 * tooltip indicators and a particle effect while dragging. Start gives the drag component the
 * names of the hover handlers. Each hover report is then filtered against the colliders array and
 * passed to the overridable OnToolHover. The isHovered flag makes OnToolHoverOut run once per
 * hover spell. The colliders array is the shared state: updateContainer fills it, removeCollider
 * shrinks it, and filtering and indicators read it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class CollisionTriggerTool : BaseTool {

    [Space]
    [Header("Collision Trigger Tool")]
    //碰撞格子
    public Collider2D[] colliders;
    public Transform collidersContainer;

    public bool UpdateColsStartDrag = false;

    public ToolTips toolTipsPrefab;
    public bool IsShowToolTips = true;

    public ParticleSystem dragingParticle;

    bool isHovered = false;

    [SerializeField] private UnityEvent m_onHoverCollisions = new UnityEvent();

    public UnityEvent onHoverCollisionsEvt { get { return m_onHoverCollisions; } }

    protected override void Start()
    {
        base.Start();
        // The handlers are referenced by string, so renaming doOnToolHover or doOnToolHoverOut
        // cuts them off from hover events.
        if (m_drag) {
            m_drag.sendHoverEvent = true;
            m_drag.onHoverMethodName = "doOnToolHover";
            m_drag.onHoverOutMethodName = "doOnToolHoverOut";
        }
       
        updateContainer();
    }


    public void updateContainer() { 
        if(collidersContainer != null)
        {
            // With no includeInactive argument this returns colliders on active objects only, and
            // it includes any collider on the container itself.
            colliders = collidersContainer.GetComponentsInChildren<Collider2D>();
        }
        else
        {
            // This is an empty array rather than null, so loops over colliders simply run zero
            // times.
            colliders = new Collider2D[0];
        }
        
    }

    protected void doOnToolHover(Collider2D[] hoverObjs)
    {
        if (!IsToolEnable())
        {
            return;
        }
        Collider2D[] hoverHitColliders = filterColliders(hoverObjs);
        OnToolHover(hoverHitColliders);
        // An empty filtered result counts as leaving the target, so a hover touching only unlisted
        // colliders ends an earlier hover spell.
        if (hoverHitColliders.Length > 0) { 
            isHovered = true;
        }else
        {
            doOnToolHoverOut();
        }
        
    }

    protected virtual void OnToolHover(Collider2D[] hoverObjs)
    {
        if (hoverObjs != null && hoverObjs.Length > 0) {
            onHoverCollisionsEvt.Invoke();
        }
        
    }


    protected void doOnToolHoverOut()
    {
        if (isHovered)
        {
            isHovered = false;
            OnToolHoverOut();
        }
    }

    protected virtual void OnToolHoverOut() { }

    protected override void OnDragToolBegin(UGUIDrag drag, PointerEventData eventData)
    {
        base.OnDragToolBegin(drag, eventData);
        // Refreshing here picks up colliders added or activated under the container since Start.
        if (UpdateColsStartDrag) { 
            updateContainer();
        }

        if (IsShowToolTips && IsToolEnable()) {
            showIndicators();
        }
        if (dragingParticle) { 
            dragingParticle.Play();
        }
        
    }

    protected override void OnDragToolEnd(UGUIDrag drag, PointerEventData eventData)
    {
        base.OnDragToolEnd(drag, eventData);
        removeIndicators();
        if (dragingParticle) {
            dragingParticle.Stop();
        }
    }

    bool inColliders(Collider2D _col)
    {
        if (colliders != null) {
            foreach (Collider2D col in colliders)
            {
                // Matching is by GameObject, so any collider on a listed object passes, even a
                // different component.
                if (col.gameObject == _col.gameObject)
                {
                    return true;
                }
            }
        }
        return false;
            
    }

    protected Collider2D[] filterColliders(Collider2D[] hoverObjs) {
        ArrayList cols = new ArrayList();
        foreach (Collider2D _col in hoverObjs) {
            if (inColliders(_col))
            {
                cols.Add(_col);
            }
                
        }
        return (Collider2D[])cols.ToArray(typeof(Collider2D));
    }

    public void removeCollider(Collider2D collider)
    {
        ArrayList cols = new ArrayList();
        foreach (Collider2D col in colliders)
        {
            // This drops every entry on the given GameObject, so several colliders on one object
            // all go at once.
            if (col.gameObject != collider.gameObject)
            {
                cols.Add(col);
            }
        }
        colliders = (Collider2D[])cols.ToArray(typeof(Collider2D));
    }

    public virtual void showIndicators()
    {

        foreach (var col in colliders)
        {
            // activeSelf checks only the object's own flag, so a collider under an inactive parent
            // still gets an indicator.
            if (col.enabled && col.gameObject.activeSelf)
            {
                showIndicator(col);
            }
            
        }
    }

    public void showIndicator(Collider2D col) {
        Indicators.Instance.showIndicator(col.bounds.center,col.gameObject.name, ToolTips.Direction.FACE_DEFAULT, toolTipsPrefab);
    }

    public void removeIndicators()
    {
        Indicators.Instance.removeIndicators();
    }

    public void removeIndicator(string indicatorName)
    {
        Indicators.Instance.removeIndicator(indicatorName);
    }

}
