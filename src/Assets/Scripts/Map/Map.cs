/*
 * Runs the level map screen. At Start it collects the MapLevel children, hides the touch mask and
 * plays music. Each level whose id is above the highest completed level is shown locked. After
 * half a second it shows the UI buttons and may show the rate prompt. A click on an unlocked level
 * opens it; a locked level opens only when its id equals GameData's MayNext. Opening a level
 * stores its id and replaces the scene with the matching LevelScenes entry. m_clickEnable and the
 * component's enabled flag let only the first selection start a scene load.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections;

public class Map : MonoBehaviour
{ 
    public AudioClip BGMusic;
    public MapLevel[] _levelInfos;

    private GameObject _mapTouchMask;
    /// <summary>
    /// checkLevelComplete marks this level id complete only when it is positive, so the default of
    /// 0 records nothing.
    /// </summary>
    private int m_toCompleteId;
    /// <summary>
    /// Cleared by the first selectLevel call, so later selections only play the button sound.
    /// </summary>
    private bool m_clickEnable = true;

    void Start()
    {

        // Replaces any array assigned in the inspector with every MapLevel under this object.
        _levelInfos = gameObject.GetComponentsInChildren<MapLevel>();
        if (_mapTouchMask == null)
        {
            _mapTouchMask = transform.Find("mapTouchMask").gameObject;
        }
        _mapTouchMask.SetActive(false);

        AudioManager.Instance.PlayBgMusic(BGMusic,true);
        StartCoroutine(showAllUI());
    	int maxCompleteId = GameData.Instance.MaxCompleteLevel;
    	for (int i = 0; i < _levelInfos.Length; i++) {
    		// Example: with MaxCompleteLevel 3, levels 1 to 3 show unlocked and level 4 onward
    		// show locked.
    		if(_levelInfos[i].levelId>maxCompleteId){
    			_levelInfos[i].showLocked(true);
    		}else{
    			_levelInfos[i].showLocked(false);
    		}
    	}
    }

    private void playlksjdsa(int i)
    {
    }

    IEnumerator showAllUI()
    {
		yield return new WaitForSeconds (0.5f);
		UIButtonShow.ShowUIButton ();
        checkRateUs();

    }

    void checkRateUs()
    {
        if (GameData.Instance.checkShowRateUs())
        {
            RateUsManager.Show();
        }
    }

    void Awake()
    {

    }

    void onDestory()
    {
    }

#region logic process

    protected void OnEnable()
    {
    }

    protected void OnDisable()
    {
    }

    

    void UnLockLevels()
    {
    }

    void UnLockFull()
    {
        UnLockLevels();
    }

    void onChangeScene()
    {
    }

#endregion

    public void OnClickButton(GameObject go)
    {
        string name = go.name;
        MapLevel levelInfo = go.GetComponent<MapLevel>();
  		// Objects without a MapLevel, or with levelId 0, are ignored.
  		if (levelInfo == null || levelInfo.levelId == 0) {
  			return;
  		}
  		if(levelInfo.Locked){
			AudioManager.Instance.PlaySoundEffect("UI/button36");
            // A locked level can be entered only when it is the level GameData names as MayNext;
            // any other locked level only plays the sound.
            if(levelInfo.levelId == GameData.Instance.MayNext)
            {
                selectLevel(levelInfo);
                GameObject fx = GameObject.Instantiate(Resources.Load("5clickLevel") as GameObject);
                fx.transform.SetParent(levelInfo.transform, false);
                fx.transform.position = levelInfo.transform.position;
            }
  		}else{
            selectLevel(levelInfo);
            GameObject fx = GameObject.Instantiate(Resources.Load("5clickLevel") as GameObject);
            fx.transform.SetParent(levelInfo.transform, false);
            fx.transform.position = levelInfo.transform.position;
        }

    }

    //跳动效果

    void clickPlayEffect(GameObject go)
    {

        // Runs two sequences in parallel relative to go's x scale. X goes to 0.7, 1.25, 0.9 and
        // then 1.0 times that scale, and Y moves the opposite way. Each step takes 0.1 s and the
        // last takes 0.05 s, about 0.35 s in total.
        Vector3 localScale = go.transform.localScale;
        Sequence mySequence1 = DOTween.Sequence();
        mySequence1.Append(transform.DOScaleX(localScale.x * 0.7f, 0.1f));
        mySequence1.Append(transform.DOScaleX(localScale.x * 1.25f, 0.1f));
        mySequence1.Append(transform.DOScaleX(localScale.x * 0.9f, 0.1f));
        mySequence1.Append(transform.DOScaleX(localScale.x * 1f, 0.05f));
        mySequence1.Play().OnComplete(delegate
        {
        });

        Sequence mySequence2 = DOTween.Sequence();
        mySequence2.Append(transform.DOScaleY(localScale.x * 1.25f, 0.1f));
        mySequence2.Append(transform.DOScaleY(localScale.x * 0.7f, 0.1f));
        mySequence2.Append(transform.DOScaleY(localScale.x * 1.1f, 0.1f));
        mySequence2.Append(transform.DOScaleY(localScale.x * 1f, 0.05f));
        mySequence2.Play();
    }

    void selectLevel(MapLevel levelInfo)
    {

        AudioManager.Instance.PlaySoundEffect("UI/button_common");

            if (m_clickEnable) {
				m_clickEnable = false;
				gotoLevel(levelInfo.levelId);
            
        }

    }

    void unlockLevel(MapLevel levelInfo)
    {
        levelInfo.showLocked(false);
    }

    void gotoLevel(int levelId)
    {
        // Turning this component off acts as a second guard, so a scene load starts only once.
        if (enabled) {
			enabled = false;
			GameData.Instance.CurrentLevelId = levelId;
			// Level ids start at 1 and LevelScenes starts at 0, so level 1 loads LevelScenes[0].
			string sceneId = MySceneManager.LevelScenes [levelId - 1];
            if (levelId == 5)
            {
                
            }
            MySceneManager.Instance.replaceSceneNoAds(sceneId, true,1.5f);
		}
    }

	IEnumerator checkLevelComplete()
	{
		yield return new WaitForSeconds(2f);
		// Waits 2 s, then records completion with the value 1.
		if (m_toCompleteId>0) {
			GameData.Instance.completeLevel(m_toCompleteId,1);
		}
	}




    
}
