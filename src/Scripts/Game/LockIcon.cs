/*
 * Puts a lock over a UI item and unlocks it by a rewarded ad or a global unlock message. Setting
 * isLocked before Start makes Start create a lock image as a child. A tap while locked shows an
 * interstitial reward ad. Success calls SetUnlocked, and failure shows a connection alert. While
 * the component is enabled, it also listens for unlock broadcasts and reacts to those that match
 * shopType. SetUnlocked saves the unlock through UnlockManager, removes the lock image, clears the
 * flag and raises UnlockedAction.
 */
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LockIcon : MonoBehaviour, IPointerClickHandler
{
    [Header("Unlock Settting")]
    public string id;
    public Sprite lockSprite;
    public UnlockManager.UnLockTime unlockTime;
    public Vector2 lockImgPos;
    public float lockImgScale = 1f;
    public int unlockCoins = 200;

    protected Image m_lockImg;
    public Image lockImg
    {
        set
        {
            m_lockImg = value;
        }
        get
        {
            return m_lockImg;
        }
    }

    /// <summary>
    /// Start only reads this once. Setting isLocked to true later does not create the lock image
    /// unless SetLocked is called.
    /// </summary>
    private bool m_isLocked;
    public string clothImagePath = string.Empty;
    public event Action<LockIcon> UnlockedAction;
    public bool isLocked
    {
        get
        {
            return m_isLocked;
        }
        set
        {
            m_isLocked = value;
        }
    }
    /// <summary>
    /// Defaults to DECORATION, so an icon whose type is never changed is unlocked by the decoration
    /// broadcast and by the full-unlock broadcast.
    /// </summary>
    protected StoreManager.MiniStoreType m_shopType = StoreManager.MiniStoreType.DECORATION;
    public StoreManager.MiniStoreType shopType
    {
        set
        {
            m_shopType = value;
        }
        get
        {
            return m_shopType;
        }
    }

    /// <summary>
    /// Listeners are added on enable and removed on disable, so an inactive icon does not react to
    /// unlock broadcasts.
    /// </summary>
    private void OnEnable()
    {
        Messenger.AddListener("event_unlock_levels", UnLockLevels);
        Messenger.AddListener("event_unlock_decoration", UnLockTools);
        Messenger.AddListener("event_unlock_full", UnLockFull);
    }

    private void OnDisable()
    {
        Messenger.RemoveListener("event_unlock_levels", UnLockLevels);
        Messenger.RemoveListener("event_unlock_decoration", UnLockTools);
        Messenger.RemoveListener("event_unlock_full", UnLockFull);

        removeInterstitialListen();
    }

    private void Start()
    {
        if (m_isLocked)
        {
            SetLocked();
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (m_isLocked)
        {
            // Counts a tap if no drag happened, or if the drag barely moved: the last delta is
            // under 1.1 and the total move is under 12. For example, a press at (100,100) and a
            // release at (108,105) move about 9.4, so the tap still unlocks as long as the delta
            // is small.
            if (!eventData.dragging || (eventData.delta.magnitude < 1.1f && Vector2.Distance(eventData.pressPosition, eventData.position) < 12))
            {
                var go = GameObject.Find("/TopCanvas");
                if (go == null)
                {
                    go = GameObject.Find("/Canvas");
                }
                Debug.Log("unlock show====="+id);
                PluginManager.Instance.ShowInterstitialRewardAd((bool flag) =>
                {
                    // A true result unlocks the item. Any other result goes through the failure
                    // handler with AD_UNLOCK, so the connection alert is shown.
                    if (flag)
                    {
                        SetUnlocked();
                    }
                    else
                    {
                        OnAdsFailedHandler(AdType.AD_UNLOCK);
                    }
                });
            }
        }
    }

    void OnAdsShowHandler(AdType adType)
    {
        PluginManager.Instance.OnAdsFailedHandler -= OnAdsFailedHandler;
    }

    void OnAdsFailedHandler(AdType adType)
    {
        // Only the unlock ad type shows the alert. Other ad types are ignored.
        if (AdType.AD_UNLOCK == adType)
        {
            PluginManager.Instance.internalSDk.popAlertDialog("Unlocking requires an internet connection yet it seems like you are not connected to the internet. Please check your settings or try again later.");
            removeInterstitialListen();
        }
    }

    void OnAdsRemovedHandler(AdType adType)
    {
        if (AdType.AD_UNLOCK == adType)
        {
            SetUnlocked();
            removeInterstitialListen();
        }
    }

    void removeInterstitialListen()
    {
    }

    void UnLockLevels()
    {
        // Both level shop types react to the level broadcast, but decoration items do not.
        if (m_shopType == StoreManager.MiniStoreType.LEVEL_SCENE || m_shopType == StoreManager.MiniStoreType.LEVEL_TOOL)
        {
            SetUnlocked();
        }
    }

    void UnLockTools()
    {
        if (m_shopType == StoreManager.MiniStoreType.DECORATION)
        {
            SetUnlocked();
        }
    }

    /// <summary>
    /// The full-unlock broadcast ignores shopType and unlocks every icon that is listening.
    /// </summary>
    void UnLockFull()
    {
        SetUnlocked();
    }

    void OnAdsRewardHandler(string itemName, int amount, bool isSkipped)
    {
        // A skipped reward leaves the item locked.
        if (!isSkipped)
        {
            SetUnlocked();
        }
    }
    public void SetUnlocked()
    {
        // The unlock is saved before the visual change. Calling this again saves again and raises
        // UnlockedAction again.
        UnlockManager.instance.SaveUnlock(unlockTime, id);
        if (m_lockImg)
        {
            Destroy(m_lockImg.gameObject);
            m_lockImg = null;
        }
        m_isLocked = false;

        // Raised last, so handlers already see isLocked false and no lock image.
        if (UnlockedAction != null)
        {
            UnlockedAction(this);
        }
    }
    public void SetLocked()
    {
        // Does nothing if a lock image already exists, so repeat calls make no duplicates. It also
        // does nothing without a sprite, which leaves the item locked with no visible lock.
        if (m_lockImg == null && lockSprite != null)
        {
            GameObject go = new GameObject("lockImg");
            m_lockImg = go.AddComponent<Image>();
            // Lets taps pass through the lock image to this component's click handler.
            m_lockImg.raycastTarget = false;
            m_lockImg.sprite = lockSprite;
            m_lockImg.rectTransform.SetParent(this.transform);
            m_lockImg.transform.localPosition = lockImgPos;
            m_lockImg.transform.localScale = Vector3.one * lockImgScale;
            m_lockImg.SetNativeSize();
        }
    }

}
