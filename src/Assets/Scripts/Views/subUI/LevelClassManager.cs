/*
 * Shows a numbered class title image and, on request, plays its voice-over, then fades out and
 * destroys itself. Start records the instance for the static StartPlay and, after 0.2 s, loads
 * LevelClass/C_<index>.png asynchronously. playVo plays LevelClass/CLASS_<index>, waits the clip
 * length plus 0.5 s, fades the CanvasGroup out over 0.5 s and then fires onLevelClassFinish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;

public class LevelClassManager : MonoBehaviour 
{
	public Image _Classsasdf;
	public int _classIndex = 1;
	public CanvasGroup _group;
	private static LevelClassManager _Instance = null;
	[SerializeField]
	protected UnityEvent levelClassFinish = new UnityEvent();
	private float _delayTime;

	void Start()
	{
		_Instance = this;
		StartCoroutine (startLoadResource ());
	}

	IEnumerator startLoadResource()
	{
		yield return new WaitForSeconds (0.2f);
		string imgpath = "LevelClass/C_" + _classIndex+".png";
		ResourcesLoader.Instance.loadStreamingAssets<Sprite> (imgpath, (obj) => {
			if (obj != null) {
				_Classsasdf.sprite = obj as Sprite;
			} else {
				Debug.Log ("loadLevelClassImgFail");
			}
		});
	}

	public UnityEvent onLevelClassFinish
	{
		get { return levelClassFinish; }
	}

	public static void StartPlay()
	{
		// Does nothing until an instance's Start has run; with several instances, the last one
		// started is played.
		if (_Instance != null)
		{
			_Instance.playVo ();
		}
	}
	
	public void playVo()
	{
		string indexPath = "LevelClass/CLASS_" + _classIndex;
		AudioClip vo = Resources.Load<AudioClip>(indexPath);
		AudioManager.Instance.PlaySoundEffect(vo, 1, 0.5f);
		_delayTime = vo.length + 0.5f;

		StartCoroutine(voDelay());
	}

	IEnumerator voDelay()
	{
		yield return new WaitForSeconds (_delayTime);
		_group.DOFade (0, 0.5f).OnComplete (removeself);
	}

	void removeself()
	{
		levelClassFinish.Invoke ();
		Destroy (gameObject);
	}
}
