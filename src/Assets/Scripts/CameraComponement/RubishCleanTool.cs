/*
 * Fades rubbish sprites as the tool is dragged over them. Each hover on the first enabled collider
 * bumps a counter. Past 15 hovers, it lowers that sprite's alpha by 0.2. Once alpha is at or below
 * 0.2, it disables the collider, counts it as finished and removes its indicator. When every
 * collider is done, the tool finishes and returns. While dragging, Update cycles the tool image
 * through _uSpr.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class RubishCleanTool : CollisionTriggerTool
{
    /// <summary>
    /// Shared by all colliders, not kept per collider.
    /// </summary>
    private int _perSubTiems;
    private int finishNum;
    public Sprite[] _uSpr;

    private bool _isPlayAnim;
    private int _changeIndex;
    private int _perNum;


    protected override void OnToolHover(Collider2D[] hoverObjs)
    {
        foreach (var col in hoverObjs)
        {
            if (col.enabled == true)
            {
                cleanRubbish(col);
                break;
            }
        }
    }

    private void cleanRubbish(Collider2D col)
    {
        print("=================" + _perSubTiems);
        _perSubTiems++;
        if (_perSubTiems>15)
        {
            var sprRenderer = col.GetComponent<SpriteRenderer>();
            if (sprRenderer.color.a > 0.2f)
            {
                // Each fade step needs 16 more hovers, because the counter restarts at 0 and must
                // pass 15 again.
                sprRenderer.color -= new Color(0f, 0f, 0f, 0.2f);
                _perSubTiems = 0;
            }
            else
            {
                col.enabled = false;
                finishNum ++;
                checkfinish();
                this.removeIndicator(col.gameObject.name);
            }
        }
    }

    private void checkfinish()
    {
        // A finished collider is counted once, because it is disabled and later hovers skip it.
        if (finishNum >= this.colliders.Length)
        {
            stopAnim();
            this.finishTool();
            this.removeIndicators();
            this.SetDragEnable(false);
            this.SetTouchEnable(false);
            this.m_drag.BackPosition();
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
    protected override void OnDragToolBegin(UGUIDrag drag, PointerEventData eventData)
    {
        base.OnDragToolBegin(drag, eventData);
        playAnim();
    }

    protected override void OnDragToolEnd(UGUIDrag drag, PointerEventData eventData)
    {
        stopAnim();
        base.OnDragToolEnd(drag, eventData);
    }

    private void playAnim()
    {
        _isPlayAnim = true;
    }
    private void stopAnim()
    {
        _isPlayAnim = false;
    }

    void Update()
    {
        if (_isPlayAnim)
        {
            _perNum ++;
            // Every 11th frame advances the index. Indices 1 and 2 show _uSpr[1] and _uSpr[2], and
            // reaching 3 wraps the index to 0 without changing the sprite on that step.
            if (_perNum>10)
            {
                _perNum = 0;
                _changeIndex++;
                if (_changeIndex<3)
                {
                    tool_default_Image.sprite = _uSpr[_changeIndex];
                }
                else
                {
                    _changeIndex = 0;
                }
            }
        }
    }

}
