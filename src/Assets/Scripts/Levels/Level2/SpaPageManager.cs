/*
 * Once loading is removed, this shows the scene lock for the current level and then starts the spa
 * scene.
 */
using UnityEngine;
using DG.Tweening;

public class SpaPageManager : GamePageManager
{
    public SpaContent _scene;
    protected override void Init() { }

    public SpaUIManager _ui;

    protected override void OnLoadingRemoved()
    {
        ShowSceneLock(GameData.Instance.CurrentLevelId, delegate
        {
            _scene.beganGame();
        });
    }
}
