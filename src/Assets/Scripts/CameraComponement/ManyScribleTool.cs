/*
 * Drives several RenderTexturePainter canvases at once from one drag. Drag start gives each
 * painter its source texture, initialising it on first use, and sets pen texture, brush scale and
 * draw mode. Drag moves draw on each painter at the screen position of the trigger point, or of
 * the drag target if there is none. Drag end closes each stroke.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ManyScribleTool : BaseTool
{

    [Space()]
    [Header("ManyScrible Tool")]

    public RenderTexturePainter[] painterCanvas;
    public Texture2D penTex;
    /// <summary>
    /// Matched to painterCanvas by index, so sourceTex[i] becomes the source of painterCanvas[i]
    /// and needs at least as many entries.
    /// </summary>
    public Texture2D[] sourceTex;

    /// <summary>
    /// 画笔尺寸缩放
    /// </summary>
    public float penScale = 1.0f;

	protected override void Start ()
	{
        base.Start();
	}
	
    protected override void OnDragToolBegin(UGUIDrag drag, PointerEventData eventData)
    {
        base.OnDragToolBegin(drag, eventData);
        for (int i = 0; i < painterCanvas.Length; i++)
        {
            if (painterCanvas[i].isInited)
            {
                painterCanvas[i].sourceTexture = sourceTex[i];
            }
            else
            {
                painterCanvas[i].sourceTexture = sourceTex[i];
                painterCanvas[i].Init();
            }            
            painterCanvas[i].brushScale = penScale;
            painterCanvas[i].penTex = penTex;
            painterCanvas[i].isErase = false;
        }
        m_OnToolStart.Invoke();
    }

    protected override void OnDragTool(UGUIDrag drag, PointerEventData eventData)
    {
        base.OnDragTool(drag, eventData);

        var drawTarget = m_drag.triggerPos != null ? m_drag.triggerPos : m_drag.dragTarget;

        for (int i = 0; i < painterCanvas.Length; i++)
        {
            painterCanvas[i].Drawing(Camera.main.WorldToScreenPoint(drawTarget.position));
        }
    }

    protected override void OnDragToolEnd(UGUIDrag drag, PointerEventData eventData)
    {
        base.OnDragToolEnd(drag, eventData);

        for (int i = 0; i < painterCanvas.Length; i++)
        {
            painterCanvas[i].EndDraw();
        }
        m_OnToolEnd.Invoke();
    }
}
