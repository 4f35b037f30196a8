/*
 * Pops UI buttons in or out together via Messenger broadcasts. The static methods dispatch the
 * events. Each enabled instance listens between OnEnable and OnDisable. Start records the designed
 * scale and collapses the button to zero until a show event arrives.
 */
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Ui按钮显示.hide then show
/// </summary>
public class UIButtonShow : MonoBehaviour {

    public const string EVENT_UI_BUTTON_SHOW = "event_ui_button_show";
    public const string EVENT_UI_BUTTON_HIDE = "event_ui_button_hide";

    public float toScale1 = 1.2f;

    public float delay = 0f;

    /// <summary>
    /// m_localScale is set only in Start, so a show event handled before Start scales toward a zero
    /// vector.
    /// </summary>
    private Vector3 m_localScale;

    public static void ShowUIButton()
    {
        Messenger.DispatchEvent(EVENT_UI_BUTTON_SHOW);
    }

    public static void HideUIButton()
    {
        Messenger.DispatchEvent(EVENT_UI_BUTTON_HIDE);
    }

    void OnEnable()
    {
        Messenger.AddListener(EVENT_UI_BUTTON_SHOW,OnButotnShow);
        Messenger.AddListener(EVENT_UI_BUTTON_HIDE,OnButtonHide);
    }

    void OnDisable()
    {
        Messenger.RemoveListener(EVENT_UI_BUTTON_SHOW, OnButotnShow);
        Messenger.RemoveListener(EVENT_UI_BUTTON_HIDE, OnButtonHide);
    }

    void OnButotnShow()
    {
        // Killing running tweens first stops a pending hide from fighting this show.
        gameObject.transform.DOKill();
        var myseq = DOTween.Sequence();
        // The button overshoots and then settles. For example, with a scale of 1 and toScale1 of
        // 1.2, it grows to 1.2 over 0.5 s and returns to 1 over 0.2 s, after the delay.
        myseq.Append(gameObject.transform.DOScale(m_localScale*toScale1, 0.5f));
        myseq.Append(gameObject.transform.DOScale(m_localScale, 0.2f));
        myseq.SetDelay(delay).Play().OnComplete(() => {

        });
    }

    void OnButtonHide()
    {
        gameObject.transform.DOKill();
        var myseq = DOTween.Sequence();
        // Shrinks the button to zero over 0.4 s, with a slight pull back first from the InBack
        // ease.
        myseq.Append(gameObject.transform.DOScale(0, 0.4f).SetEase(Ease.InBack));
        myseq.SetDelay(delay).Play().OnComplete(() => {
        });
    }

    void Start()
    {
        m_localScale=gameObject.transform.localScale;
        transform.localScale=Vector3.zero;
    }
}
