/*
 * After loading is removed, shows the current level's scene lock and starts _scene from its
 * callback.
 */
using UnityEngine;

public class L6DatingPage : GamePageManager
{
    public L6DatingContent _scene;

    protected override void Init()
    {
        
    }

    protected override void OnLoadingRemoved()
    {
        ShowSceneLock(GameData.Instance.CurrentLevelId, () =>
        {
            _scene.beganGame();
        });
    }
}
