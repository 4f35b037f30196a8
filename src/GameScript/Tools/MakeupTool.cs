/*
 * Paints with two RenderTexturePainter canvases. During a drag, each point is drawn into the
 * temporary canvas. When isDifferent is set, the same point is also drawn into the main canvas
 * with erase on. When the drag ends, the temporary canvas is stamped onto the main canvas through
 * its own material and then cleared. This means each stroke is held on the temporary canvas until
 * the drag ends.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MakeupTool : BaseTool
{
    [UnityEngine.Space]
    [UnityEngine.Header("Makeup Tool")]
    public Texture2D penTex;
    public Texture2D sourceTex;
    public RenderTexturePainter paintCanvas;
    public RenderTexturePainter tempPaintCanvas;

    protected RenderTexturePainter m_tempPainterCanvas;
    public float penScale = 1;

    /// <summary>
    /// When false, the main canvas is not touched during the drag and only receives the composited
    /// stroke at drag end.
    /// </summary>
    public bool isDifferent = true;

    protected override void Start()
    {
        base.Start();
        if (isDifferent)
        {
            // Makes the main canvas brush slightly smaller than the temporary one, so the erase
            // pass stays inside the stroke. For example, a temporary brushScale of 1.0 gives 0.9.
            paintCanvas.brushScale = tempPaintCanvas.brushScale * 0.9f;
        }
    }

    protected override void OnDragToolBegin(UGUIDrag drag, PointerEventData eventData)
    {
        base.OnDragToolBegin(drag, eventData);
        if (isDifferent)
        {
            paintCanvas.penMat.SetFloat("_Cutoff", 0.99f);
            paintCanvas.isErase = true;
        }
        // These blend values are set at every drag start because drag end resets them to 1 and 0
        // for the composite.
        tempPaintCanvas.penMat.SetFloat("_Cutoff", 0.99f);
        tempPaintCanvas.canvasMat.SetFloat("_BlendSrc", 5f);
        tempPaintCanvas.canvasMat.SetFloat("_BlendDst", 10f);
    }

    protected override void OnDragTool(UGUIDrag drag, PointerEventData eventData)
    {
        base.OnDragTool(drag, eventData);
        // Paints at triggerPos when one is set, otherwise at the drag target, converted to screen
        // space for the painters.
        var dragTransform = m_drag.triggerPos != null ? m_drag.triggerPos : m_drag.dragTarget;
        var pos = Camera.main.WorldToScreenPoint(dragTransform.position);
        if (isDifferent)
        {
            paintCanvas.Drawing(pos);
        }
        tempPaintCanvas.Drawing(pos);
    }

    protected override void OnDragToolEnd(UGUIDrag drag, PointerEventData eventData)
    {
        base.OnDragToolEnd(drag, eventData);
        paintCanvas.EndDraw();
        tempPaintCanvas.EndDraw();
        // The blend values are restored before ClickDraw because ClickDraw uses this same
        // material. Erase is turned off first so the stamp adds paint instead of removing it. The
        // canvas is cleared afterwards so the next stroke starts empty.
        tempPaintCanvas.canvasMat.SetFloat("_BlendSrc", 1f);
        tempPaintCanvas.canvasMat.SetFloat("_BlendDst", 0f);
        paintCanvas.isErase = false;
        paintCanvas.ClickDraw(Camera.main.WorldToScreenPoint(tempPaintCanvas.transform.position), Camera.main, paintCanvas.renderTexture, 1f, tempPaintCanvas.canvasMat);
        tempPaintCanvas.ClearCanvas();
    }

    /// <summary>
    /// Both canvases must share one source texture so the composited stroke matches what the main
    /// canvas shows.
    /// </summary>
    public virtual void ChangeTexture(Texture2D t)
    {
        paintCanvas.sourceTexture = t;
        tempPaintCanvas.sourceTexture = t;
    }
}
