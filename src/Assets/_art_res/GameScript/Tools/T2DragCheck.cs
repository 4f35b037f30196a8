/*
 * A hover-triggered tool that reacts to the first collider it reaches. It locks its own input and
 * disables that collider so it cannot trigger again, then runs a timed sequence. After one second
 * the tool image fades out. Five seconds later it returns with a replacement sprite, and the tool
 * finishes and goes back.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class T2DragCheck : CollisionTriggerTool
{
    public Sprite tool_Change_Img;

    protected override void OnToolHover(Collider2D[] hoverObjs)
    {
        foreach (Collider2D col in hoverObjs)
        {
            if (col.enabled){
                removeIndicators();
                SetDragEnable(false);
                SetTouchEnable(false);
                col.enabled = false;
                StartCoroutine(waitTofinish());
            }
            break;
        }
    }

    IEnumerator waitTofinish()
    {
        yield return new WaitForSeconds(1);
        tool_default_Image.DOFade(0, 0.01f);
        yield return new WaitForSeconds(5);
        tool_default_Image.sprite = tool_Change_Img;
        tool_default_Image.DOFade(1, 0.01f);
        finishTool();
        m_drag.BackPosition();

    }

    public override void finishTool()
    {
        base.finishTool();

        if (!string.IsNullOrEmpty(m_dragingToolSoundId))
        {
            AudioManager.Instance.StopMusicByGUID(m_dragingToolSoundId);
            // Cleared so that a later finishTool call does not try to stop the same sound again.
            m_dragingToolSoundId = null;
        }

    }
}
