/*
 * A persistent singleton that switches scenes and also holds their names. Each switch stops all
 * audio, broadcasts EVENT_REPLACE_SCENE and spawns the SceneLoading2 prefab to load the next
 * scene. When the loader is removed, it reports the entered screen through EventHelper. A delay
 * above zero defers the switch through a coroutine on this component.
 */
using UnityEngine;
using System.Collections;

public class MySceneManager : MonoBehaviour {
	public const string HomeScene = "Home";
	public const string EVENT_REPLACE_SCENE = "event_replace_scene";
	public const string StoryScene = "StoryPage";
	public const string MapScene = "Map";
	public const string EndStoryScene = "EndingStory";
	
	/// <summary>
	/// The order matters, because EventHelper.LevelScreenNames is matched to these names by index.
	/// </summary>
	public static string[] LevelScenes = {
		"L1Clean",
		"L2Spa",
		"L3MakeUp",
		"L4Dress",
		"L5Hair",
		"L6Nail",
		"L7Ceremony"
	};

	private static MySceneManager m_instance;


	public static MySceneManager Instance{
		get{
			// Adding the component runs Awake at once, which stores the new instance in
			// m_instance, so later reads return that instance.
			if(m_instance == null){
				GameObject go = new GameObject("[MySceneManager]");
				return go.AddComponent<MySceneManager>();
			}
			return m_instance;
		}
	}

	void Awake () {
		// A duplicate destroys its own object, so only the first instance persists.
		if(m_instance != null){
			Destroy (gameObject);
			return;
		}
		
		m_instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public void replaceSceneNoAds(string nextScene, bool showLoading = true, float delay = 0f){
		if (delay > 0) {
			StartCoroutine (delayReplaceScene (nextScene, showLoading, delay));
		} else {
			doReplaceScene (nextScene, showLoading);
		}
	}
	
	IEnumerator delayReplaceScene(string nextScene, bool showLoading, float delay){
		yield return new WaitForSeconds (delay);
		doReplaceScene (nextScene, showLoading);
	}
	
	void doReplaceScene(string nextScene, bool showLoading){
		AudioManager.Instance.StopAll (false);
		Messenger.DispatchEvent (EVENT_REPLACE_SCENE);
		GameObject loadPrefab = GameObject.Instantiate (Resources.Load<GameObject> ("SceneLoading2"));
		Debug.Log ("=====RSceneLoading2.current.OnRemovedBesides======" + nextScene);
		SceneLoading2 load = loadPrefab.GetComponent<SceneLoading2> ();
		// The loader is set to a 0.5 s delay, to load on its own and to the caller's
		// loading-screen choice before its ShowLoading coroutine starts.
		load.delay = 0.5f;
		load.isAutoLoad = true;
		load.IsShowLoading = showLoading;
		load.nextScene = nextScene;
		load.StartCoroutine(load.ShowLoading ());
		// The screen event for the new scene fires only when the loader signals removal; for
		// example, switching to Map calls sendEventByScene("Map") at that point.
		load.OnRemoved += () => {
			EventHelper.sendEventByScene(nextScene);
		};
	}
}
