/*
 * Runs a drag tool that picks up one piece of debris and drops it onto a plate, as a step machine
 * held in m_cleanStep. Starting a drag points collision checks at the original debris container
 * and shows the plate. The first enabled debris hovered is hidden and carried, and checks switch
 * to the plate; hovering there starts the plate animation. Its callback, onToPlate, counts the
 * piece and finishes the tool once cleanCount is reached, while ending a drag early restores any
 * carried debris.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;
using UnityEngine.EventSystems;


public class CleanTool : CollisionTriggerTool {

    //盘子动画控制
    [Header("plate")]
    public Plate plate;

    /// <summary>
    /// Both arrays are indexed by the last character of a debris object's name, with '1' giving
    /// index 0.
    /// </summary>
    public Sprite[] MoveingSprite;
    public Sprite[] PlaceSprite;

    [Header("sound")]
    public string cleanSoundPath;
    public int cleanCount = 1;
    public string placeSoundPath = "Tools/place";

    //与盘子交互的位置，如果没有的话，UGUIDrag 的triggerPos
    [Tooltip("与盘子的触发点，默认为UGUIDrag的触发点")]
    public Transform toPlateTriggerPos;
    /// <summary>
    /// Saved in Start so that each new drag can undo the switch to toPlateTriggerPos.
    /// </summary>
    Transform m_UGUIDragTriggerPos;

    Transform m_originalTarget; //原始的cleancolliders vased

    public enum CleanStep { 
        None,
        CleanStart,//第一次触碰残渣
        SpirteIn,  //残渣落到盘子内
        SpirtePlaced,//放到盘子上效果做完
        CleanEnd  //清理结束
    }

    CleanStep m_cleanStep = CleanStep.None;

    

   

    [SerializeField] private UnityEvent m_OnCatchSpriteEvent = new UnityEvent();
    [SerializeField] private UnityEvent m_OnCatchSuccessEvent = new UnityEvent();


    [SerializeField] private UnityEvent _onAllFinishEvent = new UnityEvent();

    public UnityEvent OnCatchSpriteEvent { get { return m_OnCatchSpriteEvent; } }
    public UnityEvent OnCatchSuccessEvent { get { return m_OnCatchSuccessEvent; } }

    public UnityEvent onAllFinishEvent { get { return _onAllFinishEvent; } }

    public CleanStep cleanStep { get { return m_cleanStep; } }

    int m_cleanedCount = 0;
    Collider2D m_spriteToClean;

    protected override void Start()
    {
        base.Start();
        m_originalTarget = collidersContainer;
        m_UGUIDragTriggerPos = m_drag.triggerPos;
        plate.showSetSpriteEffect = true;
        plate.OnShowEnd += OnShowEnd;
    }

    protected override void OnToolHover(Collider2D[] hoverObjs)
    {

        // Only the first enabled collider is handled on each hover.
        foreach (Collider2D col in hoverObjs)
        {
            if (!col.enabled) { 
                continue;
            }

            clean(col);
            break;
        }
    }


    protected override void OnDragToolBegin(UGUIDrag drag, PointerEventData eventData)
    {
        // Going back to the original container restarts from picking debris, even if the last drag
        // ended while carrying.
        setTarget(m_originalTarget);
        m_spriteToClean =  null;
        base.OnDragToolBegin(drag, eventData);
        m_cleanStep = CleanStep.CleanStart;
        m_drag.triggerPos = m_UGUIDragTriggerPos;
        plate.showPlate();
    }

    protected override void OnDragToolEnd(UGUIDrag drag, PointerEventData eventData)
    {
        base.OnDragToolEnd(drag, eventData);
        m_cleanStep = CleanStep.CleanEnd;
        //还原残渣
        if (m_spriteToClean != null) {
            m_spriteToClean.enabled = true;
            m_spriteToClean.gameObject.SetActive(true);
            m_spriteToClean = null;
        }
        plate.hidePlate();
    }

    //这里的目的是触发下一步
    void OnShowEnd() {
        // The plate finished showing after debris was caught, so indicators are refreshed for the
        // plate target; in other steps the event is ignored.
        if (m_cleanStep == CleanStep.SpirteIn)
        {
            removeIndicators();
            showIndicators();
        }
    }


    protected virtual void clean(Collider2D col)
    {
        if (m_cleanStep == CleanStep.CleanStart)
        {
            onCatchSprite(col);
            // A name ending in '3' gives '3' - 49 = 51 - 49 = 2, which is the third moving sprite.
            string colName = col.gameObject.name.Substring(col.gameObject.name.Length - 1, 1);
            tool_default_Image.sprite = MoveingSprite[colName[0] - 49];
            tool_default_Image.SetNativeSize();
            removeIndicators();
            setTarget(plate.transform);
            //如果盘子显示完成了，显示指示
            if (plate.isShowing && plate.isShowEnd) {
                //如果盘子已经框完了
                showIndicators();
            }
            m_cleanStep = CleanStep.SpirteIn;

            // The debris is hidden rather than destroyed, so OnDragToolEnd or ResetStatus can
            // bring it back.
            col.gameObject.SetActive(false);
            m_spriteToClean = col;
            if (toPlateTriggerPos != null) {
                m_drag.triggerPos = toPlateTriggerPos;
            }
            AudioManager.Instance.PlaySoundEffect(cleanSoundPath, 1f, 0f);


        }
        else if (m_cleanStep == CleanStep.SpirteIn)
        {

            // The carried debris, not the hovered collider, decides which placed sprite is used.
            onSpirtePlaced(m_spriteToClean);
            string colName = m_spriteToClean.gameObject.name.Substring(m_spriteToClean.gameObject.name.Length - 1, 1);
            int index = colName[0] - 49;
            

            m_spriteToClean = null;
            // Input stays off until the plate animation calls onToPlate. Clearing m_spriteToClean
            // keeps OnDragToolEnd from restoring debris that has been placed.
            SetDragEnable(false);
            SetTouchEnable(false);
            tool_default_Image.gameObject.SetActive(false);
            removeIndicators();
            m_cleanStep = CleanStep.SpirtePlaced;
            plate.setSpriteInPlate(PlaceSprite[index], onToPlate);
            AudioManager.Instance.PlaySoundEffect(placeSoundPath, 1f, 0f);
            
        }
    }

    //抓住垃圾
    protected virtual void onCatchSprite(Collider2D col)
    {
        m_OnCatchSpriteEvent.Invoke();
    }

    //垃圾放到盘子里
    protected virtual void onSpirtePlaced(Collider2D col)
    {
        
    }


    //垃圾到盘子上动画完成
    void onToPlate()
    {
        tool_default_Image.gameObject.SetActive(true);
        if (tool_used_sprite) {
            tool_default_Image.sprite = tool_used_sprite;
        }
        // Runs as the plate callback after placement: the tool returns to its start position, and
        // the success event fires for every piece.
        m_drag.BackPosition();
        plate.hidePlate();
        m_cleanedCount++;
        m_OnCatchSuccessEvent.Invoke();
        // This is an equality check, so with the default cleanCount of 1 the first placement
        // finishes the tool.
        if (m_cleanedCount == cleanCount) {
            _onAllFinishEvent.Invoke();
            finishTool();
        }
    }

    void setTarget(Transform target) {
        collidersContainer = target;
        updateContainer();
    }

    public override void ResetStatus()
    {
        base.ResetStatus();
        plate.hidePlate();
        if (m_originalTarget != null) {
            m_originalTarget.gameObject.SetActive(true);
            // Turns every direct child of the original container back on, undoing the
            // SetActive(false) applied to caught debris.
            for (int i = 0; i < m_originalTarget.childCount; i++) {
                m_originalTarget.GetChild(i).gameObject.SetActive(true);
            }
        }
        m_cleanStep = CleanStep.None;
        m_cleanedCount = 0;
    }
}
