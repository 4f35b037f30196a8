/*
 * Implements a UI tool that the player can click or drag, with the drag itself handled by a
 * sibling UGUIDrag component. Start caches the image's position, scale, rotation and sprite, then
 * subscribes to UGUIDrag's callbacks; the animation methods later tween back to those cached
 * values. While the pointer is down, drag events go to the nearest parent ScrollRect whenever
 * UGUIDrag is not dragging. Finishing a tool fires a Messenger event, spawns particles, shows the
 * done icon and raises OnFinished. Three further classes built on CollisionTriggerTool either swap
 * the tool onto hovered colliders or mark every collider when clicked.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using Spine.Unity;

/// <summary>
/// Besides the pointer handlers, ICanvasRaycastFilter lets the tool hide its own graphic from UI
/// raycasts while it is being dragged.
/// </summary>
public class BaseTool : MonoBehaviour, IPointerClickHandler, IDragHandler, IEndDragHandler, IBeginDragHandler, ICanvasRaycastFilter
{
    /// <summary>
    /// Chooses where finishTool spawns its particles: None spawns nothing, TriggerPos uses
    /// UGUIDrag's trigger point, and ToolPos uses this object's position.
    /// </summary>
    public enum FinishParticles
    {
        None,
        TriggerPos,
        ToolPos
    }

    /// <summary>
    /// finishTool dispatches this through Messenger, with toolName as the payload, once per finish.
    /// </summary>
    public const string EVENT_TOOL_DONE = "event_tool_done";

    public static BaseTool currentTool;

    [Header("Images")]
    public Image tool_default_Image;
    public Image tool_bottom_img;
    public Image tool_done_img;
    public Sprite tool_used_sprite;
    /// <summary>
    /// When true, starting a drag snaps the image 45 degrees and eases it back to the cached
    /// rotation.
    /// </summary>
    public bool autoRotateTool = true;
    public Transform toolSkeleton;
    /// <summary>
    /// Spine animation name that playToolAnimation sets on track 0.
    /// </summary>
    public string animName;

    /// <summary>
    /// IsToolEnable returns the handler's result. With several subscribers, a multicast delegate
    /// returns only the last one's value.
    /// </summary>
    public delegate bool ToolEnableCheckHandler(BaseTool tool);
    public event ToolEnableCheckHandler toolEnableCheckHandler;

    /// <summary>
    /// Lets FlipTool mirror the image when the pointer nears a screen edge.
    /// </summary>
    [Header("Edge Flip")] public bool canEdgeFlip = false;

    /// <summary>
    /// When true, DragZoneRestrict clamps the drag target to dragZone on every drag event.
    /// </summary>
    [Header("Drag Zone Restrict")] public bool restrict = false;

    public FinishParticles finishParticles = FinishParticles.TriggerPos;
    /// <summary>
    /// Added to the image's local position when tool_used_sprite is swapped in, and subtracted
    /// again after the return tween, so the two moves cancel out.
    /// </summary>
    public Vector3 offset_of_use = Vector3.zero;
    [Header("Anim")]
    public float jumpHeight = 25.0f;
    public float rotateAngle = 15f;
    /// <summary>
    /// Measured in screen pixels, because FlipTool compares it with Input.mousePosition.
    /// </summary>
    public float edgeDistance = 20.0f;
    /// <summary>
    /// Given in world units as (x, y, width, height). The defaults give x from -3.84 to 3.84 and y
    /// from -3 to 5.
    /// </summary>
    public Rect dragZone = new Rect(-3.84f, -3f, 7.68f, 8.0f);

    /// <summary>
    /// Read only in Start, so it has to be set before Start runs to change whether DragValidCheck
    /// is subscribed.
    /// </summary>
    public bool isDragValidCheck = true;

    [Header("Call Functions")] [SerializeField] protected UnityEvent m_OnToolStart = new UnityEvent();
    [SerializeField] protected UnityEvent m_OnToolEnd = new UnityEvent();
    [SerializeField] protected UnityEvent m_OnToolClick = new UnityEvent();

    [Header("Sound AudioClip")]
    public AudioClip clickToolSound;
    public AudioClip startDragSound;
    public AudioClip dragingToolSound;
    public AudioClip endDragSound;

    /// <summary>
    /// Each path is used only when its matching AudioClip field is unset, because the clip takes
    /// precedence.
    /// </summary>
    public string clickToolSoundPath = string.Empty;
    public string startDragSoundPath = string.Empty;
    public string startDragVoicePath = string.Empty;
    public string dragingToolSoundPath;
    public string endDragSoundPath = string.Empty;
    public string toolAnimSoundPath;

    /// <summary>
    /// Events
    /// </summary>
    public event System.Action<BaseTool> OnToolTweenOver;
    public event System.Action<BaseTool> OnFinished;

    /// <summary>
    /// 是否显示完成时候的粒子效果
    /// </summary>
    public bool _isShowFinishParticle = true;

    /// <summary>
    /// Cached in Start so that OnDragToolTweenOver can restore the image after the used sprite was
    /// shown.
    /// </summary>
    protected Sprite m_tool_default_sprite;
    protected UGUIDrag m_drag;
    /// <summary>
    /// The nearest ScrollRect among the parents, or null. It receives drags that UGUIDrag does not
    /// take.
    /// </summary>
    protected ScrollRect m_pageView;
    /// <summary>
    /// The three caches below are filled in Start from tool_default_Image. ResetAnim and
    /// PlayJumpAnim tween back to them.
    /// </summary>
    protected Vector3 m_cacheToolScale;
    protected Vector3 m_cacheDefaultPos;
    protected Vector3 m_cacheDefaultRotate;
    /// <summary>
    /// GUID of the looping drag sound, or null when none is playing. OnDragToolEnd stops it and
    /// clears it.
    /// </summary>
    protected string m_dragingToolSoundId = null;
    /// <summary>
    /// Empty means no animation sound is playing. changeToolAnim calls Equals on it, so it must
    /// stay non-null.
    /// </summary>
    protected string m_toolAnimSoundId = string.Empty;
    public UGUIDrag drag
    {
        get
        {
            return m_drag;
        }
    }

    /// <summary>
    /// Because the name comes from the GameObject, renaming the object changes the EVENT_TOOL_DONE
    /// payload.
    /// </summary>
    public string toolName
    {
        get
        {
            return gameObject.name;
        }
    }

    public UnityEvent onToolStart
    {
        get { return m_OnToolStart; }
    }

    public UnityEvent onToolEnd
    {
        get { return m_OnToolEnd; }
    }

    public UnityEvent onToolClick
    {
        get { return m_OnToolClick; }
    }

    /// <summary>
    /// SetLocked may run before Start, when m_drag is still null. Start therefore reapplies
    /// lockTool if this flag is already set.
    /// </summary>
    private bool m_isToolLocked = false;
    public bool isToolLocked
    {
        get { return m_isToolLocked; }
    }

    private bool m_toolFinished;
    /// <summary>
    /// The setter changes only the flag. It skips the event, particles and icon that finishTool
    /// produces.
    /// </summary>
    public bool toolFinished
    {
        get { return m_toolFinished; }
        set { m_toolFinished = value; }
    }

    /// <summary>
    /// Runs once. The caches must be filled before any tween or reset reads them.
    /// </summary>
    protected virtual void Start()
    {
        if (tool_default_Image)
        {
            m_cacheDefaultPos = tool_default_Image.rectTransform.anchoredPosition;
            m_cacheToolScale = tool_default_Image.transform.localScale;
            m_cacheDefaultRotate = tool_default_Image.transform.localEulerAngles;
            m_tool_default_sprite = tool_default_Image.sprite;
        }
        m_pageView = GetComponentInParent<ScrollRect>();
        m_drag = GetComponent<UGUIDrag>();

        if (m_drag)
        {
            if (isDragValidCheck)
            {
                m_drag.DragValidCheckEvent += DragValidCheck;
            }
            else
            {
                m_drag.DragValidCheckEvent += null;
            }
            
            m_drag.OnBeginDragAction += OnDragToolBegin;
            m_drag.OnEndDragAction += OnDragToolEnd;
            m_drag.OnDragAction += OnDragTool;
            m_drag.OnTweenOverAction += OnDragToolTweenOver;
        }
        // The done icon starts hidden, even if toolFinished was already set.
        setDoneIcon(false);

        if(m_isToolLocked)
        {
            lockTool();
        }
    }

    public virtual bool IsToolEnable()
    {
        if (toolEnableCheckHandler != null)
        {
            return toolEnableCheckHandler(this);
        }
        return true;
    }

    /// <summary>
    /// Disables the UGUIDrag component. OnPointerClick also returns early while the tool is locked.
    /// </summary>
    public void SetLocked()
    {
        m_isToolLocked = true;
        lockTool();
    }

    private void lockTool()
    {
        if (m_drag)
        {
            m_drag.enabled = false;
        }
    }

    public void SetUnlocked()
    {
        m_isToolLocked = false;
        unlockTool();
    }

    private void unlockTool()
    {
        if (m_drag)
        {
            m_drag.enabled = true;
        }
    }

    /// <summary>
    /// Accepts a drag only if this frame moves right and the overall motion from the press lies
    /// within 80 degrees of rightward. For example, moving right 100 px and up 10 px gives press
    /// minus current = (-100, -10), atan2 is about -174 degrees, negated 174, which is above 100,
    /// so the drag is accepted. Straight up gives (0, -100), which yields 90 and is rejected.
    /// </summary>
    protected virtual bool DragValidCheck(PointerEventData eventData)
    {
        Vector2 screenPos = eventData.pressPosition - eventData.position;
        float angle = -Mathf.Atan2(screenPos.y, screenPos.x) * Mathf.Rad2Deg;

        if (eventData.delta.x > 0)
        {
            if (angle > 100f || angle < -100)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Clears the finished state and hides the icon without raising any event. Subclasses add their
    /// own resets.
    /// </summary>
    public virtual void ResetStatus()
    {
        m_toolFinished = false;
        setDoneIcon(false);
    }

    public virtual void OnLevelDone()
    {
    }

    /// <summary>
    /// SetNativeSize resizes the image to the swapped sprite before the offset is applied. The base
    /// sprite and size return in OnDragToolTweenOver.
    /// </summary>
    protected virtual void OnDragToolBegin(UGUIDrag drag, PointerEventData eventData)
    {   
        if (tool_used_sprite)
        {
            tool_default_Image.sprite = tool_used_sprite;
            tool_default_Image.SetNativeSize();
            tool_default_Image.transform.localPosition += offset_of_use;
        }

        if (tool_bottom_img)
        {
            // Fades out the bottom image; OnDragToolTweenOver fades it back in.
            tool_bottom_img.DOFade(0, 0.5f);
        }

        // While this is true, IsRaycastLocationValid returns false, so the tool's graphic stops
        // catching raycasts during the drag.
        m_isDragTool = true;

        if (startDragSound)
        {
            AudioManager.Instance.PlaySoundEffect(startDragSound);
        }
        else if (!string.IsNullOrEmpty(startDragSoundPath))
        {
            AudioManager.Instance.PlaySoundEffect(startDragSoundPath);
        }

        // The voice plays in addition to the start sound, not in place of it.
        if (!string.IsNullOrEmpty(startDragVoicePath))
        {
            AudioManager.Instance.PlaySoundEffect(startDragVoicePath);
        }

        // Looping music, whose GUID is kept so that OnDragToolEnd can stop it.
        if (dragingToolSound)
        {
            m_dragingToolSoundId = AudioManager.Instance.PlayMusic(dragingToolSound, 1, true, false);
        }
        else if (!string.IsNullOrEmpty(dragingToolSoundPath))
        {
            m_dragingToolSoundId = AudioManager.Instance.PlayMusic(dragingToolSoundPath, 1, true, false);
        }

        if(autoRotateTool)
        { 
            rotateTool();
        }

        m_OnToolStart.Invoke();
    }

    /// <summary>
    /// DOKill stops any earlier rotation tween so the two cannot fight. The fixed 45 degrees is
    /// independent of rotateAngle.
    /// </summary>
    private void rotateTool()
    {
            tool_default_Image.transform.DOKill();
            float angle = 45;
            Vector3 rotation = m_cacheDefaultRotate + new Vector3(0, 0, angle);
            tool_default_Image.transform.localEulerAngles = rotation;
            tool_default_Image.transform.DOLocalRotate(m_cacheDefaultRotate, 0.5f).SetEase(Ease.OutBack);
    }

    /// <summary>
    /// Set on drag begin, mirrored from UGUIDrag.isDragging in OnDrag, and cleared on drag end and
    /// after the return tween.
    /// </summary>
    protected bool m_isDragTool = false;
    protected virtual void OnDragTool(UGUIDrag drag, PointerEventData eventData)
    {
        DragZoneRestrict();
        FlipTool();
    }

    /// <summary>
    /// Clamps each axis separately. For example, a target of (5, 6) becomes (3.84, 5) with the
    /// default zone.
    /// </summary>
    protected virtual void DragZoneRestrict()
    {
        if (restrict && m_drag)
        {
            Vector3 dragPosition = m_drag.dragTargetWorldPos;
            if (dragPosition.x < dragZone.xMin)
            {
                dragPosition.x = dragZone.xMin;
            }
            else if (dragPosition.x > dragZone.xMax)
            {
                dragPosition.x = dragZone.xMax;
            }

            if (dragPosition.y < dragZone.yMin)
            {
                dragPosition.y = dragZone.yMin;
            }
            else if (dragPosition.y > dragZone.yMax)
            {
                dragPosition.y = dragZone.yMax;
            }

            m_drag.dragTargetWorldPos = dragPosition;
        }
    }

    /// <summary>
    /// Within edgeDistance of the left edge, x scale is negated; near the right edge, the cached
    /// scale returns; in between, the last state is kept. With the default 20 and a screen 1920 px
    /// wide, the flip happens below x 20 and the restore above x 1900.
    /// </summary>
    protected virtual void FlipTool()
    {
        if (canEdgeFlip)
        {
            if (Input.mousePosition.x < edgeDistance)
            {
                tool_default_Image.transform.localScale = new Vector3(-m_cacheToolScale.x, 
                                                                      m_cacheToolScale.y, 
                                                                      m_cacheToolScale.z);
            }
            else if (Input.mousePosition.x > Screen.width - edgeDistance)
            {
                tool_default_Image.transform.localScale = m_cacheToolScale;
            }
        }
    }

    /// <summary>
    /// Only stops the sounds here. Sprite, offset, bottom fade and done icon are restored later in
    /// OnDragToolTweenOver.
    /// </summary>
    protected virtual void OnDragToolEnd(UGUIDrag drag, PointerEventData eventData)
    {
        m_isDragTool = false;
        if (endDragSound)
        {
            AudioManager.Instance.PlaySoundEffect(endDragSound);
        }
        else if (!string.IsNullOrEmpty(endDragSoundPath))
        {
            AudioManager.Instance.PlaySoundEffect(endDragSoundPath);
        }

        if (!string.IsNullOrEmpty(m_dragingToolSoundId))
        {
            AudioManager.Instance.StopMusicByGUID(m_dragingToolSoundId);
            m_dragingToolSoundId = null;
        }

        m_OnToolEnd.Invoke();
    }

    /// <summary>
    /// Called when UGUIDrag reports its tween over. If finishTool ran during the drag, it skipped
    /// the done icon, and the icon is shown here instead.
    /// </summary>
    protected virtual void OnDragToolTweenOver(UGUIDrag drag)
    {
        if (tool_used_sprite)
        {
            tool_default_Image.sprite = m_tool_default_sprite;
            tool_default_Image.SetNativeSize();
            tool_default_Image.transform.localPosition -= offset_of_use;
        }

        if (tool_bottom_img)
        {
            tool_bottom_img.DOFade(1, 0.5f);
        }

        if (m_toolFinished)
        {
            setDoneIcon(true);
        }
        m_isDragTool = false;
        if (OnToolTweenOver != null)
        {
            OnToolTweenOver(this);
        }
    }

    protected virtual void OnClickTool()
    {
        m_OnToolClick.Invoke();
    }

    /// <summary>
    /// Disabling this behaviour makes the event system skip its pointer handlers, so clicks are
    /// ignored during the jump. The four 0.1 s steps go up 25, down, up 12.5 and down, taking 0.4
    /// s. On completion, drag is re-enabled only if the tool is not locked.
    /// </summary>
    public virtual void PlayJumpAnim()
    {
        m_drag.enabled = false;
        enabled = false;
        Sequence sequence = DOTween.Sequence();
        float pos_y = m_cacheDefaultPos.y;
        sequence.Append(tool_default_Image.rectTransform.DOAnchorPosY(pos_y + jumpHeight, 0.1f));
        sequence.Append(tool_default_Image.rectTransform.DOAnchorPosY(pos_y, 0.1f));
        sequence.Append(tool_default_Image.rectTransform.DOAnchorPosY(pos_y + jumpHeight / 2, 0.1f));
        sequence.Append(tool_default_Image.rectTransform.DOAnchorPosY(pos_y, 0.1f));
        sequence.OnComplete(() =>
        {
            m_drag.enabled = !m_isToolLocked;
            enabled = true;
        });
        sequence.Play();

        // The bottom image mirrors the jump downward from its current position.
        if (tool_bottom_img)
        {
            Sequence seq = DOTween.Sequence();
            float pos_y2 = tool_bottom_img.rectTransform.anchoredPosition.y;
            seq.Append(tool_bottom_img.rectTransform.DOAnchorPosY(pos_y2 - jumpHeight, 0.1f));
            seq.Append(tool_bottom_img.rectTransform.DOAnchorPosY(pos_y2, 0.1f));
            seq.Append(tool_bottom_img.rectTransform.DOAnchorPosY(pos_y2 - jumpHeight / 2, 0.1f));
            seq.Append(tool_bottom_img.rectTransform.DOAnchorPosY(pos_y2, 0.1f));
            seq.Play();
        }
    }

    /// <summary>
    /// Rises jumpHeight over 0.25 s and rotates to +rotateAngle, then swings between plus and minus
    /// rotateAngle forever (0.5 s per leg) until a DOKill, such as in ResetAnim, stops it.
    /// </summary>
    public virtual void PlayRotateAnim()
    {
        tool_default_Image.rectTransform.DOKill();
        tool_default_Image.rectTransform.DOAnchorPosY(m_cacheDefaultPos.y + jumpHeight, 0.25f);
        tool_default_Image.rectTransform.DOLocalRotate(new Vector3(0, 0, rotateAngle), 0.25f).OnComplete(() =>
        {
            tool_default_Image.rectTransform.DOLocalRotate(new Vector3(0, 0, -rotateAngle), 0.5f).SetEase(Ease.Linear).SetLoops(-1, LoopType.Yoyo);
        });

        if (tool_bottom_img)
        {
            tool_bottom_img.DOKill();
            tool_bottom_img.DOFade(0, 0.5f);
        }
    }

    /// <summary>
    /// Kills running tweens on the image, including the endless swing from PlayRotateAnim, and
    /// tweens back to the values cached in Start.
    /// </summary>
    public virtual void ResetAnim()
    {
        tool_default_Image.rectTransform.DOKill();
        tool_default_Image.rectTransform.DOAnchorPos(m_cacheDefaultPos, 0.5f);
        tool_default_Image.rectTransform.DOLocalRotate(m_cacheDefaultRotate, 0.25f);
        tool_default_Image.rectTransform.DOScale(m_cacheToolScale, 0.5f);
        if (tool_bottom_img)
        {
            tool_bottom_img.DOKill();
            tool_bottom_img.DOFade(1, 0.5f);
        }
    }

    /// <summary>
    /// Uses the Graphic on this object. False stops raycasts, so clicks and drags stop reaching the
    /// tool.
    /// </summary>
    public virtual void SetTouchEnable(bool value)
    {
        GetComponent<Graphic>().raycastTarget = value;
    }

    public bool GetTouchEnable()
    {
        return GetComponent<Graphic>().raycastTarget;
    }

    protected bool m_isDown = false;
    /// <summary>
    /// Turning drag off also clears m_isDown, so the next OnBeginDrag is not blocked.
    /// </summary>
    public virtual void SetDragEnable(bool value)
    {
        if (!value)
        {
            if (m_drag)
            {
                m_drag.canDrag = false;
            }
            m_isDown = false;
        }
        else if (m_drag)
        {
            m_drag.canDrag = true;
        }
    }

    /// <summary>
    /// A click counts if the pointer was not dragging, or if it barely moved. For example, with a
    /// delta of 0.5, a release 8 px from the press is accepted and one 15 px away is rejected.
    /// </summary>
    public virtual void OnPointerClick(PointerEventData eventData)
    {
        if(m_isToolLocked)
        {
            Debug.Log("tool is locked------->");
            return;
        }
        if (!eventData.dragging || (eventData.delta.magnitude < 1.1f && Vector2.Distance(eventData.pressPosition, eventData.position) < 12.0f))
        {
            // Ignores the click while UGUIDrag is mid-drag.
            if (m_drag && m_drag.isDragging)
            {
                return;
            }
            // The jump plays only while UGUIDrag is enabled, which is false during a lock or an
            // ongoing jump.
            if (m_drag && m_drag.enabled)
            {
                PlayJumpAnim();
            }
            if (clickToolSound)
            {
                AudioManager.Instance.PlaySoundEffect(clickToolSound);
            }
            else if (!string.IsNullOrEmpty(clickToolSoundPath))
            {
                AudioManager.Instance.PlaySoundEffect(clickToolSoundPath);
            }
            OnClickTool();
        }
    }

    /// <summary>
    /// m_isDown guards against a second begin. The ScrollRect always gets the begin event so it can
    /// scroll later if UGUIDrag does not take the drag.
    /// </summary>
    public virtual void OnBeginDrag(PointerEventData eventData)
    {
        if (m_isDown)
            return;

        m_isDown = true;
        if (m_pageView != null)
        {
            m_pageView.OnBeginDrag(eventData);
        }
    }

    /// <summary>
    /// The ScrollRect gets drag events only when there is no UGUIDrag or it is not dragging, so the
    /// tool's drag takes priority.
    /// </summary>
    public virtual void OnDrag(PointerEventData eventData)
    {
        if (m_isDown == false)
            return;
        m_isDragTool = false;
        if (m_drag == null)
        {
            if (m_pageView != null)
            {
                m_pageView.OnDrag(eventData);
            }
            return;
        }

        // 优先分发Drag给myDrag 其次给ScrollView
        if (!m_drag.isDragging)
        {
            if (m_pageView != null)
            {
                m_pageView.OnDrag(eventData);
            }
        }
        m_isDragTool = m_drag.isDragging;
    }

    /// <summary>
    /// The ScrollRect always gets the end event, which balances the begin forwarded earlier.
    /// </summary>
    public virtual void OnEndDrag(PointerEventData eventData)
    {
        if (m_pageView)
        {
            m_pageView.OnEndDrag(eventData);

        }

        m_isDown = false;
    }

    /// <summary>
    /// Finish Tool and show Particles System
    /// </summary>
    public virtual void finishTool()
    {
        if (!m_toolFinished)
        {
            m_toolFinished = true;

            Messenger.DispatchEvent<string>(EVENT_TOOL_DONE, toolName);

            if (_isShowFinishParticle)
            {
                if (finishParticles == FinishParticles.TriggerPos)
                {
                    // TriggerPos without a UGUIDrag spawns no particles.
                    if (m_drag != null)
                    {
                        showToolParticles(m_drag.triggerPos.position);
                    }
                }
                else if (finishParticles == FinishParticles.ToolPos)
                {
                    showToolParticles(transform.position);
                }
            }

            // While dragging, the icon is deferred to OnDragToolTweenOver.
            if (!(m_drag != null && m_drag.isDragging))
            {
                setDoneIcon(true);
            }

            if (OnFinished != null)
            {
                OnFinished(this);
            }
        }
    }

    /// <summary>
    /// Showing the icon pops it from scale 0 to 1 over 0.5 s; hiding it only deactivates it.
    /// </summary>
    private void setDoneIcon(bool done)
    {
        if (tool_done_img != null)
        {
            tool_done_img.gameObject.SetActive(done);

            if (done)
            {
                tool_done_img.transform.localScale = Vector3.zero;
                tool_done_img.transform.DOScale(Vector3.one, 0.5f);
            }
        }
    }

    /// <summary>
    /// Loads and instantiates the prefab on every call. It is parented under the root object named
    /// Canvas without keeping world position, then moved to pos.
    /// </summary>
    protected void showToolParticles(Vector3 pos)
    {
        GameObject star = GameObject.Instantiate(Resources.Load<GameObject>("1toolstar"));
        star.transform.SetParent(GameObject.Find("/Canvas").transform, false);
        star.transform.position = pos;

        AudioManager.Instance.PlaySoundEffect("UI/shiny");
    }

    /// <summary>
    /// Swaps the static image for the skeleton and back. The looping sound starts only when no ID
    /// is stored, so repeated true calls do not stack sounds.
    /// </summary>
    protected void changeToolAnim(bool _showAnim)
    {
        if (toolSkeleton == null)
        {
            return;
        }

        if (_showAnim)
        {
            tool_default_Image.gameObject.SetActive(false);
            toolSkeleton.gameObject.SetActive(true);
            playToolAnimation();
            if (!string.IsNullOrEmpty(toolAnimSoundPath) && m_toolAnimSoundId.Equals(string.Empty))
            {
                m_toolAnimSoundId = AudioManager.Instance.PlayMusic(toolAnimSoundPath, 1, true);
            }
        }
        else
        {
            tool_default_Image.gameObject.SetActive(true);
            toolSkeleton.gameObject.SetActive(false);
            if (!m_toolAnimSoundId.Equals(string.Empty))
            {
                AudioManager.Instance.StopMusicByGUID(m_toolAnimSoundId);
                m_toolAnimSoundId = string.Empty;
            }
        }
    }

    /// <summary>
    /// Tries SkeletonAnimation first, then SkeletonGraphic. Setting track 0 replaces whatever is
    /// playing on it.
    /// </summary>
    protected void playToolAnimation(bool loop = true)
    {
        SkeletonAnimation skeleAnim = toolSkeleton.GetComponent<SkeletonAnimation>();
        if (skeleAnim != null)
        {
            skeleAnim.state.SetAnimation(0, animName, loop);
        }
        else
        {
            SkeletonGraphic skeleGraphicAnim = toolSkeleton.GetComponent<SkeletonGraphic>();
            if (skeleGraphicAnim != null)
            {
                skeleGraphicAnim.AnimationState.SetAnimation(0, animName, loop);
            }
        }
    }

    /// <summary>
    /// Pausing sets the time scale to 0, and resuming sets it to 1; any other scale is lost.
    /// </summary>
    protected void pauseToolAnimation(bool pause)
    {
        float ts = 1;
        if (pause)
        {
            ts = 0;
        }

        SkeletonAnimation skeleAnim = toolSkeleton.GetComponent<SkeletonAnimation>();
        if (skeleAnim != null)
        {
            skeleAnim.timeScale = ts;
        }
        else
        {
            SkeletonGraphic skeleGraphicAnim = toolSkeleton.GetComponent<SkeletonGraphic>();
            if (skeleGraphicAnim != null)
            {
                skeleGraphicAnim.timeScale = ts;
            }
        }
    }

    /// <summary>
    /// Ignores the position and camera; only the dragging state decides.
    /// </summary>
    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        return !m_isDragTool;
    }

}

/// <summary>
/// Each hover call switches at most one enabled collider, disabling it so it is not counted twice.
/// The tool finishes when the count reaches colliders.Length; for example, with three colliders,
/// the third change calls finishTool.
/// </summary>
public class ChangeBottleTool : CollisionTriggerTool
{
    int finishNum;

    protected override void OnDragToolBegin(UGUIDrag drag, PointerEventData eventData)
    {
        base.OnDragToolBegin(drag, eventData);
    }

    protected override void OnToolHover(Collider2D[] hoverObjs)
    {
        foreach (Collider2D col in hoverObjs)
        {
            if (col.enabled)
            {
                col.enabled = false;
                changeBottle(col);
                break;
            }
        }
    }

    /// <summary>
    /// Drag and touch are turned off and the tool is sent back before the particles play at the
    /// collider.
    /// </summary>
    private void changeBottle(Collider2D col)
    {
        AudioManager.Instance.PlaySoundEffect("Tools/button36");
        removeIndicators();
        SetDragEnable(false);
        SetTouchEnable(false);
        m_drag.BackPosition();
        showToolParticles(col.transform.position);
        finishNum++;
        if (finishNum >= colliders.Length)
        {
            finishTool();
        }
    }

    private IEnumerator delayFinish(float delay)
    {
        yield return new WaitForSeconds(delay);
        finishTool();
    }
}

/// <summary>
/// A click marks every collider, whether already disabled or not. Each one raises OnPastered and
/// plays the pick sound, so three colliders play it three times. ResetStatus re-enables them all.
/// </summary>
public class CollisionClickTool : CollisionTriggerTool
{
    public event System.Action<CollisionClickTool, Collider2D> OnPastered;
    public int toolIndex;
    protected override void OnClickTool()
    {
        base.OnClickTool();
        foreach (Collider2D item in colliders)
        {
            pasterOn(item);
        }
    }

    private void pasterOn(Collider2D col)
    {
        col.enabled = false;
        if (OnPastered != null)
        {
            OnPastered(this, col);
        }
        AudioManager.Instance.PlaySoundEffect("Tools/comm_pick");
    }

    public override void ResetStatus()
    {
        base.ResetStatus();
        foreach (Collider2D col in colliders)
        {
            col.enabled = true;
        }
    }
}

/// <summary>
/// Works like CollisionClickTool, with an extra pointer-down callback.
/// </summary>
public class CollisionClickTool2 : CollisionTriggerTool, IPointerDownHandler
{
    public event System.Action<CollisionClickTool2, Collider2D> OnPastered;
    public System.Action<CollisionClickTool2> pointerDownCall;
    public int toolIndex;
    bool _isClickCallback = true;
    protected override void OnClickTool()
    {
        base.OnClickTool();
        if (_isClickCallback)
        {
            foreach (Collider2D item in colliders)
            {
                pasterOn(item);
            }
        }
    }

    private void pasterOn(Collider2D col)
    {
        col.enabled = false;
        if (OnPastered != null)
        {
            OnPastered(this, col);
        }
        AudioManager.Instance.PlaySoundEffect("Tools/comm_pick");
    }

    public override void ResetStatus()
    {
        base.ResetStatus();
        foreach (Collider2D col in colliders)
        {
            col.enabled = true;
        }
    }

    /// <summary>
    /// Fires on press, before OnPointerClick arrives on release, and does not check the lock state.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        if (pointerDownCall != null)
        {
            pointerDownCall(this);
        }
    }
}
