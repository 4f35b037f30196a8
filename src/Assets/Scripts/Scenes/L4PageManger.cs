/*
 * Game page that starts the assigned dress scene once the current level's lock display completes.
 */
using UnityEngine;


public class L4PageManger : GamePageManager
{


    public DressContent _scene;

    protected override void Init()
    {

    }

    protected override void OnLoadingRemoved()
    {
        //检测是否进入新关卡，是则解锁新的商品或玩法
        ShowSceneLock(GameData.Instance.CurrentLevelId, () => { _scene.beganGame(); });
    }

    protected override void OnUnlockContents()
    {
    
    }

    protected override void OnUnlockLevels()
    {
        
    }
}
