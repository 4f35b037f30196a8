/*
 * When loading is removed, passes the current level id to ShowSceneLock with a callback that
 * starts the hair scene.
 */
using UnityEngine;

public class L5PageManger :GamePageManager {
	public HairContent _scene;

	protected override void Init () {

	 }

	protected override void OnLoadingRemoved () {

		ShowSceneLock (GameData.Instance.CurrentLevelId, () => {
			_scene.beganGame();
		});
		
	}
	
	protected override void OnUnlockContents () {
		
	}
	
	protected override void OnUnlockLevels () {
		
	}

}
