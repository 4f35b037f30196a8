/*
 * A drag check that reacts to the first enabled collider it hovers. It clears indicators, locks
 * drag and touch, sends the tool back and raises the hover event.
 */
using UnityEngine;

    public class T1DragCheck : CollisionTriggerTool
    {
        protected override void OnToolHover(Collider2D[] hoverObjs)
        {
            foreach (var col in hoverObjs)
            {
                if (col.enabled)
                {
                    removeIndicators();
                    SetDragEnable(false);
                    SetTouchEnable(false);
                    m_drag.BackPosition();

                    onHoverCollisionsEvt.Invoke();             
                    break;
                }
            }

        }

        public override void finishTool()
        {
            base.finishTool();
            // A stored drag-sound id means a sound is still playing. It is stopped and the id
            // cleared, so a later finish does not try to stop it again.
            if (!string.IsNullOrEmpty(m_dragingToolSoundId))
            {
                AudioManager.Instance.StopMusicByGUID(m_dragingToolSoundId);
                m_dragingToolSoundId = null;
            }
        }



}
