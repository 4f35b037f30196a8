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
    protected int _sourcetexIndex;

    /// <summary>
    /// 画笔尺寸缩放
    /// </summary>
    public float penScale = 1.0f;

    public bool isDifferent = true;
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
            CreateTempPainter(painterCanvas[i],i);
        }
    }

    protected virtual void CreateTempPainter(RenderTexturePainter painter, int indext)
    {
        GameObject go = new GameObject("temp paint canvas");
        RenderTexturePainter m_tempPainterCanvas = go.AddComponent<RenderTexturePainter>();
        m_tempPainterCanvas.sortingLayerName = painter.sortingLayerName;
        m_tempPainterCanvas.sortingOrder = painter.sortingOrder;
        m_tempPainterCanvas.useSourceTexSize = false;

        m_tempPainterCanvas.canvasWidth = painter.canvasWidth;
        m_tempPainterCanvas.canvasHeight = painter.canvasHeight;
        m_tempPainterCanvas.paintShader = painter.paintShader;
        m_tempPainterCanvas.scribbleShader = painter.scribbleShader;
        m_tempPainterCanvas.paintType = RenderTexturePainter.PaintType.Scribble;
        m_tempPainterCanvas.useVectorGraphic = painter.useVectorGraphic;

        if (sourceTex != null && sourceTex.Length>0)
        {
            m_tempPainterCanvas.sourceTexture = sourceTex[indext];
        }else
        {
            ResourcesLoader.Instance.loadStreamingAssets<Texture2D>(sourceTexPath[indext] + _sourcetexIndex + ".png", (obj) =>
            {
                if (obj!=null)
                {
                    m_tempPainterCanvas.sourceTexture = obj as Texture2D;
                }
            });
        }
        m_tempPainterCanvas.penTex = penTex != null ? penTex : painter.penTex;

        m_tempPainterCanvas.brushScale = penScale;
        m_tempPainterCanvas.isAutoInit = false;
        m_tempPainterCanvas.isAutoDestroy = true;
        m_tempPainterCanvas.transform.parent = painter.transform.parent;
        m_tempPainterCanvas.transform.localPosition = painter.transform.localPosition + new Vector3(0, 0, -0.001f);
        m_tempPainterCanvas.transform.localScale = painter.transform.localScale;
        m_tempPainterCanvas.transform.localRotation = painter.transform.localRotation;
        m_tempPainterCanvas.Init();
        _tempPainterCanvas.Add(m_tempPainterCanvas);

        painter.brushScale = m_tempPainterCanvas.brushScale * 0.95f;
    }

    protected override void OnDragTool(UGUIDrag drag, PointerEventData eventData)
    {
        base.OnDragTool(drag, eventData);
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
            _tempPainterCanvas[i].canvasMat.SetFloat("_BlendSrc", 5);
            _tempPainterCanvas[i].canvasMat.SetFloat("_BlendDst", 10);
            _tempPainterCanvas[i].EndDraw();
            _tempPainterCanvas[i].canvasMat.SetFloat("_BlendSrc", 1);
            _tempPainterCanvas[i].canvasMat.SetFloat("_BlendDst", 0);
            painterCanvas[i].EndDraw();
            painterCanvas[i].isErase = false;

            painterCanvas[i].ClickDraw(Camera.main.WorldToScreenPoint(_tempPainterCanvas[i].transform.position),
              Camera.main, painterCanvas[i].renderTexture, 1, _tempPainterCanvas[i].canvasMat);
            _tempPainterCanvas[i].ClearCanvas();

        if (sourceTex != null && sourceTex.Length>0)
        {
        }
        else
        {
            Object.DestroyImmediate(_tempPainterCanvas[i].sourceTexture);}
            Object.DestroyImmediate(_tempPainterCanvas[i].gameObject);
        }
        _tempPainterCanvas.Clear();
    }
}
