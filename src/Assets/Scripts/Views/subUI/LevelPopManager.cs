/*
 * A pop-up that reveals one named page inside its PopUp node, plays the music clip
 * LevelPop/<page>, and closes itself when the clip ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class LevelPopManager  : PopUpUIManager
{
	private static string _showPage = null;
	private string soundPath = null;
	private string audioGuid = null;

	public static void ShowLevelPop(string showpage)
	{
		// The page name goes into a static field before Show because Awake reads it.
		_showPage = showpage;
		PopUpUIManager.Show ("LevelPop",null);
	}

	public static void ShowLevelPop(string showpage,System.Action cb)
	{
		_showPage = showpage;
		PopUpUIManager.Show ("LevelPop",cb);
	}
	protected override void Awake ()
	{
		base.Awake ();
		var itemPopUp = PopUp.Find (_showPage);
		if (itemPopUp) 
		{
			itemPopUp.gameObject.SetActive(true);
		}

		soundPath = "LevelPop/" + _showPage;
		AudioClip clip = Resources.Load<AudioClip>(soundPath);
		if (clip)
		{
			audioGuid = AudioManager.Instance.PlayMusic(clip, 1);
		}

		// With no clip the delay is 0, so the pop-up closes almost at once.
		StartCoroutine(delayClose(clip ? clip.length : 0f));
	}

	private IEnumerator delayClose(float delay)
	{
		yield return new WaitForSeconds(delay);
		Close();
	}

	protected override void Close ()
	{
		// Stops the music started in Awake, identified by the GUID that PlayMusic returned.
		AudioManager.Instance.StopMusicByGUID(audioGuid);
		base.Close ();
	}
}
