/*
 * Cleans with a scribble tool while tracking progress on a PaintCompleteChecker and showing a
 * progress bar. Every drag step draws into the checker at the tool's screen position and updates
 * the bar. Reaching 97% only sets a flag. The tool finishes at the next drag end, so a stroke in
 * progress is never cut off. A separate hover handler plays a short particle burst over the first
 * painter canvas.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;

public class EyeBrowCleanTool : ScribbleCleanTool
{
    public L6MakeDressScene _L1scene;
    public PaintCompleteChecker _checkers;
    bool finishflag;
    public Particle2DUGUI _partic;
    ProgressBar _proBar;
    bool isParticleing;

    protected override void Start()
    {
        base.Start();
        // The bar can be null, so every use of it is guarded.
        _proBar = ProgressBar.AddBarToScene();
    }

    protected override void OnDragToolBegin(UGUIDrag drag, PointerEventData eventData)
    {
        base.OnDragToolBegin(drag, eventData);
        if (_proBar != null)
        {
            _proBar.showProgress();
        }
    }

    protected override void OnDragTool(UGUIDrag drag, PointerEventData eventData)
    {

        base.OnDragTool(drag, eventData);
        var dragTransform = drag.triggerPos != null ? drag.triggerPos : drag.dragTarget;
        _checkers.Drawing(Camera.main.WorldToScreenPoint(dragTransform.position));

        if (!finishflag)
        {
            // The flag is only ever set and never cleared. Once progress reaches 0.97, any later
            // drag end finishes the tool.
            if (this._checkers.Progress >= 0.97)
            {
                Debug.Log("-=============" + this._checkers.Progress);
                this.finishflag = true;
            }
        }

        if (_proBar != null)
        {
            Debug.Log("_proBar=============" + this._checkers.Progress);
            // Progress runs from 0 to 1 and the bar takes a percentage, so 0.5 becomes 50.
            _proBar.SetPersent(this._checkers.Progress * 100);
        }
    }

    protected override void OnDragToolEnd(UGUIDrag drag, PointerEventData eventData)
    {
        base.OnDragToolEnd(drag, eventData);
        this._checkers.EndDraw();

        
        // An unfinished stroke hides the bar at once. A finished one keeps it up for half a
        // second.
        if (_proBar != null && !finishflag)
        {
            _proBar.hideProgress(0);
        }

        if (finishflag)
        {
            finishTool();
            SetDragEnable(false);
            SetTouchEnable(false);
            m_drag.BackPosition();
            if (_proBar != null)
            {
                _proBar.hideProgress(0.5f);
            }
        }



    }


    protected void doOnToolHover(Collider2D[] hoverObjs)
    {
        if (hoverObjs.Length > 0)
        {
            foreach (Collider2D col in hoverObjs)
            {
                // Only the first painter canvas triggers particles.
                if (col.gameObject == painterCanvas[0].gameObject)
                {
                    // isParticleing blocks a restart until partdelay clears it 0.5s later.
                    if (_partic && !isParticleing)
                    {
                        isParticleing = true;
                        _partic.Play();
                        StartCoroutine(partdelay());
                    }
                }
            }
        }
    }

    IEnumerator partdelay()
    {
        yield return new WaitForSeconds(0.5f);
        _partic.Stop(false);
        isParticleing = false;
    }
}
