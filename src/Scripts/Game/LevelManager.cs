/*
 * When the loading overlay is gone, shows the scene lock for the current level, with
 * uiController.StartGame passed as the callback. The other hooks do nothing.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LevelManager : GamePageManager
{
    public UIController uiController;

    protected override void Start()
    {
        base.Start();
    }


    protected override void Init()
    {
    }

    protected override void OnLoadingRemoved()
    {
        ShowSceneLock(GameData.Instance.CurrentLevelId, uiController.StartGame);
    }

    protected override void OnUnlockContents()
    {
    }

    protected override void OnUnlockLevels()
    {
    }
}
