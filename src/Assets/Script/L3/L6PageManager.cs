/*
 * Once loading is removed, shows the current level's scene lock and starts the scene's game in its
 * callback. The other hooks do nothing.
 */
using UnityEngine;

public class L6PageManager : GamePageManager
{
	public L6MakeDressScene _scene;
	public L6MakeDressUi _ui;

	protected override void Init()
	{
		
	}

	protected override void OnLoadingRemoved()
	{
		ShowSceneLock(GameData.Instance.CurrentLevelId,()=>{
			_scene.beganGame();
		});
	}

	protected override void OnUnlockContents ()
	{
		
	}

	protected override void OnUnlockLevels ()
	{
		
	}
}
