/*
 * Runs one spa level. It plays an intro in which the scene zooms in, hidden items pop up one by
 * one and a dialog plays, and then it shows the tool plate. After that it reacts to callbacks from
 * tool components such as bubble, squeeze, seaweed, mask and cream tools, swapping tools and
 * advancing stages. Counters and flags kept in fields decide when a stage is done. The order of
 * calls matters: Start caches the pop-up colliders before levelClassFinish starts the intro. Every
 * stage ends in checkToolFinish, which leaves for the Map scene once tool1 to tool5 all report
 * toolFinished.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;


public class SpaContent : MonoBehaviour
{
    public SpaUIManager _UICanver;
    public ToolsPlate toolsPlate;
    public Animator _skeEm;
    public Transform _poxsss;
    /// <summary>
    /// Filled in preHide with every Collider2D under _poxsss. Its length sets how many pop-ups
    /// playStory staggers and when showPoxvo ends the intro.
    /// </summary>
    Collider2D[] colliderPoxs;
    /// <summary>
    /// Counts finished pop-up tweens and is never reset. The intro zoom-out fires only when it
    /// equals colliderPoxs.Length.
    /// </summary>
    private int _showdNum = 0;
    public Spine.Unity.SkeletonAnimation _skedialog;
    public SecondTools secondTools;
    public Transform _maskBrushPath;
    public CreamsContral _creams;
    FingerTips m_fingerTips;
    /// <summary>
    /// Counts squeeze completions from tool2FinishOnce, so the ouch sound can be limited to
    /// particular calls.
    /// </summary>
    int _tool2finishtimes = 0;
    /// <summary>
    /// Counts seaweed placements. The finger hint and plate hiding react only when it reaches
    /// exactly 4.
    /// </summary>
    int _placeonce = 0;
    /// <summary>
    /// Counts caught sprites. Tool3 completes only on exactly the fourth catch.
    /// </summary>
    int _catchNum = 0;
    public Transform _masksZone;
    MaskTool _Masktool;
    /// <summary>
    /// Blocks the praise sound from replaying until resetNeckVo clears it 2.6 s later.
    /// </summary>
    bool isbagVoplaying = false;
    /// <summary>
    /// Debounce for mask pasting. While it is true, further pastes are ignored until resetChanging
    /// clears it after 0.3 s.
    /// </summary>
    bool _ischanging = false;
    /// <summary>
    /// Created lazily on the first paste, then only reparented to each newly pasted mask.
    /// </summary>
    private GameObject _selectBorder;
    /// <summary>
    /// The texture-load callback reads this field when it runs, not the value it had when the load
    /// was requested.
    /// </summary>
    int maskindex;
    /// <summary>
    /// Set by onfinishBrushMask. OnMaskSelectPaster moves on to the clean tool only once this is
    /// true.
    /// </summary>
    bool _isfinishMaskbrush = false;
    public Animator _circleFingerTip;
    void Start()
    {
        preHide();
    }

    void preHide()
    {
        // Collapses every pop-up to scale zero so playStory can grow them back later. colliderPoxs
        // must be filled before playStory runs.
        colliderPoxs = _poxsss.GetComponentsInChildren<Collider2D>();
        for (int i = 0; i < colliderPoxs.Length; i++)
        {
            colliderPoxs[i].transform.localScale = Vector3.zero;
        }
        StartCoroutine(prehideDelay());
    }

    IEnumerator prehideDelay()
    {
        yield return new WaitForSeconds(0.1f);
    }

    public void beganGame()
    {
        LevelClassManager.StartPlay();
    }

    public void levelClassFinish()
    {
        // Waits 0.3 s before the intro zoom starts.
        StartCoroutine(beganShow());
    }

    

    IEnumerator beganShow()
    {
        yield return new WaitForSeconds(0.3f);
        beganPlay();
    }

    void beganPlay()
    {
        // Zooms the scene to 2x over 0.6 s while the character slides to x = 0. playStory runs
        // only after the zoom completes.
        transform.DOScale(new Vector3(2f,2f,1f),0.6f).OnComplete(playStory);
        _skeEm.transform.DOLocalMoveX(0f,0.6f);
    }

    void playStory()
    {
        float delayDuration = 0.7f;
        // Each pop-up i starts after 0.7 * i seconds. With three colliders they start at 0, 0.7
        // and 1.4 s, and each grows over 0.3 s.
        for(int i=0;i<colliderPoxs.Length;i++){
            colliderPoxs[i].transform.DOScale(Vector3.one,0.3f).SetDelay(delayDuration*i).OnComplete(showPoxvo);
        }
    }

    void showPoxvo()
    {
        _skeEm.Play("biaoqing1");
        _showdNum++;
        // Only the last completed pop-up triggers the zoom back to scale 1, after a 0.3 s delay,
        // followed by hideSelfmodel.
        if(_showdNum == colliderPoxs.Length)
        {
            transform.DOScale(Vector3.one,0.6f).SetDelay(0.3f).OnComplete(hideSelfmodel);
        }
    }

    void hideSelfmodel()
    {
        _skeEm.transform.DOLocalMoveX(10f,0.5f);
        // The dialog character waits 0.5 s, the same length as the main character's exit, before
        // sliding in.
        _skedialog.transform.DOLocalMoveX(0f,0.5f).SetDelay(0.5f).OnComplete(playDialog);
    }

    void playDialog()
    {
        DialogPopManager.Show("DialogConfigLevel_2",dialogFinish,dialogPlayCallB,dialogStopCallB);
    }

    void dialogPlayCallB(int step)
    {
        // Clears the previous step's animation first. Steps other than 1 and 2 therefore leave the
        // dialog character with no animation.
        _skedialog.state.ClearTracks();
        switch (step){
            case 1:
            _skedialog.state.SetAnimation(0,"lv2_1",false);
            break;
            case 2:
            _skedialog.state.SetAnimation(0,"lv2_2",false);
            break;
        }
    }

    void dialogStopCallB(int step)
    {
    }

    void dialogFinish()
    {
        _skedialog.transform.DOLocalMoveX(-8f,0.5f);
        // Reverses the dialog entrance: the dialog character leaves, then the main character
        // returns to x = 0.4, and the game UI appears.
        _skeEm.transform.DOLocalMoveX(0.4f,0.5f).SetDelay(0.5f).OnComplete(showGameUI);
    }

    void showGameUI()
    {
        UIButtonShow.ShowUIButton();
        toolsPlate.popTools();
        // Tool3 starts masked and undraggable. It is unlocked only by tool2AllFinish.
        prehideTools();
    }

    void prehideTools()
    {
        settool3Enable(false);
    }

    public void OnBubbleToolAdd(BubbleTool tool)
    {
        print("Add=="+tool.progress);   
    }

    public void OnBubbleToolAddComplete(BubbleTool tool)
    {
        print("finish");
        // If the scene is still zoomed (scale x above 1), it is reset to scale 1 at z = 50 before
        // the next tool appears.
        if(transform.localScale.x>1f)
        {
            transform.DOScale(new Vector3(1f,1f,1f),0.3f);
            transform.DOLocalMove(new Vector3(0f,0f,50f),0.3f);
        }
        BaseTool bubbleRemoveTool = _UICanver.getTool("tool1_1");        
        // Gives the remove tool the bubbles produced by this bubble tool so it works on the same
        // set.
        bubbleRemoveTool.GetComponent<BubbleRemoveTool>()._bubble = tool.bubbles;       
        StartCoroutine(enableTool1());
    }

    IEnumerator enableTool1()
    {
        yield return new WaitForSeconds(0.5f);
        
        BaseTool tool1 = _UICanver.getTool("tool1");
        // Swaps tool1 out: dragging is disabled, it shrinks, and it is deactivated when the tween
        // ends, while tool1_1 grows in.
        tool1.transform.GetComponent<UGUIDrag>().enabled = false;
        tool1.transform.DOScale(new Vector3(0f,0f,1f),0.4f).OnComplete(()=>{tool1.gameObject.SetActive(false);});
        showRemoveTool();
        hideFaceDirty();
    }

    void hideFaceDirty()
    {
        
    }
    void showRemoveTool()
    {
        BaseTool _removeTool = _UICanver.getTool("tool1_1");
        _removeTool.transform.DOScale(new Vector3(1f, 1f, 1f),0.4f);
    }

    
    
    public void OnBubbleRemoveComplete(BubbleRemoveTool tool)
    {
        AudioManager.Instance.PlaySoundEffect("Level_2/fresh",1f,0f);
        if(transform.localScale.x>1f)
        {
            transform.DOScale(new Vector3(1f,1f,1f),0.3f);
            transform.DOLocalMove(new Vector3(0f,0f,50f),0.3f);
        }
        StartCoroutine(hideTool1_1());
    }

    IEnumerator hideTool1_1()
    {
        yield return new WaitForSeconds(0.5f);
        BaseTool tool1_1 = _UICanver.getTool("tool1_1");
        // Reverse swap: tool1_1 shrinks and is deactivated, and tool1 is reactivated and regrown
        // before the completion check.
        tool1_1.transform.DOScale(new Vector3(0f,0f,1f),0.4f).OnComplete(()=>{tool1_1.gameObject.SetActive(false);});
        BaseTool tool1  = _UICanver.getTool("tool1");
        tool1.gameObject.SetActive(true);
        tool1.transform.DOScale(new Vector3(1f,1f,1f),0.4f);
        checkToolFinish();
    }
    
    
    
    public void tool2FinishOnce()
    {
        _tool2finishtimes++;
        // The ouch sound plays only on the 1st and 3rd squeeze. Calls 2, 4 and later get only the
        // squeeze sound.
        if(_tool2finishtimes == 1 || _tool2finishtimes ==3)
        {
            AudioManager.Instance.PlaySoundEffect("Level_2/ouch!",1f,0f);
        }
        
        AudioManager.Instance.PlaySoundEffect("Tools/squeeze",1f,0f);
        _skeEm.Play("biaoqing1");
    }
    public void tool2AllFinish()
    {
        // Tool3 is unlocked at once, while tool2 loses dragging only after the 0.5 s delay.
        StartCoroutine(enableTool2());
        settool3Enable();
    }

    IEnumerator enableTool2()
    {
        yield return new WaitForSeconds(0.5f);
        
        BaseTool tool2 = _UICanver.getTool("tool2");
        tool2.transform.GetComponent<UGUIDrag>().enabled = false;
        checkToolFinish();
        
    }

    void settool3Enable(bool tActive = true)
    {
        BaseTool tool3 = _UICanver.getTool("tool3");
        if(tool3!=null)
        {
            // true hides the Mask overlay and re-enables dragging unless the tool is locked. false
            // shows the overlay and always disables dragging. A missing tool3 is skipped.
            if(tActive)
            {
                tool3.transform.Find("Mask").gameObject.SetActive(false);
                if(!tool3.isToolLocked) tool3.GetComponent<UGUIDrag>().enabled = true;
            }else
            {
                tool3.transform.Find("Mask").gameObject.SetActive(true);
                tool3.GetComponent<UGUIDrag>().enabled = false;
            }
        }
    }

    public void onPlaceweedOnce(SeaWeedTool tool)
    {
        _placeonce ++;
        // On the fourth placement a single finger hint is created. It starts 0.3 units right of
        // Seaweed1 and moves 2.4 units down over 2 s, and the tool plate is hidden.
        if(_placeonce == 4)
        {
            if(tool.collidersContainer!=null)
            {
                if(m_fingerTips==null)
                {
                    m_fingerTips = FingerTips.Create(null);
                    Vector3 originPosition = tool.collidersContainer.Find("Seaweed1").transform.position+new Vector3(0.3f,0f,0f);
                    Vector3 targetPosition = originPosition - new Vector3(0f,2.4f,0f);
                    m_fingerTips.showTips(originPosition,targetPosition,2.0f);
                }
                toolsPlate.hideTools();
            }
        }
    }

    public void onCatchBegan()
    {
        // Starting a catch removes the seaweed hint, and clearing the field lets the null check in
        // onPlaceweedOnce pass again.
        if(m_fingerTips!=null)
        {
            Destroy(m_fingerTips.gameObject);
            m_fingerTips = null;
        }
    }

    public void onCatchSprite()
    {
        _catchNum++;
        // The fourth catch brings the plate back and completes tool3.
        if (_catchNum == 4)
        {
            toolsPlate.popTools();
            StartCoroutine(enableTool3());
        }
    }
    
    IEnumerator enableTool3()
    {
        // A zero wait still yields, so the rest runs on a later frame.
        yield return new WaitForSeconds(0f);
        
        BaseTool tool3 = _UICanver.getTool("tool3");
        // Marks tool3 finished before showToolParticles runs checkToolFinish, so tool3 counts as
        // done. Dragging is disabled 0.5 s later.
        tool3.finishTool();
        showToolParticles(transform.position);
        yield return new WaitForSeconds(0.5f);
        tool3.transform.GetComponent<UGUIDrag>().enabled = false;
    }
    
    private void showToolParticles(Vector3 pos)
    {
        GameObject fly = Instantiate(Resources.Load <GameObject>("1toolstar"));
        fly.transform.SetParent(GameObject.Find("/Canvas").transform,false);
        fly.transform.position = pos;
        AudioManager.Instance.PlaySoundEffect("UI/shiny",1f,0f);
        // The completion check for tools 3 and 5 happens here as well as in enableTool5, because
        // both stages call this through their finish paths.
        checkToolFinish();
        _skeEm.Play("daiji");
    }

    //挂面膜
    public void dressTool4ONHover()
    {
        
        // Hides the main plate and loads the mask picker. Each mask in the picker gets the shared
        // drop zone, a 1-based toolIndex and a paste handler.
        toolsPlate.hideTools();
        Transform psecondTool = secondTools.loadSecondTools("Spa2ndTools/SpaMask");
        ToolsImageLoader tImageLoader =  psecondTool.GetComponent<ToolsImageLoader>();
        tImageLoader.OnSelectItem += OnMaskSelectPaster;
        CollisionClickTool[] tmasks = psecondTool.GetComponentsInChildren<CollisionClickTool>();
        for (int i = 0; i < tmasks.Length; i++)
        {
            CollisionClickTool _mask = tmasks[i];
            _mask.collidersContainer = _masksZone;
            _mask.updateContainer();
            _mask.toolIndex = i + 1;
            _mask.OnPastered += onMaskPastered;           
            if(i%2==1)
            {
                // Masks at odd i, which have toolIndex 2, 4 and so on, are locked behind a
                // decoration store item.
                string id = _UICanver.get2ndToolLockId(_mask);
                _UICanver.lockTool(_mask, id, StoreManager.MiniStoreType.DECORATION);
            }
        }
        secondTools.popTools();
        // Slides the brush path in with an overshoot ease after 0.3 s and caches its MaskTool for
        // texture changes.
        _maskBrushPath.DOLocalMoveX(-140f,0.5f).SetDelay(0.3f).SetEase(Ease.OutBack);
        _Masktool = _maskBrushPath.GetComponentInChildren<MaskTool>();
        AudioManager.Instance.PlaySoundEffect("Level_2/choose your favourite color", 1f, 0f);
    }
    
    public void onMaskPastered(CollisionClickTool tool,Collider2D col)
    {
        if(!_ischanging)
        {
            _ischanging = true;
            if(_selectBorder)
            {
                _selectBorder.transform.SetParent(tool.transform);
                _selectBorder.transform.localScale = new Vector3(1f,1f,1f);
                _selectBorder.transform.localPosition = new Vector3(0f,0f,0f);
            }else
            {
                Sprite sprite = Resources.Load<Sprite>("border_");
                _selectBorder = new GameObject("border_");
                _selectBorder.AddComponent<UnityEngine.UI.Image>().sprite = sprite;
                _selectBorder.transform.SetParent(tool.transform);
                _selectBorder.transform.localScale = new Vector3(1f,1f,1f);
                _selectBorder.transform.localPosition = new Vector3(0f,0f,0f);
            }
            maskindex = tool.toolIndex;
            // Loads the texture named after the mask index, so toolIndex 3 loads L2Spa/3.png. It
            // is applied only if the load returns an object.
            ResourcesLoader.Instance.loadStreamingAssets<Texture2D>("L2Spa/"+maskindex+".png",(obj)=>{
                if(obj!=null)
                {
                    _Masktool.ChangeTextureWith( obj as Texture2D ,maskindex);
                }
            });
            if(!isbagVoplaying)
            {
                isbagVoplaying = true;
                AudioManager.Instance.PlaySoundEffect("Level_5/wow, perfect",1f,0f);
                StartCoroutine(resetNeckVo());
            }
            StartCoroutine(resetChanging());
        }
    }

    IEnumerator resetNeckVo()
    {
        yield return new WaitForSeconds(2.6f);
        isbagVoplaying = false;
    }

    IEnumerator resetChanging()
    {
        yield return new WaitForSeconds(0.3f);
        _ischanging = false;
    }

    void OnMaskSelectPaster()
    {
        secondTools.hideTools();
        toolsPlate.popTools();
        // Re-enables every collider in the mask zone when the picker closes.
        Collider2D[] collider2Ds = _masksZone.GetComponentsInChildren<Collider2D>();
        foreach(Collider2D cols in collider2Ds)
        {
            cols.enabled = true;
        }
        // If brushing is not finished yet, picking only returns to the main plate.
        if(_isfinishMaskbrush)
        {
            _maskBrushPath.DOLocalMoveX(100f,0.5f);
            StartCoroutine(enableTool4());
        }
    }
    
    IEnumerator enableTool4()
    {
        yield return new WaitForSeconds(0.5f);
        
        BaseTool tool4 = _UICanver.getTool("tool4");
        tool4.transform.GetComponent<UGUIDrag>().enabled = false;
        // Same swap pattern as tool1: tool4 is shrunk and deactivated, tool4_1 grows in, and its
        // clean-check data is reset.
        tool4.transform.DOScale(new Vector3(0f,0f,1f),0.4f).OnComplete(()=>{tool4.gameObject.SetActive(false);});
        showMaskCleanTool();
    }

    void showMaskCleanTool()
    {
        BaseTool _removeTool = _UICanver.getTool("tool4_1");
        _removeTool.transform.DOScale(new Vector3(1f, 1f, 1f),0.4f);
        _removeTool.transform.GetComponent<MaskCleanTool>().reseatCheckData();
    }

    public void onfinishBrushMask()
    {
        // Lets the picker show its select button once brushing is done, if the picker is loaded.
        ToolsImageLoader tImageLoader =  secondTools.GetComponentInChildren<ToolsImageLoader>();
        if(tImageLoader!=null)
        {
            tImageLoader.showSelectBtn();
        }
        _isfinishMaskbrush = true;
    }
    public void onfinishMaskClean()
    {
        AudioManager.Instance.PlaySoundEffect("Level_2/fresh",1f,0f);
        BaseTool tool4 = _UICanver.getTool("tool4");
        // Tool4 is marked finished before the swap back, so the checkToolFinish in hideTool4_1
        // counts it.
        tool4.finishTool();
        StartCoroutine(hideTool4_1());
    }
    IEnumerator hideTool4_1()
    {
        yield return new WaitForSeconds(0.7f);
        BaseTool tool4_1 = _UICanver.getTool("tool4_1");
        tool4_1.transform.DOScale(Vector3.zero,0.4f).OnComplete(()=>{tool4_1.gameObject.SetActive(false);});
        BaseTool tool4  = _UICanver.getTool("tool4");
        tool4.gameObject.SetActive(true);
        tool4.transform.DOScale(Vector3.one,0.4f);
        checkToolFinish();
    }
    
    
    public void ontool5halfFinish()
    {
        // Halfway through the cream stage the character fades out of its animation, cream hover
        // targets and their colliders are enabled, and the plate is hidden.
        _skeEm.CrossFade("None",0.35f);
        CreamFingerHover[] creamFingerHovers = _creams.GetComponentsInChildren<CreamFingerHover>();
        foreach(CreamFingerHover ctrl in creamFingerHovers)
        {
            ctrl.setFingerTouchEnable(true);
            ctrl.GetComponent<BoxCollider2D>().enabled = true;
        }
        toolsPlate.hideTools();
        _creams.showProgress();
        // Subscribes to the cream controller's finish event so tool5AllFinish completes the stage.
        _creams._finishAction += tool5AllFinish;
        
        // The circle hint starts its animation only after its 0.5 s grow-in finishes.
        _circleFingerTip.transform.DOScale(Vector3.one,0.5f).OnComplete(()=>{
            _circleFingerTip.Play("fingerCircle");
        });
    }

    public void removeCircleFingertips()
    {
        if(_circleFingerTip!=null)
        {
            _circleFingerTip.speed = 0;
            // Killing the tweens first stops the grow-in's OnComplete from restarting the
            // animation. Nulling the field makes later calls do nothing.
            _circleFingerTip.transform.DOKill();
            _circleFingerTip.transform.DOScale(Vector3.zero,0.4f);
            _circleFingerTip = null;
        }
    }
    
    void tool5AllFinish()
    {
        _skeEm.CrossFade("daiji",0.35f);
        toolsPlate.popTools();
        StartCoroutine(enableTool5());
    }
    
    IEnumerator enableTool5()
    {
        
        yield return new WaitForSeconds(0f);
        
        BaseTool tool5 = _UICanver.getTool("tool5");
        tool5.finishTool();
        yield return new WaitForSeconds(0.5f);
        tool5.transform.GetComponent<UGUIDrag>().enabled = false;
        checkToolFinish();
    }
    private void checkToolFinish()
    {
        bool bfinished = true;
        // Checks tool1 to tool5 by name, and all five must report toolFinished. This runs after
        // every stage, so whichever stage finishes last ends the level.
        for (int i = 1; i < 6; i++)
        {
            BaseTool basetool = _UICanver.getTool("tool" + i);
            if (!basetool.toolFinished)
            {
                bfinished = false;
            }
        }
        
        if(bfinished)
        {
            // Hides the plate after 0.3 s and the UI buttons before the delayed exit.
            toolsPlate.hideTools(0.3f);
            UIButtonShow.HideUIButton();
            LevelAllFinish();
        }
        
    }

    void LevelAllFinish()
    {
            StartCoroutine(levelFinish());
    }

    IEnumerator levelFinish()
    {
        // After 2.3 s it shows the finish particles, stores the character position for the current
        // level and replaces the scene with Map.
        yield return new WaitForSeconds(2.3f);
        showParticlesLevel(transform.position);
        
        GameData.Instance.setCharacterPosition(GameData.Instance.CurrentLevelId);
        
        MySceneManager.Instance.replaceSceneNoAds("Map", true, 1.9f);

        AudioManager.Instance.PlaySoundEffect("UI/theStarsFlash", 1f, 0f);
    }
    protected void showParticlesLevel(Vector3 pos)
    {
        GameObject fly = Instantiate(Resources.Load <GameObject>("particles_finishlevel"));
        // The particles are parented under the root Canvas, keeping their prefab-local transform.
        fly.transform.SetParent(GameObject.Find("/Canvas").transform,false);
    }
}
