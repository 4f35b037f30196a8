/*
 * Ends the drag as soon as the tool hovers over an enabled trigger collider: indicators are
 * removed, input is disabled and the tool goes back to its position.
 */
using UnityEngine;

/// <summary>
///  drag the tool to collision objects
/// </summary>
public class DragCheckTool : CollisionTriggerTool
{
    protected override void OnToolHover(Collider2D[] hoverObjs)
    {
        base.OnToolHover(hoverObjs);
        foreach (var col in hoverObjs)
        {
            if (col.enabled)
            {
                removeIndicators();
                SetDragEnable(false);
                SetTouchEnable(false);
                m_drag.BackPosition();
            }

            // The break sits outside the enabled check, so only the first hovered collider is
            // examined.
            break;
        }

    }

    public override void finishTool()
    {
        base.finishTool();
        if (!string.IsNullOrEmpty(m_dragingToolSoundId))
        {
            AudioManager.Instance.StopMusicByGUID(m_dragingToolSoundId);
            m_dragingToolSoundId = null;
        }
    }
}
