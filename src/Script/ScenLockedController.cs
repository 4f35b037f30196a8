/*
 * Lock overlay for a locked level: Start stretches it over its parent, fades in a mask, pops in a
 * pulsing lock button and opens the mini store with reward id "Level_" plus unlockId. An unlock
 * through the store callback saves the level and calls Remove, as do the Messenger events for a
 * levels or full unlock; Remove unsubscribes, animates the overlay out, calls removed and destroys
 * it.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;


public class ScenLockedController : MonoBehaviour {
	
	public static ScenLockedController Instance;

	private Tween m_yoyoTween;
	public Image mask;
	public Transform lockBtn;

	[HideInInspector]
	public int unlockId;

	public System.Action removed;

	private Vector3 m_LockSc;

	private bool _isShopShowed=false;

	IEnumerator Start () {
		(transform as RectTransform).offsetMin = new Vector2(0, 0);
		(transform as RectTransform).offsetMax = new Vector2(0, 0);

		Instance = this;
		m_LockSc = lockBtn.localScale;
		mask.color = new Color(0, 0, 0, 0);
		lockBtn.localScale = Vector3.zero;
		lockBtn.GetComponent<Button>().enabled = false;
		yield return mask.DOFade(0.3f, 0.25f).WaitForCompletion();
		yield return lockBtn.DOScale(m_LockSc, 0.5f).SetEase(Ease.OutBack).WaitForCompletion();
		// Loops without end, growing to 110% and back each second, until Remove kills it.
		m_yoyoTween = lockBtn.transform.DOScale(m_LockSc * 1.1f, 1f).SetLoops(-1, LoopType.Yoyo);
		yield return new WaitForSeconds(0.25f);
		ShowVideoAlert();
		lockBtn.GetComponent<Button>().enabled = true;
		Messenger.AddListener("event_unlock_levels", Remove);
		Messenger.AddListener("event_unlock_full", Remove);

		//等待广告弹窗
		yield return new WaitForSeconds(0.25f);
		// Lock clicks are ignored until 0.25 s after the store was first shown.
		_isShopShowed=true;
	}

	private void ShowVideoAlert(){
		StoreManager.ShowMiniStore (StoreManager.MiniStoreType.LEVEL_SCENE,"Level_"+unlockId,()=>{
			OnUnlock();
		});
	}

	void OnUnlock(){
		UnlockManager.instance.SaveUnlock(UnlockManager.UnLockTime.UnLockInTime, "Level_"+unlockId);
		Remove();
	}

	void OnDestroy() {
		Messenger.RemoveListener("event_unlock_levels", Remove);
		Messenger.RemoveListener("event_unlock_full", Remove);
	}

	public void OnClickMap() {
		MySceneManager.Instance.replaceSceneNoAds("Map", true, 0.2f);
	}

	public void OnClickLock() {
		// Remove clears enabled and m_yoyoTween, so clicks during or after removal do nothing.
		if (enabled && m_yoyoTween != null&&_isShopShowed) {
			AudioManager.Instance.PlaySoundEffect("UI/button_common", 1f, 0f);
			ShowVideoAlert();
		}
	}

	public void Remove() {
		AudioManager.Instance.PlaySoundEffect("UI/KeyUnlock", 1f, 0f);
		Messenger.RemoveListener("event_unlock_levels", Remove);
		Messenger.RemoveListener("event_unlock_full", Remove);
		enabled = false;
		if (m_yoyoTween != null) {
			m_yoyoTween.Kill(false);
			m_yoyoTween = null;
		}

		lockBtn.GetComponent<Button>().interactable = false;
		lockBtn.DOScale(0f, 0.4f).SetEase(Ease.InBack);
		mask.DOFade(0f, 0.25f).SetDelay(0.3f).OnComplete(() => {
			if (removed != null) {
				removed();
			}
			Destroy(gameObject);
			Instance = null;
		});
	}
}
