/*
 * Controls the launch screen. Start loads saved game and unlock data, sets the listener volume,
 * flags ads as removed when the full or ads unlock is owned, and initializes data on the first
 * run. It then plays music, animates the studio logo and registers a network-check callback that
 * moves to Home. A coroutine sends a screen event 1.5 s later.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Core;


public class LanchPageViewController : MonoBehaviour
{
    public AudioClip bgMusic;

    public Image _studioLogo = null;

    void Awake ()
    {
    }

    void Start()
    {

        // Both loads must run before the audio and unlock flags below are read.
        GameData.Instance.loadDatas();
        UnlockManager.instance.loadData();
        AudioListener.volume = GameData.Instance.AudioOn?1:0;
        if (UnlockManager.instance.isFullUnlocked || UnlockManager.instance.isAdsUnlocked)
        {
            PluginManager.Instance.IsAdRemovedByIAP = true;

        }
        if (GameData.Instance. isFirstRun())
        {
            GameData.Instance.initGameData();
        }
        AudioManager.Instance.PlayBgMusic(bgMusic,true);

        // Fades the logo to full alpha over 0.8 s, then pulses it between 1x and 1.2x scale
        // forever, using -1 loops with Yoyo.
        _studioLogo.DOFade(1f,0.8f).OnComplete (delegate {
            _studioLogo.transform.DOScale(Vector3.one * 1.2f, 1f).SetLoops(-1, LoopType.Yoyo);
        });

        PluginManager.Instance.AddNetworkCheckCallBack((string msg) => {
            MySceneManager.Instance.replaceSceneNoAds ("Home", false, 4);
        });
        StartCoroutine(sendscreen());
    }

    IEnumerator sendscreen()
    {
        yield return new WaitForSeconds(1.5f);
        EventHelper.sendScreenEvent("salon2.0_studio");
    }
}
