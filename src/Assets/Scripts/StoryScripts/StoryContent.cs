/*
 * Plays an opening story built from two dialog configs. Start moves the Gigi model 10 units to the
 * right, and 0.4 s later the first dialog opens; its play and stop callbacks animate Atina, the
 * scene root and the bang sprite. When the first dialog finishes, the code branches on whether
 * _jumpbbtn was touched. Both branches cross-fade the standing Atina into the sitting one and open
 * the second dialog 2 s later. That dialog's steps drive Gigi's Spine animations and the sitting
 * Atina's states, and its finish loads the Map scene after 0.5 s.
 */
using UnityEngine;
using System.Collections;
using Bones2D;
using DG.Tweening;
using UnityEngine.UI;
using Spine.Unity;

public class StoryContent : MonoBehaviour
{

    public Animator _modelAtina;
    public Animator _modelAtinaSit;
    public SkeletonAnimation _modelGigi;
    /// <summary>
    /// Gigi's original local position, saved before prehide moves Gigi, so that the second dialog's
    /// step-1 stop callback can slide Gigi back.
    /// </summary>
    Vector3 _gigipos;
    public UIButtonDown _jumpbbtn;
    public ParticleSystem _breakStar;
    public SpriteRenderer _bangSpr;


    /// <summary>
    /// Set only when _jumpbbtn is touched while the first dialog exists; it chooses the branch in
    /// dialogFinish.
    /// </summary>
    bool _istouchNext = false;

    /// <summary>
    /// Holds only the first dialog; the instance for the second dialog is not kept.
    /// </summary>
    DialogPopManager _dialogPop;

    private bool m_changeScene;

    // Use this for initialization
    void Start()
    {
        prehide();
        StartCoroutine(beganShow());
        _jumpbbtn.AddListener(btnTouchListener);
        GameData.Instance.ShowAdsInMH = false;
    }

    /// <summary>
    /// Runs the dialog's stop-and-destroy coroutine, records the touch and hides the button.
    /// Touches before the first dialog exists only play the sound.
    /// </summary>
    void btnTouchListener(GameObject obj)
    {
        AudioManager.Instance.PlaySoundEffect("Tools/button36");
        if (_dialogPop != null)
        {
            StartCoroutine(_dialogPop.stopDialogDestory());
            _istouchNext = true;
            obj.SetActive(false);
        }
    }

    void prehide()
    {
        _gigipos = _modelGigi.transform.localPosition;
        _modelGigi.transform.localPosition += new Vector3(10f, 0f, 0f);
    }

    IEnumerator beganShow()
    {
        yield return new WaitForSeconds(0.4f);

        dialogDressModel();
    }

    void dialogDressModel()
    {

        _dialogPop = DialogPopManager.Show("DialogConfigLevel_story1", dialogFinish, dialogPlayCallB, dialogStopCallB);
        _dialogPop.setNextBtnEnable(false);
    }

    /// <summary>
    /// Step 2 starts a 4 s slide of the whole scene to x -1.8 and then shrinks the bang sprite to
    /// 0.1. Step 3 hides _jumpbbtn.
    /// </summary>
    void dialogPlayCallB(int step)
    {
        switch (step)
        {
            case 1:
                _modelAtina.Play("animation_2");
                break;
            case 2:
                _modelAtina.Play("animation");
                transform.DOLocalMoveX(-1.8f, 4f).OnComplete(delegate
                {
                    _bangSpr.transform.DOScale(new Vector3(0.1f, 0.1f, 0.1f), 0.2f);
                });
                break;
            case 3:
                _jumpbbtn.gameObject.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Stopping step 3 grows the bang sprite to 20x over 2.5 s. dialogFinish kills this tween when
    /// the touched branch runs.
    /// </summary>
    void dialogStopCallB(int step)
    {
        switch (step)
        {
            case 3:
                _bangSpr.transform.DOScale(new Vector3(20, 20, 20), 2.5f);
                break;
        }
    }

    /// <summary>
    /// Touched branch: kills the running tweens on the bang sprite, the scene and Atina. It grows
    /// the bang to 25x, fades it to 0.1 alpha from 1.5 s and then hides it, returns the scene to x
    /// 0, and moves Atina down and left before a 1 s cross-fade. The untouched branch does the
    /// cross-fade over 0.5 s without moving Atina.
    /// </summary>
    void dialogFinish()
    {
        if (_istouchNext)
        {//跳到第一个可爱情境
            _bangSpr.transform.DOKill();
            _bangSpr.transform.DOScale(new Vector3(25, 25, 25), 1.5f);
            _bangSpr.DOFade(0.1f, 0.5f).SetDelay(1.5f).OnComplete(delegate
            {
                _bangSpr.gameObject.SetActive(false);
            });

            transform.DOKill();
            transform.DOLocalMoveX(0f, 0.4f);
            _modelAtina.DOKill();
            _modelAtina.transform.DOLocalMove(_modelAtina.transform.localPosition - new Vector3(0.3f, 0.5f, 0), 0.3f).OnComplete(delegate	
            {
                _modelAtina.GetComponent<FadeArmture>().doFadeHide(1f); _modelAtinaSit.GetComponent<FadeArmture>().doFadeShow(1f);
            });

            StartCoroutine(startDialog2(2f));
        }
        else
        {//继续游戏
            _modelAtina.GetComponent<FadeArmture>().doFadeHide(0.5f); _modelAtinaSit.GetComponent<FadeArmture>().doFadeShow(0.5f);
            transform.DOLocalMoveX(0f, 0.1f);
            _bangSpr.DOFade(0.1f, 0.5f).SetDelay(0.5f).OnComplete(delegate
            {
                _bangSpr.gameObject.SetActive(false);
            });
            StartCoroutine(startDialog2(2f));
        }

        // Hidden in both branches before the second dialog begins.
        _jumpbbtn.gameObject.SetActive(false);
    }

    IEnumerator startDialog2(float time)
    {
        yield return new WaitForSeconds(time);
        DialogPopManager.Show("DialogConfigLevel_story2", dialogFinish2, dialogPlayCallB2, dialogStopCallB2);
    }

    /// <summary>
    /// In the steps, Gigi either plays a one-shot "op" animation after ClearTracks or returns to
    /// the looping "daiji" while the sitting Atina plays her next state. Step 2 also scales the
    /// scene to 1.6 over 0.7 s.
    /// </summary>
    void dialogPlayCallB2(int step)
    {
        switch (step)
        {
            case 1:
                break;
            case 2:
                transform.DOScale(new Vector3(1.6f, 1.6f, 1.6f), 0.7f);
                _modelGigi.state.ClearTracks();
                _modelGigi.state.SetAnimation(0, "op1", false);
                _modelAtinaSit.Play("daiji");
                break;
            case 3:
                _modelGigi.state.SetAnimation(0, "daiji", true);
                _modelAtinaSit.Play("op1");
                break;
            case 4://当我心情不好
                _modelGigi.state.ClearTracks();
                _modelGigi.state.SetAnimation(0, "op2", false);
                break;
            case 5:
                _modelGigi.state.ClearTracks();
                _modelGigi.state.SetAnimation(0, "op3", false);
                break;
            case 6:
                _modelGigi.state.SetAnimation(0, "daiji", true);
                _modelAtinaSit.Play("op2");
                break;
            case 7:
                _modelGigi.state.ClearTracks();
                _modelGigi.state.SetAnimation(0, "op4", false);
                break;
            case 8:
                _modelGigi.state.ClearTracks();
                _modelGigi.state.SetAnimation(0, "op5", false);
                break;
            case 9:
                _modelGigi.state.SetAnimation(0, "daiji", true);
                _modelAtinaSit.Play("op3");
                break;
            case 10:
                _modelGigi.state.ClearTracks();
                _modelGigi.state.SetAnimation(0, "op6", false);
                break;
            case 11:
                _modelGigi.state.ClearTracks();
                _modelGigi.state.SetAnimation(0, "op7", false);
                break;
        }
    }

    /// <summary>
    /// Stopping step 1 slides Gigi back to the saved position over 1 s after a 0.3 s delay, undoing
    /// prehide.
    /// </summary>
    void dialogStopCallB2(int step)
    {
        switch (step)
        {
            case 1:
                _modelGigi.transform.DOLocalMove(_gigipos, 1f).SetDelay(0.3f);
                break;
        }
    }

    void dialogFinish2()
    {
        StartCoroutine( gotoMap());
    }

    /// <summary>
    /// Waits 0.5 s after the second dialog ends, then replaces the scene with Map.
    /// </summary>
    IEnumerator gotoMap()
    {
        yield return new WaitForSeconds(0.5f);
        if (m_changeScene)
        {
            
        }
        m_changeScene = true;
        MySceneManager.Instance.replaceSceneNoAds("Map", true, 1f);
    }
}
