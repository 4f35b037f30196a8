/*
 * Adds the home and camera button handlers in OnEnable and removes them in OnDisable, so taps only
 * reach this object while it is active. Home opens a confirmation popup before returning to the
 * Map scene, and camera opens the photo box.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class LevelPublicUIBtn : MonoBehaviour {

	public Transform _BtnHome;

	public Transform _BtnCamera;

	void Start () {
		
	}

	private void OnEnable()
	{
		if (_BtnHome) {
            _BtnHome.GetComponent<UIButtonDown>().AddListener(homeUITouch);
		}

		if (_BtnCamera) {
            _BtnCamera.GetComponent<UIButtonDown>().AddListener(cameraTouch);
		}
	}

	private void OnDisable()
	{
        if (_BtnHome)
        {
            _BtnHome.GetComponent<UIButtonDown>().RemoveListener(homeUITouch);
        }

        if (_BtnCamera)
        {
            _BtnCamera.GetComponent<UIButtonDown>().RemoveListener(cameraTouch);
        }
    }

	private void homeUITouch()
	{
        // The callback sets the ads flag before the scene is replaced, which happens after 0.3 s.
        PopCommManager.Show(1, delegate {
            GameData.Instance.ShowAdsInMH = true;
            MySceneManager.Instance.replaceSceneNoAds("Map", true, 0.3f);
        });
		
	}

	private void cameraTouch()
	{
		PhotoBoxManager.Show();
		
	}

	private static Action qb;
}
