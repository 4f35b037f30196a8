/*
 * Rate-us popup: confirming opens the SDK rating flow and records in GameData that the player used
 * it, while cancelling first swaps the cancel button and text images and closes only on the second
 * cancel.
 */
using UnityEngine;
using System;
using Qarth;
using DG.Tweening;
using UnityEngine.UI;

public class RateUsManager : PopUpUIManager {
	public GameObject _text;
	public GameObject _Cancel;
	private int _cancelClickTime = 0;

	public static void Show() {
		RateUsManager.Show("RateUs",null);
	}

	public static void Show(Action cb) {
		RateUsManager.Show("RateUs",cb);
	}

	protected override void Confrim(){
		PluginManager.Instance.internalSDk.rateUs();
		GameData.Instance.touchedRateUs = true;
		base.Confrim();
	}

	/// <summary>
	/// Counts cancel clicks on this instance; the replacement sprites load asynchronously.
	/// </summary>
	protected override void Cancel(){
		_cancelClickTime++;
		if (_cancelClickTime==1) {
			ResourcesLoader.Instance.loadStreamingAssets<Sprite>("RateUs/btn_notnow", (obj)=>{
				_Cancel.GetComponent<Image>().sprite=obj as Sprite;
			});
			ResourcesLoader.Instance.loadStreamingAssets<Sprite>("RateUs/text2", (obj)=>{
				_text.GetComponent<Image>().sprite=obj as Sprite;
			});
		}
		if(_cancelClickTime==2){
			Close ();
		}
	}


}
