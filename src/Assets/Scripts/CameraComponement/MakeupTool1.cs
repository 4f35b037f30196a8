/*
 * A drag-driven makeup brush that paints each target canvas through a temporary scribble canvas.
 * On drag start it builds one temporary painter per entry in painterCanvas, placed over that
 * target and given a source texture. During the drag the same screen point goes to both the
 * temporary painter and, when isDifferent is set, the target. On drag end the temporary canvas
 * material is stamped onto the target's render texture, and then the temporary objects are
 * destroyed.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class MakeupTool1 : BaseTool
{

    [Space()]
    [Header("Makeup Tool")]

    public List<RenderTexturePainter> painterCanvas;
    public Texture2D penTex;
    public Texture2D[] sourceTex;
    public string[] sourceTexPath;
    /// <summary>
    /// Number added to each sourceTexPath entry to build a streaming-assets file name, for example
    /// "a" + 3 + ".png" gives "a3.png".
    /// </summary>
    protected int _sourcetexIndex;

    /// <summary>
    /// 画笔尺寸缩放
    /// </summary>
    public float penScale = 1.0f;

    /// <summary>
    /// When true, the target canvases are switched to erase mode and drawn on directly during the
    /// drag, as well as the temporary canvases.
    /// </summary>
    public bool isDifferent = true;
    /// <summary>
    /// Temporary painters, where index i matches painterCanvas[i]; the list is filled on drag begin
    /// and cleared on drag end.
    /// </summary>
    protected List< RenderTexturePainter> _tempPainterCanvas = new List<RenderTexturePainter>();
    
    protected override void OnDragToolBegin(UGUIDrag drag, PointerEventData eventData)
    {
        base.OnDragToolBegin(drag, eventData);

        for (int i = 0; i < painterCanvas.Count; i++)
        {
            if (isDifferent)
            {
                painterCanvas[i].penMat.SetFloat("_Cutoff", 0.99f);
                painterCanvas[i].isErase = true;
            }
            // Each target gets its own temporary painter, so both lists have equal length for the
            // drag and end handlers that index them together.
            CreateTempPainter(painterCanvas[i],i);
        }
    }

    /// <summary>
    /// Builds a scribble painter that copies the size, shaders, sorting and transform of the target
    /// painter.
    /// </summary>
    protected virtual void CreateTempPainter(RenderTexturePainter painter, int indext)
    {
        GameObject go = new GameObject("temp paint canvas");
        RenderTexturePainter tempPainter = go.AddComponent<RenderTexturePainter>();
        tempPainter.sortingLayerName = painter.sortingLayerName;
        tempPainter.sortingOrder = painter.sortingOrder;
        tempPainter.useSourceTexSize = false;

        tempPainter.canvasWidth = painter.canvasWidth;
        tempPainter.canvasHeight = painter.canvasHeight;
        tempPainter.paintShader = painter.paintShader;
        tempPainter.scribbleShader = painter.scribbleShader;
        tempPainter.paintType = RenderTexturePainter.PaintType.Scribble;
        tempPainter.useVectorGraphic = painter.useVectorGraphic;

        if (sourceTex != null && sourceTex.Length>0)
        {
            // The array path uses indext directly, so sourceTex needs at least as many entries as
            // painterCanvas.
            tempPainter.sourceTexture = sourceTex[indext];
        }else
        {
            // Otherwise the texture is loaded asynchronously, and the callback assigns it only if
            // the load returns something.
            ResourcesLoader.Instance.loadStreamingAssets<Texture2D>(sourceTexPath[indext] + _sourcetexIndex + ".png", (obj) =>
            {
                if (obj!=null)
                {
                    tempPainter.sourceTexture = obj as Texture2D;
                }
            });
        }
        tempPainter.penTex = penTex != null ? penTex : painter.penTex;

        tempPainter.brushScale = penScale;
        tempPainter.isAutoInit = false;
        tempPainter.isAutoDestroy = true;
        tempPainter.transform.parent = painter.transform.parent;
        // The small negative z offset separates the temporary canvas from the target at the same
        // position.
        tempPainter.transform.localPosition = painter.transform.localPosition + new Vector3(0, 0, -0.001f);
        tempPainter.transform.localScale = painter.transform.localScale;
        tempPainter.transform.localRotation = painter.transform.localRotation;
        tempPainter.Init();
        _tempPainterCanvas.Add(tempPainter);

        // The target brush is set to 95% of the temporary brush, for example penScale 1 gives a
        // target brushScale of 0.95.
        painter.brushScale = tempPainter.brushScale * 0.95f;
    }

    protected override void OnDragTool(UGUIDrag drag, PointerEventData eventData)
    {
        base.OnDragTool(drag, eventData);
        // Painting follows triggerPos when it is set, otherwise the dragged object, converted to
        // screen space with the main camera.
        var drawTarget = m_drag.triggerPos != null ? m_drag.triggerPos : m_drag.dragTarget;
        Vector3 screenPos = Camera.main.WorldToScreenPoint(drawTarget.position);
        for (int i = 0; i < painterCanvas.Count; i++)
        {
            if (isDifferent)
            {
                painterCanvas[i].Drawing(screenPos, null);
            }
            _tempPainterCanvas[i].Drawing(screenPos, null);
        }
    }

    protected override void OnDragToolEnd(UGUIDrag drag, PointerEventData eventData)
    {
        base.OnDragToolEnd(drag, eventData);   

        for (int i = 0; i < painterCanvas.Count; i++)
        {
            // The blend properties are changed only around EndDraw and then set back to 1 and 0.
            _tempPainterCanvas[i].canvasMat.SetFloat("_BlendSrc", 5);
            _tempPainterCanvas[i].canvasMat.SetFloat("_BlendDst", 10);
            _tempPainterCanvas[i].EndDraw();
            _tempPainterCanvas[i].canvasMat.SetFloat("_BlendSrc", 1);
            _tempPainterCanvas[i].canvasMat.SetFloat("_BlendDst", 0);
            painterCanvas[i].EndDraw();
            painterCanvas[i].isErase = false;

            // Stamps the finished temporary canvas material onto the target render texture at the
            // temporary canvas's screen position.
            painterCanvas[i].ClickDraw(Camera.main.WorldToScreenPoint(_tempPainterCanvas[i].transform.position),
              Camera.main, painterCanvas[i].renderTexture, 1, _tempPainterCanvas[i].canvasMat);
            _tempPainterCanvas[i].ClearCanvas();

        if (sourceTex != null && sourceTex.Length>0)
        {
        }
        else
        {
            // Only a texture loaded from streaming assets is destroyed here; textures from the
            // sourceTex array are left alone.
            Object.DestroyImmediate(_tempPainterCanvas[i].sourceTexture);}
            Object.DestroyImmediate(_tempPainterCanvas[i].gameObject);
        }
        _tempPainterCanvas.Clear();
    }
}
