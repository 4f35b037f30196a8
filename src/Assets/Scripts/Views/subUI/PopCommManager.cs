/*
 * A common pop-up whose text image is chosen by a numeric type, with a static flag allowing only
 * one at a time. Show records the type and an optional confirm callback in static fields. Awake
 * loads the sprite Popup/text<type> from streaming assets asynchronously. Close and OnDisable both
 * clear the flag so the next Show can open.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class PopCommManager : PopUpUIManager {

	private Transform _background;
    private static int s_showType;
    private static Action _callBack;
    private static bool _isShowing = false; 
    public static void Show(int type)
    {
        // Calls made while one is showing are ignored, along with their type and callback.
        if (!_isShowing)
        {
            _isShowing = true;
            // The type is stored before Show because Awake reads it.
            s_showType = type;
            PopUpUIManager.Show("PopupComm", null);
            // The one-argument form clears any callback left over from an earlier pop-up.
            _callBack = null;
        }
    }

    public static void Show(int type, Action cb)
    {
        if (!_isShowing)
        {
            _isShowing = true;
            s_showType = type;
            PopUpUIManager.Show("PopupComm", null);
            _callBack = cb;
        }
    }
    protected override void Awake()
    {
        base.Awake();
        _background = _transform.Find("PopUp/Text");
        string key = string.Format("Popup/text{0}", s_showType);
        ResourcesLoader.Instance.loadStreamingAssets<Sprite>(key, (obj) => {
            _background.GetComponent<Image>().sprite = obj as Sprite;
        }); 
    }

    protected override void Confrim()
    {
        // The callback runs after the base confirm handling.
        base.Confrim();
        if (_callBack != null)
        {
            _callBack();
        }
    }
    protected override void Close()
    {
        _isShowing = false;
        base.Close();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        _isShowing = false;
    }
}
