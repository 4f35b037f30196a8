// Replacement for the game's own BasePageManager (missing), doing the real work: a page starts by
// preloading, and once the scene's objects have all started (a frame later) it calls PreLoadComplete.
using UnityEngine;
using System.Collections;

public class BasePageManager : MonoBehaviour
{
	public const string EVENT_REMOVE_LOADING = "event_remove_loading";

	protected virtual void Start()
	{
		StartPreLoad();
	}

	protected void StartPreLoad()
	{
		StartCoroutine(PreLoad());
	}

	private IEnumerator PreLoad()
	{
		// let every object of the new scene run its Start (LevelClassManager, the content) first
		yield return null;
		PreLoadComplete();
	}

	protected virtual void PreLoadComplete()
	{
	}

	protected virtual void OnDestroy()
	{
	}
}
