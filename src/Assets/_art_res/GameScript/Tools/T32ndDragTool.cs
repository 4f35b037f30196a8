/*
 * Handles a one-time hover of the dragged tool over a target. Only the first collider in the hover
 * array is checked. If that collider is enabled, the tool loses input and its collider, and its
 * image fades out almost at once. Four seconds later the image returns with a new sprite and the
 * tool finishes and returns.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class T32ndDragTool : CollisionTriggerTool
{
    public Sprite tool_Change_Img;
    protected override void OnToolHover(Collider2D[] hoverObjs)
    {
        foreach (Collider2D col in hoverObjs)
        {
            if (col.enabled)
            {
                removeIndicators();
                SetDragEnable(false);
                SetTouchEnable(false);
                col.enabled = false;
                tool_default_Image.DOFade(0, 0.01f);
                StartCoroutine(waitTofinish());
            }
            break;
        }
    }

    /// <summary>
    /// Runs after the hover step has already disabled input, so nothing can interrupt the
    /// four-second wait before the tool is finished and sent back.
    /// </summary>
    IEnumerator waitTofinish()
    {
        yield return new WaitForSeconds(4);
        tool_default_Image.sprite = tool_Change_Img;
        tool_default_Image.DOFade(1, 0.01f);
        finishTool();
        m_drag.BackPosition();

    }

    public override void finishTool()
    {
        base.finishTool();

        // Stops the looping drag sound only when an id was recorded, then clears it so a second
        // finish does not stop it again.
        if (!string.IsNullOrEmpty(m_dragingToolSoundId))
        {
            AudioManager.Instance.StopMusicByGUID(m_dragingToolSoundId);
            m_dragingToolSoundId = null;
        }

    }
}
