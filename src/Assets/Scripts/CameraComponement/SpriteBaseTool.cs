/*
 * Base for sprite-dragged tools. Awake takes the SpriteDrag on the same object if none is assigned
 * and hooks its begin, drag and end events to virtual methods for subclasses to override.
 * SetDragEnable toggles dragging, and turning it off also clears m_isDown.
 */
using UnityEngine;

public class SpriteBaseTool : MonoBehaviour
{
    public SpriteDrag m_drag;

    protected bool m_isDown;


    protected virtual void Awake()
    {
        if (m_drag==null)
        {
            m_drag = GetComponent<SpriteDrag>();
        }
        m_drag.OnBeginDragAction += OnDragToolBegin;
        m_drag.OnEndDragAction += OnDragToolEnd;
        m_drag.OnDragAction += OnDragTool;
    }

    protected virtual void Start()
    {
    }

    protected virtual void OnDragToolBegin(SpriteDrag drag)
    {
    }

    protected virtual void OnDragTool(SpriteDrag drag)
    {
    }

    protected virtual void OnDragToolEnd(SpriteDrag drag)
    {
    }

    public virtual void SetDragEnable(bool value)
    {
        if (value==false)
        {
            if (m_drag)
            {
                m_drag.canDrag = false;
            }
            m_isDown = false;
        }
        else
        {
            if (m_drag)
            {
                m_drag.canDrag = true;               
            }
        }
    }
}
