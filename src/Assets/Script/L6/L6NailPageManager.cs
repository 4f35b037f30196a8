using UnityEngine;

public class L6NailPageManager : GamePageManager {

	public L6NailScene _scene;

	protected override void Init () {
		
	}
	
	protected override void OnLoadingRemoved () {
		// When loading is removed, ShowSceneLock gets the current level id and a callback that
		// starts the nail scene.
		ShowSceneLock (GameData.Instance.CurrentLevelId, () => {
			_scene.beganGame();
		});
		
	}
	
	protected override void OnUnlockContents () {
		
	}
	
	protected override void OnUnlockLevels () {
		
	}
}
