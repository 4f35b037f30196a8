/*
 * Shared home, store and music buttons: home opens a PopCommManager popup whose callback loads the
 * Home scene, store opens the full store, and music toggles audio.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Qarth;


public class PublicUIButtonManager:MonoBehaviour {
    
    public Transform _BtnHome;
    public Transform _BtnStore;
    public Transform _BtnMusic;
    public Transform _musicOnImg;
    public Transform _musicOffImg;
    public bool _isMusicOn=true;

    void Awake(){
        _musicOnImg=_BtnMusic.Find("music_on");
        _musicOffImg=_BtnMusic.Find("music_off");
    }

    void Start () {
        // Shows the icon matching the saved audio setting; only that one is activated here.
        if(GameData.Instance.AudioOn){
            _musicOnImg.gameObject.SetActive(true);
            _isMusicOn=true;
        }else{
            _musicOffImg.gameObject.SetActive(true);
            _isMusicOn=false;
        }
    }

    /// <summary>
    /// Listeners are added on enable and removed on disable, so a disabled panel does not react to
    /// presses.
    /// </summary>
    void OnEnable () {
        _BtnHome.GetComponent<UIButtonDown>().AddListener(homeUITouch);
        _BtnStore.GetComponent<UIButtonDown>().AddListener(storeUITouch);
        _BtnMusic.GetComponent<UIButtonDown>().AddListener(musicUITouch);
    }

    void OnDisable () {
        _BtnHome.GetComponent<UIButtonDown>().RemoveListener(homeUITouch);
        _BtnStore.GetComponent<UIButtonDown>().RemoveListener(storeUITouch);
        _BtnMusic.GetComponent<UIButtonDown>().RemoveListener(musicUITouch);
    }

    /// <summary>
    /// home
    /// </summary>
    void homeUITouch(){
        PopCommManager.Show(2,()=>{
            MySceneManager.Instance.replaceSceneNoAds("Home", true, 0.3f);
        });
    }



    /// <summary>
    /// store
    /// </summary>
    void storeUITouch(){
        StoreManager.ShowStore(null);
    }

    /// <summary>
    /// music
    /// </summary>
    void musicUITouch(){
        // Flips the flag, saves it in GameData, mutes or restores the volume, then shows only the
        // matching icon.
        if(_isMusicOn==true){
            _isMusicOn=false;
            GameData.Instance.setAudioOn(_isMusicOn);
            AudioManager.Instance.volume=0f;
        }else{
            _isMusicOn=true;
            GameData.Instance.setAudioOn(_isMusicOn);
            AudioManager.Instance.volume=1f;
        }
        _musicOnImg.gameObject.SetActive(_isMusicOn);
        _musicOffImg.gameObject.SetActive(!_isMusicOn);
    }

}
