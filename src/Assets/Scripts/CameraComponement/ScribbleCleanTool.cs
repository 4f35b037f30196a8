/*
 * Erases paint from RenderTexturePainter canvases while the tool is dragged, optionally playing a
 * shower particle effect. Drag start puts each initialised painter in erase mode with this tool's
 * brush scale and pen texture, keeping the painter's own pen if none is set. Drag moves erase at
 * the screen position of the trigger point or drag target, and drag end closes each stroke.
 * Uninitialised painters are skipped throughout. The particles stop when the drag's return tween
 * ends, not at drag end.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ScribbleCleanTool : BaseTool
{

    [Space()]
    [Header("Scribble Clean Tool")]

    public ParticleSystem showerParticle;
    public RenderTexturePainter[] painterCanvas;

    public Texture2D penTex;

    /// <summary>
    /// 画笔尺寸缩放
    /// </summary>
    public float penScale = 1.0f;

    protected override void OnDragToolBegin(UGUIDrag drag, PointerEventData eventData)
    {
        base.OnDragToolBegin(drag, eventData);

        if (showerParticle)
        {
            showerParticle.Play();
        }

        foreach (RenderTexturePainter painter in painterCanvas)
        {
            if (painter.isInited)
            {
                painter.penTex = penTex != null ? penTex : painter.penTex;
                painter.brushScale = penScale;
                painter.isErase = true;
            }
        }
        m_OnToolStart.Invoke();
    }

    protected override void OnDragTool(UGUIDrag drag, PointerEventData eventData)
    {
        base.OnDragTool(drag, eventData);
        foreach (RenderTexturePainter painter in painterCanvas)
        {
            if (painter.isInited)
            {
                var drawTarget = m_drag.triggerPos != null ? m_drag.triggerPos : m_drag.dragTarget;
                painter.Drawing(Camera.main.WorldToScreenPoint(drawTarget.position));
            }
        }
    }

    protected override void OnDragToolEnd(UGUIDrag drag, PointerEventData eventData)
    {
        base.OnDragToolEnd(drag, eventData);

        foreach (RenderTexturePainter painter in painterCanvas)
        {
            if (painter.isInited)
            {
                painter.EndDraw();
            }
        }
        m_OnToolEnd.Invoke();
    }

    protected override void OnDragToolTweenOver(UGUIDrag drag)
    {
        base.OnDragToolTweenOver(drag);
        if (showerParticle)
        {
            showerParticle.Stop();   
        }
    }
}
