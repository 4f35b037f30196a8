/*
 * A base for animated popups with confirm, cancel and close buttons. A subclass calls Show to
 * instantiate the popup prefab and store a callback, and Awake then plays the open animation. By
 * default each of the three buttons ends in Close, which animates out, destroys the popup and runs
 * the callback. A subclass that overrides Confrim or Cancel reaches Close only if it calls Close
 * or the base method.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class PopUpUIManager : UIManager
{
	protected Transform ConfirmBtn;
	protected Transform CancelBtn;
	protected Transform CloseBtn;
	protected Transform PopUp;
	protected Image Mask;
	/// <summary>
	/// This field is static, so all popups share one callback: a later Show replaces the callback
	/// that an already open popup will run when it closes.
	/// </summary>
	private static Action _callBack;

	protected static void Show (string resName, Action cb)
	{
		UnityEngine.Object obj = ResourcesLoader.loadResources (resName);
		GameObject go = Instantiate (obj) as GameObject;
		// The prefab root needs a Canvas component, whose camera is set here to the main camera.
		go.transform.GetComponent<Canvas> ().worldCamera = Camera.main;
		_callBack = cb;
	}

	protected override void Awake ()
	{
		base.Awake ();
		
		ConfirmBtn = _transform.Find ("PopUp/Confirm");
		CancelBtn = _transform.Find ("PopUp/Cancel");
		CloseBtn = _transform.Find ("PopUp/Close");
		Mask = _transform.Find ("Mask").GetComponent<Image> ();
		PopUp = _transform.Find ("PopUp");
		
		if (PopUp) {
			// The panel starts at scale zero and the mask starts transparent, so the tweens below
			// grow the panel and darken the background from nothing.
			PopUp.localScale = Vector3.zero;
		}
		
		Color color = Mask.color;
		color.a = 0.0f;
		Mask.color = color;
		
		AudioManager.Instance.PlaySoundEffect ("UI/pop_up_open");
		
		// The mask fades to 60% opacity over 0.25 s, while the panel scales in over 0.3 s after a
		// 0.2 s delay and overshoots slightly because of the OutBack ease.
		Mask.DOFade (0.6f, 0.25f);
		
		if (PopUp) {
			PopUp.DOScale (Vector3.one, 0.3f).SetEase (Ease.OutBack).SetDelay (0.2f);
		}
		
	}

	protected override void addListener ()
	{
		onButtonClick (ConfirmBtn, Confrim);
		onButtonClick (CancelBtn, Cancel);
		onButtonClick (CloseBtn, Close);
	}

	protected override void removeListener ()
	{
		removeButtonClick (ConfirmBtn, Confrim);
		removeButtonClick (CancelBtn, Cancel);
		removeButtonClick (CloseBtn, Close);
	}

	protected virtual void Confrim ()
	{
		Close ();
	}

	protected virtual void Cancel ()
	{
		Close ();
	}

	protected virtual void Close ()
	{
		AudioManager.Instance.PlaySoundEffect ("UI/pop_up_close");
		
		// Close runs in order: the panel shrinks (0.3 s after a 0.2 s delay), then the mask fades
		// out over 0.3 s, then the object is destroyed and the callback runs, about 0.8 s in all.
		PopUp.DOScale (Vector3.zero, 0.3f).SetEase (Ease.OutBack).SetDelay (0.2f).OnComplete (() => {
			Mask.DOFade (0.0f, 0.3f).OnComplete (() => {
				Destroy (gameObject);
				if (_callBack != null) {
					_callBack ();
				}
			});
		});
		
	}

}
