/*
 * A makeup painting tool that paints from a source texture chosen by index, set to 0 at start. A
 * drag counts only when it moves upward and stays within a band of directions. Each paint target
 * gets a scribble canvas placed just in front of the real painter. That canvas's source texture is
 * loaded through a callback.
 */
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
        // A drag is accepted only if this event's movement is upward and the press-to-current
        // direction's dot product with the right axis is between -0.7 and 0.85. For example, a
        // straight-up drag gives a dot of 0 and passes. A zero displacement normalizes to zero,
        // also gives 0 and passes.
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
        var tempPainter = new GameObject("temp paint canvas").AddComponent<RenderTexturePainter>();
        tempPainter.sortingLayerName = painter.sortingLayerName;
        // Sorting order one above the original, together with the -0.001 z offset, layers the temp
        // canvas over the painter.
        tempPainter.sortingOrder = painter.sortingOrder + 1;
        tempPainter.useSourceTexSize = false;
        tempPainter.canvasWidth = painter.canvasWidth;
        tempPainter.canvasHeight = painter.canvasHeight;
        tempPainter.paintShader = painter.paintShader;
        tempPainter.scribbleShader = painter.scribbleShader;
        tempPainter.paintType = RenderTexturePainter.PaintType.Scribble;
        tempPainter.useVectorGraphic = painter.useVectorGraphic;
        // The path is sourceTexPath[indext] followed by the current index and ".png".
        // sourceTexture is assigned only if the load returns an object.
        ResourcesLoader.Instance.loadStreamingAssets<Texture2D>(sourceTexPath[indext] + _sourcetexIndex + ".png", (Object obj) =>
        {
            if (obj != null)
            {
                tempPainter.sourceTexture = obj as Texture2D;
            }
        });
        tempPainter.penTex = penTex != null ? penTex : painter.penTex;
        tempPainter.brushScale = penScale;
        tempPainter.isAutoInit = false;
        tempPainter.isAutoDestroy = true;
        tempPainter.transform.parent = painter.transform.parent;
        tempPainter.transform.localPosition = painter.transform.localPosition + new Vector3(0, 0, -0.001f);
        tempPainter.transform.localScale = painter.transform.localScale;
        tempPainter.transform.localRotation = painter.transform.localRotation;
        tempPainter.Init();
        _tempPainterCanvas.Add(tempPainter);

        // The real painter's brush becomes 90% of the temp brush, so a penScale of 1 gives 0.9.
        painter.brushScale = tempPainter.brushScale * 0.9f;
    }
}
