/*
 * Runs a makeup level around an animated model: at start the model is shrunk, parked to the side
 * and given new hair textures, and once the level class finishes it slides in for a dialog, slides
 * out, and returns at full size before the main tool plate pops up. Finishing a main paint tool
 * hides that plate and fills a second-tool panel with "Makeup" atlas sprites whose names start
 * with the tool's _2ndtoolname. Pasting one of those routes by name prefix to an update method
 * that clears the matching painters, loads textures from streaming assets and stamps them on. The
 * flags _ischanging and _play2ndtoolvo are shared across paste handlers to throttle repeated
 * pastes and voice lines. Confirming a choice returns to the main plate, and the next button or
 * checkMakeFinish ends the level and returns to the Map scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class L6MakeDressScene : MonoBehaviour {
    public L6MakeDressUi _l6UI;
    public ToolsPlate _makeToolsPlate;

    public Animator _makeModel;
    /// <summary>
    /// Local position the model had in the scene before preHide moved it; modeltoPlay tweens back
    /// to it.
    /// </summary>
    Vector3 _makemodelPos;
    Transform _brDialogHead;
    /// <summary>
    /// Pool of icon instances reused by getTempIcon; slot index i always maps to the i-th entry,
    /// and the list only grows.
    /// </summary>
    protected List<Transform> _2ndToolIcons = new List<Transform>();
    public SecondTools secondTools;
    /// <summary>
    /// Created on the first paste and only reparented afterwards, so at most one selection border
    /// exists at a time.
    /// </summary>
    private GameObject _selectBorder;
    public Transform eyeShadowZone;
    public Transform eyeLashZone;
    public GameObject lipstick_2;
    private FingerTips m_fingerTips;
    public UIButtonDown _nextbtn;
    #region  Tools背景合图
    /// <summary>
    /// Material handed to ChangeSpriteMesh along with each hair texture.
    /// </summary>
    public Material _mutileAlphaMat;

    #endregion
    void Start() {
        preHide();
    }
    /// <summary>
    /// Hands control to LevelClassManager; the scene carries on only when levelClassFinish is
    /// called.
    /// </summary>
    public void beganGame() {
        LevelClassManager.StartPlay();

    }


    public void levelClassFinish() {
        StartCoroutine(beganShow());
    }
    /// <summary>
    /// 预先隐藏一些东西
    /// </summary>
    void preHide() {
        // Must be read before the position below is overwritten, or the return point used by
        // modeltoPlay is lost.
        _makemodelPos = _makeModel.transform.localPosition;
        _makeModel.transform.localScale = new Vector3(0.4f, 0.4f, 1f);
        // Parks the model at x 10.43; dialogDressModel later slides it in to x 0.43.
        _makeModel.transform.localPosition = new Vector3(10.43f, 3.77f, -0.1f);
        _makeModel.Play("daiji");
        StartCoroutine(delaychangeTexModel());
        // The next button skips the tools and ends the level directly.
        _nextbtn.AddListener(nextBtnclick);
    }
    void nextBtnclick(GameObject obj) {

        // Disabled first so a second click cannot start another levelFinish coroutine and scene
        // change.
        _nextbtn.enabled = false;
        LevelAllFinish();
    }
    IEnumerator delaychangeTexModel() {
        // Hair textures are swapped 0.2 s after start; each load reports through a callback, and a
        // null result leaves that slot's current sprite in place.
        yield return new WaitForSeconds(0.2f);
        ResourcesLoader.Instance.loadStreamingAssets<Texture2D>("L5Hair/Hair_1/0_0.png", (obj) => {
            if (obj != null) {
                _makeModel.GetComponent<Bones2D.Armature>().ChangeSpriteMesh("hair_hair_1", obj as Texture2D, _mutileAlphaMat);
            }
        });
        ResourcesLoader.Instance.loadStreamingAssets<Texture2D>("L5Hair/Hair_2/0_0.png", (obj) => {
            if (obj != null) {
                _makeModel.GetComponent<Bones2D.Armature>().ChangeSpriteMesh("hair_hair_2", obj as Texture2D, _mutileAlphaMat);
            }
        });
    }
    IEnumerator beganShow() {

        yield return new WaitForSeconds(0.4f);
        dialogDressModel();
    }
    void dialogDressModel() {
        lipstick_2.gameObject.SetActive(false);
        // The dialog only opens after the 0.6 s slide completes; dialogFinish runs when the whole
        // dialog is done, and dialogPlayCallB runs as each step starts.
        _makeModel.transform.DOLocalMoveX(0.43f, 0.6f).OnComplete(() => {
            DialogPopManager.Show("DialogConfigLevel_3", dialogFinish, dialogPlayCallB, dialogStopCallB);
        });
    }
    /// <summary>
    /// Only step 1 changes the animation, to "lv3"; every other step keeps whatever is playing.
    /// </summary>
    void dialogPlayCallB(int step) {
        switch (step) {
            case 1:
                _makeModel.Play("lv3");
                break;
        }
    }
    void dialogStopCallB(int step) { }
    void dialogFinish() {
        hideMakemodel();
    }
    void hideMakemodel() {
        // Slides the model out to x 10 before resizing it, so the size change happens off to the
        // side.
        _makeModel.transform.DOLocalMoveX(10f, 0.6f).OnComplete(() => {
            _makeModel.Play("daiji_back");
            modeltoPlay();
        });
    }
    void modeltoPlay() {
        // Doubles the intro scale of 0.4 and snaps y to the saved y, so from (10, y0, -0.1) the
        // 0.6 s tween back to _makemodelPos runs mostly along x.
        _makeModel.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
        Vector3 tempv = _makeModel.transform.localPosition;
        _makeModel.transform.localPosition = new Vector3(tempv.x, _makemodelPos.y, tempv.z);
        _makeModel.transform.DOLocalMove(_makemodelPos, 0.6f).OnComplete(beganPlay);
    }
    void beganPlay() {
        UIButtonShow.ShowUIButton();
        _makeToolsPlate.popTools();
    }
    private void changeMakeSlotTex(string slotName, string texPath) {
        ResourcesLoader.Instance.loadStreamingAssets<Texture2D>(texPath, (obj) => {
        });
    }
    /// <summary>
    /// 示现关闭眼睛；
    /// </summary>
    public void onmodelCloseEye() {
        // Plays the "bi" state on the model.
        _makeModel.Play("bi");
    }
    /// <summary>
    /// 示现打开眼睛
    /// </summary>
    public void onmodelOpenEye() {
        StartCoroutine(delaycheckDragBack());
    }
    /// <summary>
    /// Waits 0.15 s, then returns to idle only if no main tool is waiting on its second tools;
    /// while _hovertool is set the model keeps its current state.
    /// </summary>
    IEnumerator delaycheckDragBack() {
        yield return new WaitForSeconds(0.15f);
        if (_hovertool == null) {
            _makeModel.Play("daiji_back");
        }
    }
    /// <summary>
    /// Main tool whose second tools are on screen; set in onToolPaintFinish and cleared in
    /// OnEyeShadowSelectPaster.
    /// </summary>
    PaintOnceTool _hovertool;
    /// <summary>
    /// 主工具结束；出现子工具
    /// </summary>
    public void onToolPaintFinish(PaintOnceTool toolbase) {
        // The main plate is hidden while second tools are shown and popped again on confirm.
        _makeToolsPlate.hideTools(0);
        _hovertool = toolbase;
        Transform secondtoor = secondTools.loadSecondTools("Hair2nd/Count10");
        ToolsImageLoader tkloader = secondtoor.GetComponent<ToolsImageLoader>();
        // The panel's select button leads to OnEyeShadowSelectPaster, which finishes _hovertool.
        tkloader.OnSelectItem += OnEyeShadowSelectPaster;
        //获取是哪个Tool要求的子工具
        string tmm = toolbase._2ndtoolname;
        // Sprites are indexed by slot below, so there must be at least as many matching atlas
        // sprites as CollisionClickTool slots in the panel.
        List<Sprite> tools_sprites = get2ndToolsSprite(tmm);



        CollisionClickTool[] secondtools = secondtoor.GetComponentsInChildren<CollisionClickTool>();
        for (int i = 0; i < secondtools.Length; i++) {
            CollisionClickTool tool = secondtools[i];
            //改变图片；名字
            tool.tool_default_Image.sprite = tools_sprites[i];
            // For example, prefix "eyeshadow" and slot 3 give the name "eyeshadow3".
            tool.gameObject.name = tmm + i;
            //改变释放区域；
            tool.collidersContainer = eyeShadowZone;
            tool.updateContainer();
            // Indices are 1-based: slot 0 gets 1 and loads the "1.png" textures, and since the
            // stored indices start at 0 the first paste always loads.
            tool.toolIndex = i + 1;
            tool.OnPastered += onShadowPastered;

            // Odd slots (toolIndex 2, 4, 6 ...) are locked behind a DECORATION store item
            // identified by getSecondToolLockId.
            if (i % 2 == 1) {

                string idtag = _l6UI.getSecondToolLockId(tool);
                _l6UI.lockTool(tool, idtag, StoreManager.MiniStoreType.DECORATION);
            }



        }

        secondTools.popTools();

    }
    /// <summary>
    /// 在子工具中放置上贴纸
    /// </summary>
    public void onShadowPastered(CollisionClickTool tool, Collider2D col) {
        // While _ischanging is set, further pastes are ignored; resetChanging clears it 0.3 s
        // later, so rapid pastes count once.
        if (!_ischanging) {
            _ischanging = true;
            if (_selectBorder) {
                _selectBorder.transform.SetParent(tool.transform);
                _selectBorder.transform.localScale = new Vector3(1, 1, 1);
                _selectBorder.transform.localPosition = new Vector3(0, 0, 0);
            } else {

                // First paste only: builds the border from the "border_" sprite in Resources.
                Sprite sp = Resources.Load<Sprite>("border_");
                _selectBorder = new GameObject("border_");
                _selectBorder.AddComponent<Image>().sprite = sp;
                _selectBorder.transform.SetParent(tool.transform);
                _selectBorder.transform.localScale = new Vector3(1, 1, 1);
                _selectBorder.transform.localPosition = new Vector3(0, 0, 0);
            }

            // Shows the confirm button once something has been chosen.
            ToolsImageLoader tki = secondTools.GetComponentInChildren<ToolsImageLoader>();
            if (tki != null) { tki.showSelectBtn(); }


            // Routes by the tool's name prefix; a name matching none of the five prefixes only
            // moves the border.
            if (tool.toolName.StartsWith("eyeshadow")) {
                updateEyeShadowTex(tool.toolIndex);
            } else {
                if (tool.toolName.StartsWith("eyeline")) {
                    updateEyelinerTex(tool.toolIndex);
                } else {
                    if (tool.toolName.StartsWith("eyelash")) {
                        updateEyelashTex(tool.toolIndex);
                    } else {
                        if (tool.toolName.StartsWith("blush")) {
                            updateblushTex(tool.toolIndex);
                        } else {
                            if (tool.toolName.StartsWith("lipstick")) {
                                updateLipstickTex(tool.toolIndex);
                            }
                        }
                    }
                }
            }
            StartCoroutine(resetChanging());
            // The eyelash, blush and lipstick updates set this flag themselves when they play a
            // voice line, so here it mostly matters for eyeshadow and eyeliner, where it mutes the
            // other voice lines for the next 3.6 s.
            if (!_play2ndtoolvo) {
                _play2ndtoolvo = true;
                StartCoroutine(reset2ndToolVo());
            }

        }
    }
    //结眼影；
    private void OnEyeShadowSelectPaster() {
        // Confirm handler: hides the second tools, shows the main plate again, finishes the main
        // tool with particles, and resets it.
        secondTools.hideTools(0);
        _makeToolsPlate.popTools();
        toolFinish(_hovertool);
        // Only "tool1" sends the model back to the "daiji_back" state on confirm.
        if (_hovertool.name == "tool1") {
            _makeModel.Play("daiji_back");
        }
        _hovertool._checkers.Reset();
        // Cleared last, which lets delaycheckDragBack return the model to idle again.
        _hovertool = null;
    }

    void toolFinish(BaseTool toolt) {
        // Marks the tool finished and spawns star particles at this object's position.
        toolt.finishTool();
        showToolParticles(transform.position);
    }


    #region eyeShadow
    /// <summary>
    /// Visible painters; each is paired with a sibling painter ending in T that holds the loaded
    /// source texture and whose render texture is stamped on; the o ones use the "o" folder and the
    /// c ones the "c" folder.
    /// </summary>
    public RenderTexturePainter _eyeshadowPainter_o, _eyeshadowPainter_c;
    private RenderTexturePainter _eyeshadowPainter_o_t, _eyeshadowPainter_c_t;
    /// <summary>
    /// 0 means nothing applied yet; it also stops a repeat paste of the same slot from reloading
    /// and redrawing.
    /// </summary>
    private int _eyeshadowIndex = 0;
    /// <summary>
    /// 更新眼影
    /// </summary>
    void updateEyeShadowTex(int indext) {
        // Both T painters are looked up by name once, on first use; checking one suffices because
        // they are set together.
        if (_eyeshadowPainter_o_t == null) {
            _eyeshadowPainter_o_t = _eyeshadowPainter_o.transform.parent.Find("eyeshadowopenT").GetComponent<RenderTexturePainter>();
            _eyeshadowPainter_c_t = _eyeshadowPainter_c.transform.parent.Find("eyeshadowcolseT").GetComponent<RenderTexturePainter>();
        }
        if (_eyeshadowIndex != indext) {
            // Clears the old shade before the new textures arrive.
            _eyeshadowPainter_c.ClearCanvas();
            _eyeshadowPainter_o.ClearCanvas();
            ResourcesLoader.Instance.loadStreamingAssets<Texture2D>("L3Makeup/shadow/o/" + indext + ".png", (obj) => {
                if (obj != null) {
                    _eyeshadowPainter_o_t.sourceTexture = obj as Texture2D;
                }
            });
            // Only the c callback starts the drawing, and that coroutine stamps both the c and o
            // painters.
            ResourcesLoader.Instance.loadStreamingAssets<Texture2D>("L3Makeup/shadow/c/" + indext + ".png", (obj) => {
                if (obj != null) {
                    _eyeshadowPainter_c_t.sourceTexture = obj as Texture2D;
                    StartCoroutine(clickdrawShadow());

                }
            });
            // The index and the DressData "eyeshadow" entry are updated as soon as the loads are
            // started, without waiting for their callbacks.
            _eyeshadowIndex = indext;
            DressData.Instance.setData("eyeshadow", indext);
        }
    }
    IEnumerator clickdrawShadow() {
        // Defers the stamps to the end of the frame; each visible painter then draws the T
        // painter's render texture at the screen point of the T painter's world position with the
        // main camera.
        yield return new WaitForEndOfFrame();
        _eyeshadowPainter_c.ClickDraw(Camera.main.WorldToScreenPoint(_eyeshadowPainter_c_t.transform.position), Camera.main, _eyeshadowPainter_c_t.renderTexture, 1f,
                                        _eyeshadowPainter_c_t.canvasMat);
        _eyeshadowPainter_o.ClickDraw(Camera.main.WorldToScreenPoint(_eyeshadowPainter_o_t.transform.position), Camera.main, _eyeshadowPainter_o_t.renderTexture, 1f,
                                _eyeshadowPainter_o_t.canvasMat);
    }
    /// <summary>
    /// Plays "bi" 1.3 s after being started.
    /// </summary>
    IEnumerator delaycloseEyes() {
        yield return new WaitForSeconds(1.3f);
        _makeModel.Play("bi");
    }
    #endregion
    #region eyeLiner

    /// <summary>
    /// Same scheme as eyeshadow, using the "eyeline" folders and the eyelineopenT / eyelinecolseT
    /// siblings.
    /// </summary>
    public RenderTexturePainter _eyelinerPainter_o, _eyelinerPainter_c;
    private RenderTexturePainter _eyelinerPainter_o_t, _eyelinerPainter_c_t;
    private int _eyelinerIndex = 0;
    /// <summary>
    /// Shared by onShadowPastered and onItemPastered, so the 0.3 s lock covers both kinds of paste.
    /// </summary>
    bool _ischanging;
    /// <summary>
    /// 更新眼线
    /// </summary>
    void updateEyelinerTex(int indext) {
        if (_eyelinerPainter_o_t == null) {
            _eyelinerPainter_o_t = _eyelinerPainter_o.transform.parent.Find("eyelineopenT").GetComponent<RenderTexturePainter>();
            _eyelinerPainter_c_t = _eyelinerPainter_c.transform.parent.Find("eyelinecolseT").GetComponent<RenderTexturePainter>();
        }
        if (_eyelinerIndex != indext) {
            _eyelinerPainter_o.ClearCanvas();
            _eyelinerPainter_c.ClearCanvas();
            ResourcesLoader.Instance.loadStreamingAssets<Texture2D>("L3Makeup/eyeline/o/" + indext + ".png", (obj) => {
                if (obj != null) {
                    _eyelinerPainter_o_t.sourceTexture = obj as Texture2D;
                }
            });
            ResourcesLoader.Instance.loadStreamingAssets<Texture2D>("L3Makeup/eyeline/c/" + indext + ".png", (obj) => {
                if (obj != null) {
                    _eyelinerPainter_c_t.sourceTexture = obj as Texture2D;
                    StartCoroutine(clickdrawliner());

                }
            });
            _eyelinerIndex = indext;
            DressData.Instance.setData("eyeliner", indext);
        }
    }
    /// <summary>
    /// Stamps c then o, once the c texture has arrived.
    /// </summary>
    IEnumerator clickdrawliner() {
        yield return new WaitForEndOfFrame();
        _eyelinerPainter_c.ClickDraw(Camera.main.WorldToScreenPoint(_eyelinerPainter_c_t.transform.position), Camera.main, _eyelinerPainter_c_t.renderTexture, 1f,
                                        _eyelinerPainter_c_t.canvasMat);
        _eyelinerPainter_o.ClickDraw(Camera.main.WorldToScreenPoint(_eyelinerPainter_o_t.transform.position), Camera.main, _eyelinerPainter_o_t.renderTexture, 1f,
                                _eyelinerPainter_o_t.canvasMat);
    }


    /// <summary>
    /// True for 3.6 s after a voice line window opens; reset2ndToolVo clears it, giving at most one
    /// voice line per window.
    /// </summary>
    bool _play2ndtoolvo;//第1个2nd
    IEnumerator reset2ndToolVo() {
        yield return new WaitForSeconds(3.6f);
        _play2ndtoolvo = false;
    }
    IEnumerator resetChanging() {
        yield return new WaitForSeconds(0.3f);
        _ischanging = false;
    }
    #endregion
    #region eyelash
    public RenderTexturePainter _eyelashPainter_o, _eyelashPainter_c;
    private RenderTexturePainter _eyelashPainter_o_t, _eyelashPainter_c_t;
    private int _eyelashIndex = 0;
    /// <summary>
    /// Same scheme with the "eyelash" folders; unlike eyeshadow, the voice line below is also
    /// considered when the index did not change.
    /// </summary>
    void updateEyelashTex(int indext) {
        if (_eyelashPainter_o_t == null) {
            _eyelashPainter_o_t = _eyelashPainter_o.transform.parent.Find("eyelashopenT").GetComponent<RenderTexturePainter>();
            _eyelashPainter_c_t = _eyelashPainter_c.transform.parent.Find("eyelashcloseT").GetComponent<RenderTexturePainter>();
        }
        if (_eyelashIndex != indext) {
            _eyelashPainter_o.ClearCanvas();
            _eyelashPainter_c.ClearCanvas();
            ResourcesLoader.Instance.loadStreamingAssets<Texture2D>("L3Makeup/eyelash/o/" + indext + ".png", (obj) => {
                if (obj != null) {
                    _eyelashPainter_o_t.sourceTexture = obj as Texture2D;
                }
            });
            ResourcesLoader.Instance.loadStreamingAssets<Texture2D>("L3Makeup/eyelash/c/" + indext + ".png", (obj) => {
                if (obj != null) {
                    _eyelashPainter_c_t.sourceTexture = obj as Texture2D;
                    StartCoroutine(clickdrawlash());

                }
            });
            _eyelashIndex = indext;
            DressData.Instance.setData("eyelash", indext);

        }
        if (!_play2ndtoolvo) {
            _play2ndtoolvo = true;
            AudioManager.Instance.PlaySoundEffect("Level_3/I like this one!");
            StartCoroutine(reset2ndToolVo());
        }
    }
    IEnumerator clickdrawlash() {
        yield return new WaitForEndOfFrame();
        _eyelashPainter_o.ClickDraw(Camera.main.WorldToScreenPoint(_eyelashPainter_o_t.transform.position), Camera.main, _eyelashPainter_o_t.renderTexture, 1f,
                                                _eyelashPainter_o_t.canvasMat);
        _eyelashPainter_c.ClickDraw(Camera.main.WorldToScreenPoint(_eyelashPainter_c_t.transform.position), Camera.main, _eyelashPainter_c_t.renderTexture, 1f,
                                _eyelashPainter_c_t.canvasMat);
    }


    #endregion
    #region blush
    public RenderTexturePainter _blushPainter_o;
    private RenderTexturePainter _blushPainter_o_t;
    private int _blushIndex = 0;
    /// <summary>
    /// Blush uses a single painter and a folder without o/c subfolders, so it draws from its only
    /// callback.
    /// </summary>
    void updateblushTex(int indext) {
        if (_blushPainter_o_t == null) {
            _blushPainter_o_t = _blushPainter_o.transform.parent.Find("blushT").GetComponent<RenderTexturePainter>();
        }
        if (_blushIndex != indext) {
            _blushPainter_o.ClearCanvas();
            ResourcesLoader.Instance.loadStreamingAssets<Texture2D>("L3Makeup/blush/" + indext + ".png", (obj) => {
                if (obj != null) {
                    _blushPainter_o_t.sourceTexture = obj as Texture2D;
                    StartCoroutine(clickdrawblush());

                }
            });
            _blushIndex = indext;
            DressData.Instance.setData("blush", indext);

        }

        if (!_play2ndtoolvo) {
            _play2ndtoolvo = true;
            AudioManager.Instance.PlaySoundEffect("Level_3/You know what I want!");
            StartCoroutine(reset2ndToolVo());
        }
    }
    IEnumerator clickdrawblush() {
        yield return new WaitForEndOfFrame();
        _blushPainter_o.ClickDraw(Camera.main.WorldToScreenPoint(_blushPainter_o_t.transform.position), Camera.main, _blushPainter_o_t.renderTexture, 1f,
                                                _blushPainter_o_t.canvasMat);
    }
    #endregion
    #region lipstick
    /// <summary>
    /// Parallel arrays: _lipstickPainter[i] is drawn from _lipstickPainterT[i]; loops run over
    /// _lipstickPainterT.Length, so _lipstickPainter must be at least as long.
    /// </summary>
    public RenderTexturePainter[] _lipstickPainter;
    public RenderTexturePainter[] _lipstickPainterT;

    private int _lipsIndex = 0;
    /// <summary>
    /// Count of lipstick loads not yet called back; clickdrawlipstick waits for it to reach 0.
    /// </summary>
    private int _lipsToLoad = 0;
    void updateLipstickTex(int indext) {
        if (_lipsIndex != indext) {

            // For index 3 this is "/3.png", so the first T painter loads
            // "L3Makeup/lipstick/1/3.png", the second ".../2/3.png", and so on.
            string secondPath = "/" + indext + ".png";
            for (int i = 0; i < _lipstickPainterT.Length; i++) {
                _lipstickPainter[i].ClearCanvas();
                loadlipstickdata(i + 1, secondPath);
            }
            _lipsIndex = indext;
            DressData.Instance.setData("lipstick", indext);

            // Started at once; the coroutine itself waits for the pending loads to settle.
            StartCoroutine(clickdrawlipstick());

        }
        if (!_play2ndtoolvo) {
            _play2ndtoolvo = true;
            AudioManager.Instance.PlaySoundEffect("Level_3/You know what I want!");
            StartCoroutine(reset2ndToolVo());
        }
    }
    ///唇膏 
    void loadlipstickdata(int indextt, string scdnpath) {
        // Incremented before the load starts so the waiting loop cannot see 0 too early; the
        // callback decrements even on a null result, so a failed load does not stall drawing.
        _lipsToLoad++;
        ResourcesLoader.Instance.loadStreamingAssets<Texture2D>("L3Makeup/lipstick/" + indextt + scdnpath, (obj) => {
            if (obj != null) {
                _lipstickPainterT[indextt - 1].sourceTexture = obj as Texture2D;
            }
            _lipsToLoad--;
        });
    }

    IEnumerator clickdrawlipstick() {
        // Waits at least 0.15 s, then one frame at a time until every lipstick load has called
        // back, then stamps every pair.
        yield return new WaitForSeconds(0.15f);
        while (_lipsToLoad > 0) yield return null;
        for (int i = 0; i < _lipstickPainterT.Length; i++) {
            _lipstickPainter[i].ClickDraw(Camera.main.WorldToScreenPoint(_lipstickPainterT[i].transform.position), Camera.main, _lipstickPainterT[i].renderTexture, 1f,
                                                    _lipstickPainterT[i].canvasMat);
        }
    }
    #endregion
    /// <summary>
    /// After the delay, finishes the named tool if the UI knows it, shows stars at eyeShadowZone,
    /// then checks for level completion.
    /// </summary>
    IEnumerator delayFinish(string toolName, float delay) {
        yield return new WaitForSeconds(delay);

        var tool = _l6UI.getTool(toolName);
        if (tool != null) {
            tool.finishTool();
            showToolParticles(eyeShadowZone.position);
        }
        checkMakeFinish();
    }
    protected void showToolParticles(Vector3 pos) {
        // Parented under /Canvas without keeping world position, then placed at pos in world
        // space, followed by the "UI/shiny" sound.
        GameObject gobj = GameObject.Instantiate(Resources.Load<GameObject>("1toolstar"));
        gobj.transform.SetParent(GameObject.Find("/Canvas").transform, false);
        gobj.transform.position = pos;
        AudioManager.Instance.PlaySoundEffect("UI/shiny");
    }
    void checkMakeFinish() {
        var res = true;
        // Checks "tool1" to "tool5"; all five must be finished, and getTool must return a tool for
        // each name.
        for (int i = 1; i < 6; i++) {
            var tool = _l6UI.getTool("tool" + i);
            if (!tool.toolFinished) {
                res = false;
            }
        }
        if (res) {
            LevelAllFinish();
        }
    }
    /// <summary>
    /// Tools and UI buttons disappear at once; the scene change waits 1.6 s in levelFinish.
    /// </summary>
    void LevelAllFinish() {
        StartCoroutine(levelFinish());
        _makeToolsPlate.hideTools(0);
        secondTools.hideTools(0);
        UIButtonShow.HideUIButton();
    }
    IEnumerator levelFinish() {
        yield return new WaitForSeconds(1.6f);

        // Releases the "Makeup" atlas that get2ndToolsSprite reads from, so it must come after all
        // second tools are done.
        AtlasResourceManager.Instance.unloadAtlasResources("Makeup");
        showParticlesLevel(transform.position - Vector3.up);
        // Stores the character position for the current level, then replaces the scene with "Map"
        // and plays the stars sound.
        GameData.Instance.setCharacterPosition(GameData.Instance.CurrentLevelId);
        MySceneManager.Instance.replaceSceneNoAds("Map", true, 1.9f);
        AudioManager.Instance.PlaySoundEffect("UI/theStarsFlash");

    }
    /// <summary>
    /// 展示粒子;完成Level
    /// </summary>
    protected void showParticlesLevel(Vector3 pos) {
        // Spawns the level-finish particles under /Canvas.
        GameObject gobj = GameObject.Instantiate(Resources.Load<GameObject>("particles_finishlevel"));
        gobj.transform.SetParent(GameObject.Find("/Canvas").transform, false);
    }
    #region 2nd tools

    /// <summary>
    /// Second-tool list object, found on the first Load2ndTools call and reused afterwards.
    /// </summary>
    public GameObject _2ndToolPanelL;

    /// <summary>
    /// 右侧出现工具
    /// </summary>
    void Load2ndTools(string tType, System.Action OnSelectPaster, Transform _colliZone) {
        // Fills a scrolling list of second-tool icons from atlas sprites with the tType prefix,
        // wiring each one to drop on _colliZone.
        ToolsImageLoader loader;
        if (_2ndToolPanelL == null) {
            loader = secondTools.GetComponentInChildren<ToolsImageLoader>();
            _2ndToolPanelL = loader.gameObject;
            _2ndToolPanelL.SetActive(true);
        } else {
            _2ndToolPanelL.SetActive(true);
            loader = _2ndToolPanelL.GetComponent<ToolsImageLoader>();
            // On reuse the earlier handlers are dropped, so only the new OnSelectPaster runs on
            // select.
            loader.OnSelectItem = null;
        }
        List<Sprite> sprites = get2ndToolsSprite(tType);
        loader.OnSelectItem += OnSelectPaster;
        if (_SrollContent == null) {
            _SrollContent = loader.transform.Find("ScrollPanel/Viewport/Content");
        }
        if (_TempIcon == null) {
            _TempIcon = loader.transform.Find("TempIcon");
        }
        // Declared outside the loop so that after it i holds the number of icons used.
        int i = 0;
        for (; i < sprites.Count; i++) {
            Transform icon = getTempIcon(_SrollContent, i);
            icon.gameObject.SetActive(true);
            icon.name = sprites[i].name;
            var image = icon.Find("default").GetComponent<Image>();
            image.sprite = sprites[i];
            image.SetNativeSize();
            image.transform.localScale = Vector3.one;
            var clic = icon.GetComponent<CollisionClickTool>();
            //改变释放区域；
            clic.collidersContainer = _colliZone;
            clic.updateContainer();
            clic.toolIndex = i + 1;
            clic.OnPastered += onItemPastered;
            // Same odd-slot lock rule as in onToolPaintFinish.
            if (i % 2 == 1) {
                string idtag = _l6UI.getSecondToolLockId(clic);
                _l6UI.lockTool(clic, idtag, StoreManager.MiniStoreType.DECORATION);
            }
        }
        set2ndToolsContSize(i, false);
        hide2ndToolsUnuse(i);
    }
    Transform _TempIcon;
    Transform _SrollContent;
    /// <summary>
    /// Reuses pooled icons by index and clones the template only past the end of the pool; returns
    /// null without a template.
    /// </summary>
    Transform getTempIcon(Transform parent, int index) {
        if (_TempIcon != null) {
            Transform temp;
            if (index >= _2ndToolIcons.Count) {
                temp = GameObject.Instantiate(_TempIcon);
                temp.SetParent(parent);
                temp.localScale = Vector3.one;
                temp.localPosition = Vector3.zero;
                _2ndToolIcons.Add(temp);
            } else {
                temp = _2ndToolIcons[index];
            }
            return temp;
        }
        return null;
    }
    void set2ndToolsContSize(int indext, bool isPlayAnim = true) {
        RectTransform recto = _SrollContent.GetComponent<RectTransform>();
        if (recto) {
            Vector2 per = recto.sizeDelta;
            // Height = count × (icon height + spacing), e.g. 6 icons of height 100 with spacing 10
            // give 660.
            per.y = indext * (_TempIcon.GetComponent<RectTransform>().rect.height + _SrollContent.GetComponent<VerticalLayoutGroup>().spacing);
            recto.sizeDelta = per;
            // When animated, the content starts shifted up by its full height and slides back to y
            // 0 over 1 s.
            if (isPlayAnim) {
                Vector2 per_a = recto.anchoredPosition;
                per_a.y = per.y;
                recto.anchoredPosition = per_a;
                per_a.y = 0;

                recto.DOAnchorPos(per_a, 1);
            }
        }
    }
    /// <summary>
    /// Hides pooled icons from index on; with 10 pooled and 6 used, icons 6 to 9 are deactivated.
    /// </summary>
    protected void hide2ndToolsUnuse(int index) {
        for (; index < _2ndToolIcons.Count; index++) {
            _2ndToolIcons[index].gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Keeps atlas objects whose names start with tType, in atlas order; "eyeline" will not match
    /// "eyelash" names, but a shorter prefix such as "eye" would match both.
    /// </summary>
    List<Sprite> get2ndToolsSprite(string tType) {
        Object[] objs = AtlasResourceManager.Instance.getAtlasResource("Makeup");
        List<Sprite> sprites = new List<Sprite>();
        for (int i = 0; i < objs.Length; i++) {
            if (objs[i].name.StartsWith(tType)) {
                sprites.Add(objs[i] as Sprite);
            }
        }
        return sprites;

    }
    /// <summary>
    /// Same border and 0.3 s guard as onShadowPastered, but changes no texture and plays no voice
    /// line.
    /// </summary>
    public void onItemPastered(CollisionClickTool tool, Collider2D col) {
        if (!_ischanging) {
            _ischanging = true;
            if (_selectBorder) {
                _selectBorder.transform.SetParent(tool.transform);
                _selectBorder.transform.localScale = new Vector3(1, 1, 1);
                _selectBorder.transform.localPosition = new Vector3(0, 0, 0);
            } else {

                Sprite sp = Resources.Load<Sprite>("border_");
                _selectBorder = new GameObject("border_");
                _selectBorder.AddComponent<Image>().sprite = sp;
                _selectBorder.transform.SetParent(tool.transform);
                _selectBorder.transform.localScale = new Vector3(1, 1, 1);
                _selectBorder.transform.localPosition = new Vector3(0, 0, 0);
            }

            ToolsImageLoader tki = secondTools.GetComponentInChildren<ToolsImageLoader>();
            if (tki != null) { tki.showSelectBtn(); }

            StartCoroutine(resetChanging());
        }
    }
    #endregion
}
