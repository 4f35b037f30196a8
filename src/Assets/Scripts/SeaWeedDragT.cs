/*
 * Drag tool that drops the seaweed into a plate. Starting a drag shows the plate and stops the
 * shine pulse, and ending a drag hides the plate. When the tool hovers over an enabled collider,
 * it locks dragging, fades itself out, hands _placeSprite to the plate and raises the catch event.
 * When the plate finishes setting the sprite, onToPlate calls m_drag.BackPosition and hides the
 * plate.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

public class SeaWeedDragT : SpriteCollisionTriggerTool
{
    public Sprite _placeSprite;

    [SerializeField]
    private UnityEvent m_OnCatchSpriteEvent = new UnityEvent();
    [SerializeField]
    private UnityEvent m_OnDragBeganSpriteEvent = new UnityEvent();

    public UnityEvent OnCatchSpriteEvent
    {
        get
        {
            return m_OnCatchSpriteEvent;
        }
    }
    public UnityEvent OnDragBeganSpriteEvent
    {
        get
        {
            return m_OnDragBeganSpriteEvent;
        }
    }

    public Plate plate;
    public string placeSoundPath = "Tools/place";

    protected override void Start()
    {
        base.Start();
        plate.showSetSpriteEffect = true;
        plate.OnShowEnd += OnShowEnd;
    }

    protected override void OnToolHover(UnityEngine.Collider2D[] hoverObjs)
    {
        // Each enabled collider in hoverObjs runs the whole drop sequence, so every enabled hit
        // repeats it.
        foreach (Collider2D spCollider in hoverObjs)
        {
            if (spCollider.enabled)
            {
                SetDragEnable(false);
                // Turning off dragging and the collider stops the piece from being dropped again
                // while it fades.
                transform.GetComponent<BoxCollider2D>().enabled = false;
                AudioManager.Instance.PlaySoundEffect(placeSoundPath);
                transform.GetComponent<SpriteRenderer>().DOFade(0,0.1f);
                plate.setSpriteInPlate(_placeSprite, onToPlate);
                m_OnCatchSpriteEvent.Invoke();

            }
        }
    }

    protected override void OnDragToolBegin(SpriteDrag drag)
    {
        base.OnDragToolBegin(drag);
        plate.showPlate();
        transform.GetComponent<SeaWeed>().noShine();
        m_OnDragBeganSpriteEvent.Invoke();
    }

    protected override void OnDragToolEnd(SpriteDrag drag)
    {
        base.OnDragToolEnd(drag);
        plate.hidePlate();
    }
    void OnShowEnd()
    {

    }

    void onToPlate()
    {
        // Called back by the plate after setSpriteInPlate.
        m_drag.BackPosition();
        plate.hidePlate();
    }
}
