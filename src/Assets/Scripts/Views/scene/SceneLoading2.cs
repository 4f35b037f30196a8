/*
 * Shows a loading overlay that persists across the scene change, since Awake marks it
 * DontDestroyOnLoad and publishes it in the static current. ShowLoading waits delay, optionally
 * shows the content for two seconds and raises OnLoadStart. With isAutoLoad set, it then chains
 * LoadScene, which loads nextScene asynchronously and raises OnLoadEnd. LoadScene in turn chains
 * RemoveLoading, which fades the overlay out and destroys it. The lifecycle events fire in the
 * order start, loading, end, removed, then removed-besides.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System;
using DG.Tweening;
using UnityEngine.UI;
using Spine.Unity;

public class SceneLoading2 : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, and set back to null whenever this overlay destroys itself.
    /// </summary>
    public static SceneLoading2 current = null;
    public CanvasGroup group;
    public float delay;
    public float tweenTime = 0.5f;
    public string nextScene;
    public bool IsShowLoading = true;

    public bool isAutoLoad;

    public event Action OnLoadStart;

    public event Action OnLoading;

    public event Action OnLoadEnd;

    public event Action OnRemoved;

    public event Action OnRemovedBesides;

    public Transform loadingContent;

    private AsyncOperation m_ao;

    public AsyncOperation asyncOperation
    {
        get { return m_ao; }
    }


    private void Awake()
    {
        DontDestroyOnLoad (gameObject);
        current = this;
    }

    private void Start()
    {
        loadingContent.gameObject.SetActive(false);
    }
    public SkeletonGraphic _skeModel;

    public IEnumerator ShowLoading()
    {
        group.alpha = 0f;
        // alpha stays 0 during the wait, so nothing is visible until delay has passed.
        yield return new WaitForSeconds (delay);
        if (IsShowLoading) {
            group.alpha=1;
            loadingContent.gameObject.SetActive(true);
            yield return new WaitForSeconds (2);
        }

        if (OnLoadStart != null)
        {
            OnLoadStart();
        }
        
        if (isAutoLoad)
            StartCoroutine(LoadScene());
    }
	public IEnumerator LoadScene ()
    {
        if (OnLoading != null)
        {
            OnLoading();
        }
        yield return new WaitForSeconds(1);
        Debug.Log("=====RSceneLoading2.current.OnRemovedBesides+++");
        // The one-second wait above gives OnLoading handlers a frame window before loading starts.
        m_ao = SceneManager.LoadSceneAsync (nextScene);
        while (!m_ao.isDone) {
			yield return null;
		}
        // Clearing the operation sends Update into its else branch on later frames.
        m_ao = null;
        Resources.UnloadUnusedAssets();
        if (OnLoadEnd != null)
        {
            OnLoadEnd();
        }
        // The flag stops a second fade if RemoveLoading was already started by other code.
        if (isAutoLoad && !_isRemoveloading)
            StartCoroutine(RemoveLoading());
	}
    bool _isRemoveloading;

    public IEnumerator RemoveLoading()
    {
        _isRemoveloading = true;
        Debug.Log("=====RSceneLoading2.current.OnRemovedBesides-----");
        // The fades run one after the other with a 0.2 s lead each, so the default 0.5 s tweenTime
        // gives about 1.4 s in total.
        yield return _skeModel.DOFade(0, tweenTime).SetDelay(0.2f).WaitForCompletion();
        yield return group.DOFade(0, tweenTime).SetDelay(0.2f).WaitForCompletion();
        doRemoveLoading();
    }

    public void doRemoveLoading() {
        // Destroy only takes effect at frame end, so the events below still run on this instance.
        Destroy(gameObject);
        current = null;
        if (OnRemoved != null) {
            OnRemoved();
        }
        if (OnRemovedBesides != null)
        {
            OnRemovedBesides();
        }
    }

	void Update () {
		// While no load is in progress and nextScene is set, the overlay removes itself once the
		// plugin reports isIap.
		if (m_ao != null) {
			print ("Loading scene ..." + m_ao.progress);	
		} else {
			if (!string.IsNullOrEmpty (nextScene)) {
				if (PluginManager.Instance.isIap) {
                    Destroy(gameObject);
                    current = null;
				}
			}
		}
	}
}
