/*
 * Slides a plate in from the left or right screen edge with a small bounce and slides it back out.
 * It also lays sprites onto the plate in evenly spaced slots. Start works out the on-screen and
 * off-screen x positions from the sprite width, so it must run before showing. Contents are
 * cleared on every show and after each hide. When the drop effect is on, Update spins the newest
 * sprite while it falls into place.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;
using System;

public class Plate : MonoBehaviour
{
    public enum PlateType
    {
        Left,
        Right
    }

    public Transform emptySprite;

    public Transform spritesLayer;

    public PlateType plateType;

  
    /// <summary>
    /// This is the number of slots. Sprites beyond it are refused by setSpriteInPlate.
    /// </summary>
    private int m_capacy = 1;
    private bool m_isShowing;
    private bool m_isShowEnd;
    private bool m_showSetSpriteEffect;

    public int capacy
    {
        set
        {
            m_capacy = value;
        }
    }

    public bool isShowing
    {
        get { return m_isShowing; }
    }

    public bool isShowEnd
    {
        get
        {
            return m_isShowEnd;
        }
    }

    public bool showSetSpriteEffect
    {
        set
        {
            m_showSetSpriteEffect = value;
        }
    }

    float plateWidth;

    /// <summary>
    /// Slot positions are 1-based, running from 1 to the capacity, and reset to 1 whenever the
    /// plate is cleared.
    /// </summary>
    int placeIndex = 1;

    float desinationX;
    float hideX;

    [Header("Call Functions")]
    [SerializeField]
    protected UnityEvent m_OnShow = new UnityEvent();
    [SerializeField]
    protected UnityEvent m_OnHide = new UnityEvent();

    public UnityEvent OnShowPlate { get { return m_OnShow; } }
    public UnityEvent OnHidePlate { get { return m_OnHide; } }

    public event Action OnShowEnd;
    private event Action OnSetSpriteEnd;

    // Use this for initialization
    void Start()
    {
        SpriteRenderer sr = gameObject.GetComponent<SpriteRenderer>();
        plateWidth = sr.bounds.size.x;
        if (plateType == PlateType.Left)
        {
            // The plate rests half its width plus a 0.5 margin inside the screen edge.
            desinationX = Native2dScreenUtil.GetScreenBottomLeft().x + plateWidth / 2 + 0.5f;
            // At the hide position the plate's centre is half its width outside the edge, so its
            // inner edge just touches the screen border.
            hideX = Native2dScreenUtil.GetScreenBottomLeft().x - plateWidth / 2;

        }
        else
        {
            desinationX = Native2dScreenUtil.GetScreenBottomRight().x - plateWidth / 2 - 0.5f;
            hideX = Native2dScreenUtil.GetScreenBottomRight().x + plateWidth / 2;
        }
    }

    private bool m_startRotate = false;
    private Transform m_currentSprite;
    public void showPlate()
    {
        if (m_isShowing) return;
        m_isShowing = true;
        m_isShowEnd = false;
        removePlateContents();

        // Kills any tween still running on the plate, such as an unfinished hide slide, so it
        // cannot keep pulling the plate away during the show.
        transform.DOKill();

        float randomInterval = 0.4f;
        Sequence s = DOTween.Sequence();
        // The slide takes 0.5s, overshoots by 0.4 units in 0.2s, then settles back in 0.1s, 0.8s
        // in all. Only after that are OnShowEnd raised and isShowEnd set.
        s.Append(transform.DOMoveX(desinationX, 0.5f).SetEase(Ease.InSine));
        s.Append(transform.DOMoveX(desinationX + randomInterval, 0.2f));
        s.Append(transform.DOMoveX(desinationX, 0.1f));

        s.Play().OnComplete(() =>
        {
            if (OnShowEnd != null)
            {
                OnShowEnd();
            }
            m_isShowEnd = true;
        });

        m_OnShow.Invoke();

    }

    public void hidePlate()
    {
        if (!m_isShowing) return;
        m_isShowing = false;

        // Contents are removed only once the 1s slide-out ends, so sprites leave with the plate
        // instead of vanishing on screen.
        transform.DOMoveX(hideX, 1.0f).OnComplete(() => { removePlateContents(); });
        m_OnHide.Invoke();
    }

    void removePlateContents()
    {
        while (spritesLayer.childCount > 0)
        {
            // DestroyImmediate lowers childCount at once, which this loop needs in order to end. A
            // deferred destroy would leave the count unchanged.
            DestroyImmediate(spritesLayer.GetChild(0).gameObject);
        }
        placeIndex = 1;

    }

    public void setSpriteInPlate(Sprite placeSprite, Action setEnd)
    {
        if (placeIndex <= m_capacy)
        {
            OnSetSpriteEnd = setEnd;

            // Slots split the width into capacity+1 gaps. For example, with width 3 and capacity
            // 2, gaps are 1, and slots sit 0.5 left and 0.5 right of the rest centre.
            float spaceW = plateWidth / (m_capacy + 1);

            // Slots are measured from the plate's rest position, not its current one, so sprites
            // placed mid-slide still land where the plate will stop.
            float spriteDesX = desinationX - plateWidth / 2 + spaceW * placeIndex;

            Vector3 originalPos = new Vector3(spriteDesX, emptySprite.position.y, emptySprite.position.z);

            GameObject spObj = Instantiate(emptySprite.gameObject, originalPos, emptySprite.rotation);

            SpriteRenderer spriteRender = spObj.GetComponent<SpriteRenderer>();
            if (spriteRender == null) return;
            spriteRender.sprite = placeSprite;
            spObj.transform.SetParent(spritesLayer);

            if (m_showSetSpriteEffect)
            {

                m_currentSprite = spObj.transform;
                m_startRotate = true;
                // The sprite starts 1.5 units above its slot and drops in over 0.5s while Update
                // spins it. On arrival its rotation is zeroed and the callback runs.
                spObj.transform.position = new Vector3(originalPos.x, originalPos.y+1.5f, originalPos.z);
                spObj.transform.DOMove(originalPos, 0.5f).OnComplete(() =>
                {
                    m_startRotate = false;

                    spObj.transform.localEulerAngles = Vector3.zero;
                    m_currentSprite = null;

                    if (setEnd != null) setEnd();

                });
            
            }
            else
            {
                if (OnSetSpriteEnd != null) OnSetSpriteEnd();
            }
            placeIndex++;
        }
        else
        {
            Debug.Log("more than plate capacy--->");
        }
    }

    void Update()
    {
        if (m_startRotate)
        {
            roatateAlways();
        }
    }

    private float m_rotateZ = 30f;

    void roatateAlways()
    {
        if (m_currentSprite == null)
        {
            return;
        }

        // Adds 30 degrees around z every frame, so the spin speed follows the frame rate.
        m_currentSprite.Rotate(new Vector3(0, 0, m_rotateZ));
    }



}
