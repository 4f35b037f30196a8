// The game's own BasePageManager (missing from the first commit): a page starts by preloading, which
// ends by calling PreLoadComplete. Scenes hold their page manager last, so the scene's other objects
// have started by then.
using UnityEngine;

public class BasePageManager : MonoBehaviour
{
	public const string EVENT_REMOVE_LOADING = "event_remove_loading";

	protected virtual void Start()
	{
		StartPreLoad();
	}

	protected void StartPreLoad()
	{
		PreLoadComplete();
	}

	protected virtual void PreLoadComplete()
	{
	}

	protected virtual void OnDestroy()
	{
	}
}
