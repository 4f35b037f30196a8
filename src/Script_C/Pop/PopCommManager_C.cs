/*
 * Shows one shared popup at a time, picking its picture by a numeric type and running optional
 * callbacks on confirm or close. Static fields carry the type and callbacks from Show to the
 * instance's Awake and button overrides.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using System;


public class PopCommManager_C : PopUpUIManager {
    //=========================
    private Transform _background;
    /// <summary>
    /// Blocks further Show calls until Confrim, Close or OnDisable clears it.
    /// </summary>
    static bool _isShowing = false;
    private static int s_showType;
    private static System.Action _callBack;
    private static System.Action _callBackClose;


    public static void  Show(int type){
        if (!_isShowing) {
            _isShowing = true;
            s_showType = type;
            _callBack = _callBackClose = null;
            PopCommManager_C.Show("PopupComm_C",null);
        }
    }

    public static void Show(int type,System.Action cb,System.Action cbc){
        if (!_isShowing) {
            _isShowing = true;
            s_showType = type;
            PopCommManager_C.Show("PopupComm_C",null);
            _callBack = cb;
            _callBackClose = cbc;
        }
    }

    protected override  void Awake (){
        base.Awake ();
        _background=_transform.Find("PopUp/Text");
        // Type 3, for example, gives the key "Popup/text3"; the loaded sprite is set on the Image
        // inside the callback.
        string key=string.Format("Popup/text{0}",s_showType);
        //加载图片
        ResourcesLoader.Instance.loadStreamingAssets<Sprite>(key,(obj)=>{
            Sprite sp=obj as Sprite;
            _background.GetComponent<Image>().sprite=sp;

        });
    }
    protected override void Confrim(){
        // Cleared first so that a later Close does not also run the close callback.
        _callBackClose = null;
        base.Confrim ();
        _isShowing = false;
        if (_callBack!=null) {
            _callBack();
        }
    }
    protected override void Close(){
        _isShowing = false;
        base.Close ();
        if (_callBackClose!=null) {
            _callBackClose();
        }
    }
    protected override void OnDisable(){
        base.OnDisable ();
        _isShowing = false;
    }
}
