/*
 * Base for a game page that, on Start, registers itself as the shared static instance, pauses game
 * time while a Google ad shows, and begins preloading. When preloading completes it subscribes to
 * unlock events, runs the subclass Init, then removes the loading overlay and calls the subclass
 * OnLoadingRemoved once the overlay reports removal, or at once if no overlay exists. It also
 * plays one-shot sounds loaded from Resources through one lazily added AudioSource, and shows a
 * lock overlay for locked scenes.
 */
using UnityEngine;
using System.Collections;
using System;

public abstract class GamePageManager : BasePageManager
{
	public static GamePageManager gamePageInstance;
	
	[HideInInspector]
	public bool STEP_1;
	[HideInInspector]
	public bool STEP_2;
	[HideInInspector]
	public bool STEP_3;
	[HideInInspector]
	public bool STEP_4;
	[HideInInspector]
	public bool STEP_5;
	
	[Header("Particles")]
	public ParticleSystem levelfinishParticle;
	public ParticleSystem togetherParticle;
	public ParticleSystem quanpingParticle;
	public ParticleSystem quanpingsmallParticle;
	
	public bool _eventLoadingRemoved;
	
	private AudioSource m_soundAudio;
	protected string[] sounds = {"common 1","common 2","common 3","common 4","common 5","common 6","common 7","common 8","common 9"};
	private int m_soundIndex = -1;
	protected int randCount = 3;
	private int m_randCount = 3;

	protected override void Start ()
	{
		// These subscriptions are undone in OnDestroy.
		PluginManager.Instance.OnAdsShowHandler += OnAdsShowHandler;
		PluginManager.Instance.OnAdsRemoveHandler += OnAdsRemoveHandler;
		gamePageInstance = this;
		StartPreLoad ();
	}

	void OnAdsShowHandler(AdType at)
	{
		if (at == AdType.ADSHOW_GOOGLE) {
			// Zero pauses time-scaled updates and coroutines waiting on scaled time;
			// OnAdsRemoveHandler restores the scale to 1.
			Time.timeScale = 0;
		}
	}

	void OnAdsRemoveHandler(AdType at)
	{
		if (at == AdType.ADSHOW_GOOGLE) {
			Time.timeScale = 1;
		}		
	}
	
	protected override void PreLoadComplete(){
		base.PreLoadComplete();
		Messenger.AddListener("event_unlock_decoration", OnUnlockContents);
		Messenger.AddListener("event_unlock_levels", OnUnlockLevels);
		// Init runs before RemoveLoading, so subclass setup is done before OnLoadingRemoved fires.
		Init();
		RemoveLoading();
	}

	protected abstract void Init();

	protected void RemoveLoading ()
	{
		if (SceneLoading2.current != null) {
			// The handler is attached before the removal coroutine starts, so it is in place when
			// the overlay raises the event.
			SceneLoading2.current.OnRemovedBesides += () => {
				Debug.Log ("=====RSceneLoading2.current.OnRemovedBesides");
				OnLoadingRemoved ();
			};
			StartCoroutine (SceneLoading2.current.RemoveLoading ());
		} else {
			Debug.Log ("=====RemoveLoading");
			OnLoadingRemoved ();
		}
	}

	protected abstract void OnLoadingRemoved ();
	
	/// <summary>
	/// Waits 0.3 seconds, then polls each frame until EventLoadingRemoved sets the flag.
	/// </summary>
	private System.Collections.IEnumerator RemoveLoadSc(){

		yield return new WaitForSeconds(0.3f);
		while(!_eventLoadingRemoved){
			yield return 0;
		}
		
		OnLoadingRemoved();
		
	}
	
	void OnEnable ()
	{
		Messenger.AddListener(EVENT_REMOVE_LOADING, EventLoadingRemoved);
	}
	
	void OnDisable ()
	{
		Messenger.RemoveListener(EVENT_REMOVE_LOADING, EventLoadingRemoved);
	}

	void EventLoadingRemoved(){
		_eventLoadingRemoved = true;
	}
	
	protected virtual void OnUnlockContents(){}
	
	protected virtual void OnUnlockLevels(){}
	
	private AudioSource soundAudio{
		get{
			// Unity's overloaded bool check; the AudioSource is added on first use and reused
			// afterwards.
			if(!m_soundAudio){
				m_soundAudio = gameObject.AddComponent<AudioSource>();
				m_soundAudio.loop = false;
				m_soundAudio.playOnAwake = false;
			}
			
			return m_soundAudio;
		}
	}
	
	public void SetSounds(string[] snd){
		this.sounds = snd;
	}
	
	public void ResetSoundRandCount(){
		m_randCount = randCount;
	}
	
	public void PlayRandomSound(){
		// Throttles playback: with randCount 3 and the counter starting at 3, the first call gives
		// 4, resets to 0 and plays; the next two calls give 1 and 2 and return; the third gives 3
		// and plays again.
		m_randCount ++;
		if(m_randCount >= randCount){
			m_randCount = 0;
		}else {
			return;
		}
		// Rerolls until the index differs from the last one played, unless only one sound exists.
		while(true){
			int rand = UnityEngine.Random.Range(0, sounds.Length);
			if(m_soundIndex != rand || sounds.Length == 1){
				m_soundIndex = rand;
				break;
			}
		}
		AudioClip clip = Resources.Load<AudioClip>(sounds[m_soundIndex]);
		soundAudio.PlayOneShot (clip);
	}

	public void PlayRandomSoundImmediately(){
		// Ignores the threshold, but still advances the counter that PlayRandomSound checks.
		m_randCount ++;
		while(true){
			int rand = UnityEngine.Random.Range(0, sounds.Length);
			if(m_soundIndex != rand || sounds.Length == 1){
				m_soundIndex = rand;
				break;
			}
		}
		AudioClip clip = Resources.Load<AudioClip>(sounds[m_soundIndex]);
		soundAudio.PlayOneShot (clip);
	}
	
	public void PlayAudio(string path, bool addRandomCount = true){
		// Counting other sounds brings the next random sound closer.
		if (addRandomCount) {
			m_randCount ++;
		}
		AudioClip clip = Resources.Load<AudioClip>(path);
		soundAudio.PlayOneShot (clip);
	}
	
	public void StopSound(){
		soundAudio.Stop();
	}

	public void ShowSceneLock(int sceneId, Action onLockRemoved){
		// Scene 1 is never locked; other scenes are checked under the key "Level_" plus the id.
		if(sceneId != 1 && UnlockManager.instance.Islocked(UnlockManager.UnLockTime.UnLockInTime, "Level_" + sceneId, StoreManager.MiniStoreType.LEVEL_SCENE)){
			Transform prefab = Resources.Load<Transform>("SceneLocked");
			Transform scenelock = GameObject.Instantiate<Transform>(prefab);
			ScenLockedController controller = scenelock.GetComponent<ScenLockedController>();
			controller.unlockId = sceneId;
			controller.removed = onLockRemoved;
			Transform _canvas = GameObject.Find("/Canvas").transform;
			// Parented to the root Canvas as last sibling so it draws on top, with scale and
			// position reset after reparenting.
			scenelock.SetParent(_canvas);
			scenelock.SetAsLastSibling();
			scenelock.localScale = Vector3.one;
			scenelock.localPosition = Vector3.zero;
		}else {
			// When nothing is locked, the callback runs immediately.
			if (onLockRemoved != null) {
				onLockRemoved();
			}
		}
	}

    protected override void OnDestroy()
    {
        Messenger.RemoveListener("event_unlock_decoration", OnUnlockContents);
        Messenger.RemoveListener("event_unlock_levels", OnUnlockLevels);
        PluginManager.Instance.OnAdsShowHandler -= OnAdsShowHandler;
        PluginManager.Instance.OnAdsRemoveHandler -= OnAdsRemoveHandler;
        base.OnDestroy();
    }
}
