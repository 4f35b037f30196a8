using UnityEngine;
using UnityEngine.EventSystems;

public class PopNailPaintTool : MakeupTool1
{
    protected override void Start()
    {
        base.Start();
        setData(0);
    }

    public void setData(int indexd)
    {
        _sourcetexIndex = indexd;
    }

    public int getDataIndex()
    {
        return _sourcetexIndex;
    }

    protected override bool DragValidCheck(PointerEventData eventData)
    {
        if (eventData.delta.y > 0)
        {
            Vector3 dir = Vector3.right;
            Vector3 ndir = (eventData.position - eventData.pressPosition).normalized;
            float dot = Vector3.Dot(ndir, dir);
            if (dot >= -0.7f && dot <= 0.85f)
            {
                return true;
            }
        }
        return false;
    }

    protected override void CreateTempPainter(RenderTexturePainter painter, int indext)
    {
        var m_tempPainterCanvas = new GameObject("temp paint canvas").AddComponent<RenderTexturePainter>();
        m_tempPainterCanvas.sortingLayerName = painter.sortingLayerName;
        m_tempPainterCanvas.sortingOrder = painter.sortingOrder + 1;
        m_tempPainterCanvas.useSourceTexSize = false;
        m_tempPainterCanvas.canvasWidth = painter.canvasWidth;
        m_tempPainterCanvas.canvasHeight = painter.canvasHeight;
        m_tempPainterCanvas.paintShader = painter.paintShader;
        m_tempPainterCanvas.scribbleShader = painter.scribbleShader;
        m_tempPainterCanvas.paintType = RenderTexturePainter.PaintType.Scribble;
        m_tempPainterCanvas.useVectorGraphic = painter.useVectorGraphic;
        ResourcesLoader.Instance.loadStreamingAssets<Texture2D>(sourceTexPath[indext] + _sourcetexIndex + ".png", (Object obj) =>
        {
            if (obj != null)
            {
                m_tempPainterCanvas.sourceTexture = obj as Texture2D;
            }
        });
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

        painter.brushScale = m_tempPainterCanvas.brushScale * 0.9f;
    }
}
