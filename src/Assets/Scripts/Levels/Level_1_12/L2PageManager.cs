/*
 * Once the base class signals that loading is removed, this shows the scene lock for the current
 * level and then starts _scene's game.
 */
using UnityEngine;

public class L2PageManager : GamePageManager 
{
	public L2SpaEtcScene _scene;
	public L2SpaEtcUIManager _ui;
	
	protected override void Init()
	{
		
	}
	
	protected override void OnLoadingRemoved ()
	{
		ShowSceneLock(GameData.Instance.CurrentLevelId,()=>{
			_scene.beganGame();
		}); 
	}
}
