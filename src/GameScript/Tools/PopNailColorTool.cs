/*
 * A masked variant of the nail painting tool. It sets source texture index 1 at start, can load a
 * mask texture by index, and places a masked scribble canvas over each paint target. Drag
 * acceptance uses the same upward, angle-band test as the unmasked tool.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PopNailColorTool : MakeupTool1
{

    [UnityEngine.Space]
    [UnityEngine.Header("PopNailColor Tool")]
    public Texture2D _maskTex;
    public string _maskTexPath;
    protected override void Start()
    {
        base.Start();
        this.setData(1);
    }

    public void setData(int indexd)
    {
        this._sourcetexIndex = indexd;
    }

    public void setMaskData(int indexm)
    {
        // The path is _maskTexPath plus the index plus ".png". _maskTex is replaced only when the
        // load returns an object. Canvases created before then keep whatever mask was set, because
        // the field is read when the canvas is created.
        ResourcesLoader.Instance.loadStreamingAssets<Texture2D>(this._maskTexPath + indexm + ".png", (Object obj) =>
        {
            if (obj != null)
            {
                _maskTex = obj as Texture2D;
            }
        });
    }

    protected override void CreateTempPainter(RenderTexturePainter painter, int indext)
    {
        var tempPainter = new GameObject("temp paint canvas").AddComponent<RenderTexturePainter>();
        tempPainter.sortingLayerName = painter.sortingLayerName;
        // The temp canvas keeps the painter's own sorting order, so only the -0.001 z offset
        // separates the two.
        tempPainter.sortingOrder = painter.sortingOrder;
        tempPainter.useSourceTexSize = false;
        tempPainter.canvasWidth = painter.canvasWidth;
        tempPainter.canvasHeight = painter.canvasHeight;
        tempPainter.paintShader = painter.paintShader;
        tempPainter.scribbleShader = painter.scribbleShader;
        tempPainter.paintType = RenderTexturePainter.PaintType.Scribble;
        // The mask is taken at creation time, and it is null if none was assigned or loaded.
        tempPainter.maskTexture = _maskTex;
        tempPainter.useVectorGraphic = painter.useVectorGraphic;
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

        // The real painter's brush shrinks to 90% of penScale, so a penScale of 2 gives 1.8.
        painter.brushScale = tempPainter.brushScale * 0.9f;
    }


    protected override bool DragValidCheck(PointerEventData eventData)
    {
        // Accepted angles from the right axis run from about 32° (dot 0.85) to about 134° (dot
        // -0.7), and the event's movement must be upward.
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

}
