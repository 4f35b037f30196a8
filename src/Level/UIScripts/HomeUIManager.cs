/*
 * Runs the home screen: on start it hides the play button, starts the home music and title voice,
 * and after 2.5 seconds grows the play button and initialises dress data. Every button press goes
 * through one listener that picks an action from the pressed GameObject's name. Two flags debounce
 * the play button and the title voice.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class HomeUIManager : UIManager
{
    public Transform _BtnRateUs;
    public Transform _BtnStore;
    public Transform _BtnPolicy;
    public Transform _btnPlay;
    public Transform _btnTitle;

    public Animator _playAnim;

    public Image _imageMask;

    /// <summary>
    /// Set on the first play press and never cleared here, so every later press is ignored while
    /// the scene change runs.
    /// </summary>
    bool _isPlayin;

    /// <summary>
    /// Stays true for 3.5 seconds after a title tap, until resetLogoVoPlay clears it, so repeated
    /// taps in that window replay nothing.
    /// </summary>
    bool _isPlayingLogoVo;

    protected override void Start()
    {
        // Starts at zero scale so the button stays invisible until showPlayBtn tweens it to full
        // size.
        _btnPlay.localScale = Vector3.zero;

        StartCoroutine(showPlayBtn());

        AudioManager.Instance.PlayBgMusic("BGM/home_map", true);

        AudioManager.Instance.PlaySoundEffect("home/title", 1f, 1.5f);

        GameData.Instance.ShowAdsInMH = false;
    }

    IEnumerator showPlayBtn()
    {
        yield return new WaitForSeconds(2.5f);

        // OutBack overshoots slightly past scale 1 before settling, over 0.5 seconds.
        _btnPlay.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);

        DressData.Instance.initData(true);
    }

    protected override void addListener()
    {
        _BtnRateUs.GetComponent<UIButtonDown>().AddListener(btnTouchListener);
        _BtnStore.GetComponent<UIButtonDown>().AddListener(btnTouchListener);
        _BtnPolicy.GetComponent<UIButtonDown>().AddListener(btnTouchListener);
        _btnPlay.GetComponent<UIButtonDown>().AddListener(btnTouchListener);
        _btnTitle.GetComponent<UIButtonDown>().AddListener(btnTouchListener);
    }

    protected override void removeListener()
    {

    }

    /// <summary>
    /// Each button's GameObject name must match one of these strings exactly; an unmatched name
    /// does nothing.
    /// </summary>
    void btnTouchListener(GameObject obj)
    {
        string name = obj.name;
        if (name == "btn_RateUs")
        {
            RateUsManager.Show();
        }
        else if (name == "btn_store")
        {
            StoreManager.ShowStore(null);
        }
        else if (name == "btn_policy")
        {
            Application.OpenURL("https://www.studio-site.example/privacy/");
        }
        else if (name == "btn_play")
        {
            if (!_isPlayin)
            {
                // The flag is set before the effects and scene call, so the block runs once per
                // screen.
                _isPlayin = true;

                _imageMask.gameObject.SetActive(true);
                // Needs a Particle2DUGUI on the play button or one of its children.
                obj.GetComponentInChildren<Particle2DUGUI>().Play();
                MySceneManager.Instance.replaceSceneNoAds("StoryPage", true, 2.3f);
                AudioManager.Instance.PlaySoundEffect("UI/playButton");
            }
        }
        else if (name == "btn_title")
        {
            logoTouchListener();
        }
    }

    void logoTouchListener()
    {
        if (!_isPlayingLogoVo)
        {
            _isPlayingLogoVo = true;
            AudioManager.Instance.PlaySoundEffect("home/title");
            StartCoroutine(resetLogoVoPlay());
        }
    }

    IEnumerator resetLogoVoPlay()
    {
        yield return new WaitForSeconds(3.5f);
        _isPlayingLogoVo = false;
    }

    void Update()
    {
        // Each Escape press shows popup 3; the callback passed to it quits the game.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            PopCommManager.Show(3, () =>
            {
                PluginManager.Instance.QuitGame();
            });
        }
    }
}
