/*
 * After loading is removed, shows the current level's scene lock and passes it a callback that
 * starts the ceremony scene; the other hooks do nothing.
 */
using UnityEngine;

public class L7PageManger : GamePageManager
{

    public CeremonyContent _scene;


    protected override void Init()
    {
    }

    protected override void OnLoadingRemoved()
    {
        ShowSceneLock(GameData.Instance.CurrentLevelId,delegate
        {
              _scene.beganGame();
        } );
    }

    protected override void OnUnlockContents()
    {
    }
    protected override void OnUnlockLevels()
    {
    }
}
