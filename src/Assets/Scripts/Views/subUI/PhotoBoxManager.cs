/*
 * Captures the whole screen as a photo, shows it in a pop-up, and lets the user save it to the
 * device album. Show can store before and after callbacks in static fields. Start runs
 * TakingPhoto, which changes the main camera's culling mask, gives the pre-capture callback a
 * rendered frame, reads the screen into a texture, and writes it to disk as JPEG. It then restores
 * the camera and flashes the pop-up in. The download button requests permission through
 * PluginManager and, if it is granted, hands the bytes to its share plugin; save events show
 * alerts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;
using System.IO;

public class PhotoBoxManager : PopUpUIManager
{
    private Transform _background;
    private static Action _callBack;
    private Transform _btnDownload;
    private RawImage _photo;
    private byte[] _photoBytes;
    private string _photoPath;
	private Rect _rect;
	private static Action _preCallBack;
	private static Action _afterCallBack;

	public static void Show(Action cb1 , Action cb2)
	{
		// Each callback runs once and is then cleared by TakingPhoto: the first just before the
		// screen is read, the second after the photo is placed and scaled.
		_preCallBack = cb1;
		_afterCallBack = cb2;
		Show ();
	}

    public static void Show()
    {
        PopUpUIManager.Show("photoBox", null);
    }

    public static void Show(Action cb)
    {
        PopUpUIManager.Show("photoBox", cb);
    }

    protected override void Awake()
    {
        // Sets the shared fields here without calling base.Awake. The pop-up starts at scale 0 and
        // the mask fully transparent until ShowUI.
        _gameObject = gameObject;
        _transform = transform;
        _btnDownload = _transform.Find("PopUp/Download");
        CloseBtn = _transform.Find("PopUp/Close");
        _photo = _transform.GetComponentInChildren<RawImage>();
        Mask = _transform.Find("Mask").GetComponent<Image>();
        PopUp = _transform.Find("PopUp");
        if (PopUp)
        {
            PopUp.localScale = Vector3.zero;
        }
        Color col = Mask.color;
        col.a = 0;
        Mask.color = col;
    }

    protected override void addListener()
    {
        base.addListener();
        onButtonClick(_btnDownload, download);
		// These subscriptions are undone in removeListener, so PluginManager stops calling this
		// pop-up once its listeners are removed.
		PluginManager.Instance.OnImageSaveFailed += OnImageSaveFailed;
		PluginManager.Instance.OnImageSaveSuccessed += OnImageSaveSuccessed;
    }

    protected override void removeListener()
    {
        base.removeListener();
        removeButtonClick(_btnDownload, download);
		PluginManager.Instance.OnImageSaveFailed -= OnImageSaveFailed;
		PluginManager.Instance.OnImageSaveSuccessed -= OnImageSaveSuccessed;
    }


    private void download()
    {
        Save();
    }

    void OnDestroy()
    {
        // The Texture2D created in TakingPhoto is not freed by garbage collection, so it is
        // destroyed with the pop-up.
        Destroy(_photo.texture);
    }

    protected override void Start()
    {
        StartCoroutine(TakingPhoto());
    }

	private void setHideCamera(bool hide_)
	{
		Camera camera = GameObject.Find("/Main Camera").GetComponent<Camera>();
		if(hide_)
		{
			// -1 draws every layer; -33 has every bit set except bit 5, so layer 5 is left out
			// during the capture.
			camera.cullingMask = -33;
		}
		else
		{
			camera.cullingMask = -1;
		}
	}

    private IEnumerator TakingPhoto()
    {
		AudioManager.Instance.PlaySoundEffect ("UI/button_camera");
		GameObject go = GameObject.FindGameObjectWithTag("UI");
		List<int> defaultHide = new List<int> ();
		int count = 0;
		for(int i = 0 ; i < count ; i++)
		{
			Transform trans = go.transform.GetChild (i);
			if (trans.gameObject.activeSelf) 
			{
				trans.gameObject.SetActive (false);
			}
			else
			{
				defaultHide.Add (i);
			}
		}
			
		setHideCamera (true);
		// The end-of-frame wait lets the culling change take effect in a rendered frame.
		yield return new WaitForEndOfFrame ();

		if (_preCallBack != null) {
			_preCallBack ();
			_preCallBack = null;
		}
		// A second wait lets the pre-capture callback's changes appear in the frame being read.
		yield return new WaitForEndOfFrame ();

        
		_rect = new Rect(0, 0, Screen.width, Screen.height);
		Texture2D tex = new Texture2D((int)_rect.width, (int)_rect.height, TextureFormat.RGB24, false);
		// ReadPixels copies from the current render target, which holds the finished frame at this
		// point.
		tex.ReadPixels(_rect, 0, 0, false);
		tex.Apply();
		_photo.texture = tex;

		// JPEG at quality 90. These bytes are both written by SaveToLocal and later passed to the
		// album save.
		_photoBytes = tex.EncodeToJPG(90);
        _photoPath = SaveToLocal();
		for(int i = 0 ; i < count ; i++)
		{
			Transform trans = go.transform.GetChild (i);
			if (!defaultHide.Contains(i)) 
			{
				trans.gameObject.SetActive (true);
			}
		}
		setHideCamera (false);
		ShowUI();

		yield return new WaitForEndOfFrame ();
		_photo.SetNativeSize ();
		// The scale is the larger of 430/width and 636/height, so the photo covers at least
		// 430×636. For a 1920×1080 screen, 430/1920 ≈ 0.224 gives a height of only 242, which is
		// under 636, so 636/1080 ≈ 0.589 is used.
		float scaleX = 430 / _rect.width;
		if (_rect.height * scaleX < 636) {
			float temScale = 636 / _rect.height;
			_photo.transform.localScale = new Vector3 (temScale, temScale, temScale);
		} else {
			_photo.transform.localScale = new Vector3 (scaleX, scaleX, scaleX);
		}

		if (_afterCallBack != null) {
			_afterCallBack ();
			_afterCallBack = null;
		}
    }

    private IEnumerator TakingPhoto2()
    {
        yield return new WaitForEndOfFrame();
        print ("=====" + Screen.width + "=====" + Screen.height);
        RenderTexture _rt = RenderTexture.GetTemporary(Screen.width, Screen.height, 16, RenderTextureFormat.ARGB32);
        _rt.autoGenerateMips = false;
        GameObject go = new GameObject();
        Camera camera = go.AddComponent<Camera>();
        camera.clearFlags = CameraClearFlags.Depth;
        camera.cullingMask = -1;
        camera.backgroundColor = Camera.main.backgroundColor;
        camera.orthographic = Camera.main.orthographic;
        camera.orthographicSize = Camera.main.orthographicSize;
        camera.transform.position = Camera.main.transform.position;
        camera.targetTexture = _rt;
        camera.Render();
        camera.targetTexture = null;
        Destroy(go);

        RenderTexture.active = _rt;
        Rect _rect = new Rect(0, 0, Screen.width, Screen.height);
        Texture2D tex = new Texture2D((int)_rect.width, (int)_rect.height, TextureFormat.ARGB32, false);
        tex.ReadPixels(_rect, 0, 0, false);
        tex.Apply();
        RenderTexture.active = null;

        _photoBytes = tex.EncodeToPNG();
        SaveToLocal();
    }

    private void ShowUI()
    {
        // The opaque white mask fades out over 0.5 s as a flash. Then the mask turns 60% black and
        // the pop-up scales in from zero with an overshoot ease.
        Color color = Color.white;
        color.a = 1f;
        Mask.color = color;
        Mask.gameObject.SetActive(true);
        Mask.DOFade(0f, 0.5f).OnComplete(() => {
            PopUp.gameObject.SetActive(true);
            PopUp.localScale = Vector3.zero;
            color = Color.black;
            color.a = 0.6f;
            Mask.color = color;
            PopUp.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack);
        });
    }


	private void Save()
	{
		// Assigning rather than adding replaces any earlier handler. If permission is denied, the
		// failure alert is shown here only on Android.
		PluginManager.Instance.OnPermissionAction = delegate(bool value,string str) {
			if(value)
			{
				PluginManager.Instance.sharePlugin.SaveImage("Mermaid High School",_photoBytes,_photoBytes.Length);
			}
			else
			{
				if(Application.platform == RuntimePlatform.Android)
					OnImageSaveFailed();
			}
		};

		PluginManager.Instance.RequestPermission ();
	}

	private void OnImageSaveFailed()
	{
		PluginManager.Instance.internalSDk.popAlertDialog ("Fail to save. This app does not have the access to your photos or videos.");
	}

	private void OnImageSaveSuccessed()
	{
		PluginManager.Instance.internalSDk.popAlertDialog ("Photo saved in album.");
	}

    private string SaveToLocal()
    {
        if (_photoBytes != null && _photoBytes.Length > 0)
        {
            if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor)
            {
                // In the editor the file is written under the project folder: dataPath with its
                // last 6 characters, Assets, removed. On other platforms it goes to
                // persistentDataPath. Each capture overwrites the same file.
                string screenShotPath = Application.dataPath.Substring(0, Application.dataPath.Length - 6) + "/screenshot.png";
                File.WriteAllBytes(screenShotPath, _photoBytes);
                return screenShotPath;
            }
            else
            {
                string screenShotPath = Application.persistentDataPath + "/screenshot.png";
                File.WriteAllBytes(screenShotPath, _photoBytes);
                return screenShotPath;
            }
        }
        // Returns null when no bytes have been captured.
        return null;
    }
}
