/*
 * Paints with a swappable brush texture and reports completion once the checker measures at least
 * 97 percent coverage. Drag steps feed the tool's screen position to the checker and set a flag.
 * Ending the drag then finishes the tool, disables input, returns it to its start position and
 * raises the finish event. Start finds the child image that shows the current brush colour.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MaskTool : MakeupTool
{
    public PaintCompleteChecker _checkers;
    private bool finishflag;
    [SerializeField]
    private UnityEngine.Events.UnityEvent _onAllFinishEvent = new UnityEngine.Events.UnityEvent();

    public UnityEngine.Events.UnityEvent onAllFinishEvent
    {
        get { return _onAllFinishEvent; }
    }

    protected override void Start()
    {
        base.Start();
        _brushColor = transform.Find("brushColor").GetComponent<Image>();

    }

    /// <summary>
    /// Starts at 1, so a call with brush index 1 changes nothing until another index has been
    /// chosen.
    /// </summary>
    private int _brushIndex = 1;
    public Sprite[] brushsprite;
    private Image _brushColor;
    public void ChangeTextureWith(Texture2D t, int brushIndex)
    {
        if (_brushIndex != brushIndex)
        {
            _brushIndex = brushIndex;
            base.ChangeTexture(t);

            // Indices above 4 map back onto the first four sprites: index 6 uses brush sprite 2,
            // which is array element 1.
            setBrushTex(brushIndex > 4 ? brushIndex - 4 : brushIndex); 
        }
    }

    void setBrushTex(int index)
    {
        _brushColor.sprite = brushsprite[index - 1];
    }

    protected override void OnDragTool(UGUIDrag drag, UnityEngine.EventSystems.PointerEventData eventData)
    {
        base.OnDragTool(drag, eventData);

        Transform triggerObj = m_drag.triggerPos != null ? m_drag.triggerPos : m_drag.dragTarget;

        Vector3 dragPos = Camera.main.WorldToScreenPoint(triggerObj.position);
        _checkers.Drawing(dragPos, null);

        if (!finishflag)
        {
            if (_checkers.Progress < 0.97f)
            {

            }
            else
            {
                print("-=============" + _checkers.Progress);
                finishflag = true;
            }
        }

    }

    protected override void OnDragToolEnd(UGUIDrag drag, UnityEngine.EventSystems.PointerEventData eventData)
    {
        base.OnDragToolEnd(drag, eventData);
        _checkers.EndDraw();

        if (finishflag)
        {

            finishTool();
            SetDragEnable(false);
            SetTouchEnable(false);
            m_drag.BackPosition();
            _onAllFinishEvent.Invoke();

        }
    }
}
