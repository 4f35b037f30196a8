/*
 * Paints onto one RenderTexturePainter while the tool is dragged and fades the painting away on
 * reset. Drag start sets the source texture, initialising the painter on first use, then applies
 * brush scale, pen texture and draw mode. Drag moves paint at the screen position of the trigger
 * point or drag target, and drag end closes the stroke. ResetStatus starts a fade coroutine,
 * stopping any earlier one first.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;

public class ScribbleTool : BaseTool
{

    [Space()]
    [Header("Scribble Tool")]

    public RenderTexturePainter painterCanvas;
    public Texture2D penTex;
    public Texture2D sourceTex;
    public string sourceTexPath;

    /// <summary>
    /// 画笔尺寸缩放
    /// </summary>
    public float penScale = 1.0f;

    private Coroutine _fadeRoutine;

	protected override void Start ()
	{
        base.Start();
	}
    protected IEnumerator FadeOutPaintCanvas()
    {
        if (painterCanvas.isInited)
        {
            // Lowers alpha by 0.02 per frame, from 1.0 down to 0.02 over 50 frames, then disposes
            // the painter. An uninitialised painter is left as it is.
            for (int i = 0; i < 100; i += 2)
            {
                painterCanvas.canvasAlpha = 1.0f - i * 0.01f;
                yield return new WaitForEndOfFrame();
            }
            painterCanvas.Dispose();
        }
    }

    public override void ResetStatus()
    {
        base.ResetStatus();
        // Stopping the earlier fade keeps two fades from running at once.
        if (_fadeRoutine != null)
        {
            StopCoroutine(_fadeRoutine);
        }
        _fadeRoutine = StartCoroutine(FadeOutPaintCanvas());
    }

    protected override void OnDragToolBegin(UGUIDrag drag, PointerEventData eventData)
    {
        base.OnDragToolBegin(drag, eventData);
            if (painterCanvas.isInited)
            {                        
                painterCanvas.sourceTexture = sourceTex;
                
            }
            else
            {
                painterCanvas.sourceTexture = sourceTex;
                painterCanvas.brushScale = penScale;
                painterCanvas.penTex = penTex;
                painterCanvas.isErase = false;

                painterCanvas.Init();
            }
        painterCanvas.brushScale = penScale;
        painterCanvas.penTex = penTex;
        painterCanvas.isErase = false;
        

        m_OnToolStart.Invoke();
    }

    protected override void OnDragTool(UGUIDrag drag, PointerEventData eventData)
    {
        base.OnDragTool(drag, eventData);
        var drawTarget = m_drag.triggerPos != null ? m_drag.triggerPos : m_drag.dragTarget;

        painterCanvas.Drawing(Camera.main.WorldToScreenPoint(drawTarget.position));
    }

    protected override void OnDragToolEnd(UGUIDrag drag, PointerEventData eventData)
    {
        base.OnDragToolEnd(drag, eventData);

        painterCanvas.EndDraw();
        m_OnToolEnd.Invoke();
    }
}
