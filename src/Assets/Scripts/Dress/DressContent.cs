/*
 * Runs a dress-up level for an animated Bones2D model. On start the model is moved aside, and
 * three steps run 0.1 s apart: the makeup stored in DressData is applied again, the dress meshes
 * are blanked, and the hair textures are loaded. After levelClassFinish the model tweens back, a
 * dialog plays, and the tool plate opens. Each of five main tools opens a second panel; pasting
 * one of its CollisionClickTool items stores a 1-based choice in DressData and reloads the
 * matching sprite or armature mesh, while the shared _ischanging and _play2ndtoolvo flags throttle
 * pastes and voice lines. The next button hides the UI, loads the Map scene and moves
 * DressData.unDestroyData objects under a persistent root.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Bones2D;
using System;


public class DressContent : MonoBehaviour {
    public DressUIManger _ui;
    public Animator _model;
    /// <summary>
    /// Local position the model had in the scene, captured in prehide before the model is shifted
    /// to x 10; dialogDressModel tweens the model back to it.
    /// </summary>
    private Vector3 _modelPos;
    /// <summary>
    /// Cached in prehide. Every ChangeSpriteMesh call for dress, hair, tail and fin goes through
    /// it, so prehide must run before setMakeDataTo and any paste handler.
    /// </summary>
    private Armature _modelArmature;
    /// <summary>
    /// Written into both dress slots by prehideDress, so no dress shows until updateDressSprite
    /// replaces those slots.
    /// </summary>
    public Texture2D _emptySkin;
    public GameObject lipstick_2;
    public GameObject _hidemouth;

    public Transform[] _changeData;

    //eyeshadow eyeliner eyelash blush
    public SpriteRenderer[] _makeLipstick;
    public SpriteRenderer _makeBlush;
    /// <summary>
    /// Eyeshadow, eyeliner and eyelash arrays each need two entries: [0] takes the sprite from the
    /// "o" folder and [1] the one from the "c" folder.
    /// </summary>
    public SpriteRenderer[] _makeEyeshadow;
    public SpriteRenderer[] _makeEyeliner;
    public SpriteRenderer[] _makeEyelash;

    public ToolsPlate _toolsPlate;

    public SecondTools secondTools;
    /// <summary>
    /// One border object shared by all five categories. It is created on the first paste and then
    /// reparented to whichever item was pasted last, so only one item ever shows it.
    /// </summary>
    private GameObject _selectBorder;
    public UIButtonDown _nextBtn;

    /// <summary>
    /// Current choice per category. Starting at 255 means the first hover, which compares against
    /// 1, always writes choice 1 to DressData and loads it.
    /// </summary>
    private int _dressdata = 255;
    private int _taildata = 255;
    private int _findata = 255;
    private int _bagdata = 255;

    /// <summary>
    /// Debounce flag. It is set on an accepted paste and cleared 0.3 s later by resetChanging;
    /// pastes in between are ignored completely.
    /// </summary>
    private bool _ischanging;
    /// <summary>
    /// Voice throttle shared by all categories. It is set on a paste and cleared 3.6 s later by
    /// reset2ndToolVo, so at most one voice line starts per window.
    /// </summary>
    private bool _play2ndtoolvo;

    public SpriteRenderer _topsprite;
    public Transform topZone;
    /// <summary>
    /// Unlike the other choice fields this starts at 0, not 255. The first tool1 hover still
    /// differs from 1 and so stores and loads choice 1.
    /// </summary>
    private int _topdata;

    public Transform dressZone;

    /// <summary>
    /// Material passed to ChangeSpriteMesh for the hair, tail and fin meshes; the dress meshes get
    /// null instead.
    /// </summary>
    public Material _matailmuiltAlpha;

    public Transform tailZone;

    public Transform finZone;

    public Transform bagZone;
    /// <summary>
    /// Looked up on bagZone in tool5ONHover; updateBagSprite writes through it, so a bag update
    /// only works after that hover has run.
    /// </summary>
    private SpriteRenderer _changeBagSprite;

    // Use this for initialization
    void Start () {
        prehide();
    }

    /// <summary>
    /// Stores the model's start position, parks it at x 10 with the same y and z, caches the
    /// Armature, then starts the delayed makeup, dress and hair setup.
    /// </summary>
    private void prehide()
    {
        _modelPos = _model.transform.localPosition;
        _model.transform.localPosition = new Vector3(10.0f,_modelPos.y,_modelPos.z);
        _modelArmature = _model.GetComponent<Armature>();

        StartCoroutine(setMakeDataTo());
    }

    /// <summary>
    /// Spreads the setup over three 0.1 s waits, in this order: makeup sprite requests, then
    /// blanking of the dress slots, then the hair textures.
    /// </summary>
    IEnumerator setMakeDataTo() {
        yield return new WaitForSeconds(0.1f);

        // Each makeup category is loaded only when DressData holds a value other than 255, which
        // the code treats as unset; unset categories keep their current sprites.
        if (DressData.Instance.getdata("eyeshadow") != 255){//eyeshadow
            addmakeEyeshadow();
        }

        if (DressData.Instance.getdata("eyeliner") != 255)
        {//eyeline
            addmakeEyeliner();
        }
        if (DressData.Instance.getdata("eyelash") != 255)
        {//eyelash
            addmakeEyelash();
        }
        if (DressData.Instance.getdata("blush") != 255)
        {//blush
            addmakeBlush();
        }
        if (DressData.Instance.getdata("lipstick") != 255)
        {//lipstick
            addmakeLipstick();
        }

        yield return new WaitForSeconds(0.1f);
        prehideDress();

        yield return new WaitForSeconds(0.1f);
        delaychangeTexModel();
    }

    /// <summary>
    /// Reads the stored index and requests two sprites. For example, index 3 loads
    /// "L3Makeup/shadow/o/3.png" into entry 0 and "L3Makeup/shadow/c/3.png" into entry 1. A null
    /// result leaves that renderer as it was.
    /// </summary>
    private void addmakeEyeshadow() {
        int index = DressData.Instance.getdata("eyeshadow");
        ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L3Makeup/shadow/o/" + index + ".png", delegate (UnityEngine.Object obj)
        {
            if (obj != null)
            {
                _makeEyeshadow[0].sprite = obj as Sprite;
            }
        });
        ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L3Makeup/shadow/c/" + index + ".png", delegate (UnityEngine.Object obj)
        {
            if (obj != null)
            {
                _makeEyeshadow[1].sprite = obj as Sprite;
            }
        });
    }

    /// <summary>
    /// Same two-sprite pattern as the eyeshadow, using the eyeline folders and the eyeliner index.
    /// </summary>
    private void addmakeEyeliner() {
        int index = DressData.Instance.getdata("eyeliner");

        ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L3Makeup/eyeline/o/" + index + ".png", delegate (UnityEngine.Object obj)
        {
            if (obj != null)
            {
                _makeEyeliner[0].sprite = obj as Sprite;
            }
        });
        ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L3Makeup/eyeline/c/" + index + ".png", delegate (UnityEngine.Object obj)
        {
            if (obj != null)
            {
                _makeEyeliner[1].sprite = obj as Sprite;
            }
        });
    }
    /// <summary>
    /// Same two-sprite pattern again, with the eyelash folders and index.
    /// </summary>
    private void addmakeEyelash(){
        int index = DressData.Instance.getdata("eyelash");
        ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L3Makeup/eyelash/o/" + index + ".png", delegate (UnityEngine.Object obj)
        {
            if (obj != null)
            {
                _makeEyelash[0].sprite = obj as Sprite;
            }
        });
        ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L3Makeup/eyelash/c/" + index + ".png", delegate (UnityEngine.Object obj)
        {
            if (obj != null)
            {
                _makeEyelash[1].sprite = obj as Sprite;
            }
        });
    }
    /// <summary>
    /// Blush has one renderer, so only a single sprite is requested: index 2 loads
    /// "L3Makeup/blush/2.png".
    /// </summary>
    private void addmakeBlush()
    {
        int index = DressData.Instance.getdata("blush");
        ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L3Makeup/blush/" + index + ".png", delegate (UnityEngine.Object obj)
        {
            if (obj != null)
            {
                _makeBlush.sprite = obj as Sprite;
            }
        });
    }
    /// <summary>
    /// Requests six layers for one lipstick index. For example, index 4 loads
    /// "L3Makeup/lipstick/1/4.png" through "L3Makeup/lipstick/6/4.png" into entries 0 to 5. Each
    /// callback checks for null on its own, so a missing layer does not block the others.
    /// </summary>
    private void addmakeLipstick() {
        int index = DressData.Instance.getdata("lipstick");
        ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L3Makeup/lipstick/1/" + index + ".png", delegate (UnityEngine.Object obj)
        {
            if (obj != null)
            {
                _makeLipstick[0].sprite = obj as Sprite;
            }
        });
        ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L3Makeup/lipstick/2/" + index + ".png", delegate (UnityEngine.Object obj)
        {
            if (obj != null)
            {
                _makeLipstick[1].sprite = obj as Sprite;
            }
        });
        ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L3Makeup/lipstick/3/" + index + ".png", delegate (UnityEngine.Object obj)
        {
            if (obj != null)
            {
                _makeLipstick[2].sprite = obj as Sprite;
            }
        });
        ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L3Makeup/lipstick/4/" + index + ".png", delegate (UnityEngine.Object obj)
        {
            if (obj != null)
            {
                _makeLipstick[3].sprite = obj as Sprite;
            }
        });
        ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L3Makeup/lipstick/5/" + index + ".png", delegate (UnityEngine.Object obj)
        {
            if (obj != null)
            {
                _makeLipstick[4].sprite = obj as Sprite;
            }
        });
        ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L3Makeup/lipstick/6/" + index + ".png", delegate (UnityEngine.Object obj)
        {
            if (obj != null)
            {
                _makeLipstick[5].sprite = obj as Sprite;
            }
        });
    }

    /// <summary>
    /// Loads 0_0.png for both hair slots with the multi-alpha material. The files are fixed and do
    /// not depend on DressData.
    /// </summary>
    private void delaychangeTexModel() {
        ResourcesLoader.Instance.loadStreamingAssets<Texture2D>("L5Hair/Hair_1/0_0.png", delegate (UnityEngine.Object obj)
        {
            if (obj != null)
            {
                _modelArmature.ChangeSpriteMesh("hair_hair_1", obj as Texture2D, _matailmuiltAlpha, true);
            }
        });
        ResourcesLoader.Instance.loadStreamingAssets<Texture2D>("L5Hair/Hair_2/0_0.png", delegate (UnityEngine.Object obj)
        {
            if (obj != null)
            {
                _modelArmature.ChangeSpriteMesh("hair_hair_2", obj as Texture2D, _matailmuiltAlpha, true);
            }
        });
    }

    /// <summary>
    /// Puts the empty texture with no material into both dress slots; updateDressSprite later fills
    /// the same two slot names.
    /// </summary>
    private void prehideDress() {
        _modelArmature.ChangeSpriteMesh("dress_dress_1", _emptySkin, null, true);
        _modelArmature.ChangeSpriteMesh("dress_dress_2", _emptySkin, null, true);
    }

    public void beganGame() {
        LevelClassManager.StartPlay();
    }
    /// <summary>
    /// Called when the class part of the level ends; it begins the show sequence.
    /// </summary>
    public void levelClassFinish() {
        StartCoroutine(beganShow());
    }

    /// <summary>
    /// Waits 0.4 s, hides lipstick_2, hooks up the next button and starts the model's entry and
    /// dialog.
    /// </summary>
    IEnumerator beganShow() {
        yield return new WaitForSeconds(0.4f);
        lipstick_2.gameObject.SetActive(false);

        // nextBtnclick is attached only here, so the level-end sequence becomes reachable only
        // after the show sequence starts.
        _nextBtn.AddListener(nextBtnclick);
        dialogDressModel();
    }
    /// <summary>
    /// Turns off the button component, then starts the level-end sequence.
    /// </summary>
    private void nextBtnclick(GameObject obj) {
        _nextBtn.enabled = false;
        LevelAllFinish();
    }

    /// <summary>
    /// The model plays "daiji" at once while the 0.6 s move back to _modelPos runs; the dialog
    /// opens only when the tween completes.
    /// </summary>
    private void dialogDressModel() {
        _model.transform.DOLocalMove(_modelPos, 0.6f).OnComplete(() => {
            DialogPopManager.Show("DialogConfigLevel_4", dialogFinish, dialogPlayCallB, dialogStopCallB);
        });
        _model.Play("daiji");
    }

    /// <summary>
    /// Dialog steps 1 and 2 switch the model to "lv4_1" and "lv4_2"; any other step leaves the
    /// current animation running.
    /// </summary>
    private void dialogPlayCallB(int step) {
        switch (step) {
            case 1:
                _model.Play("lv4_1");
                break;
            case 2:
                _model.Play("lv4_2");
                break;
        }
    }

    /// <summary>
    /// Any stop callback, whatever the step, hides _hidemouth.
    /// </summary>
    private void dialogStopCallB(int step) {
        _hidemouth.SetActive(false);
    }

    /// <summary>
    /// Returns the model to "daiji" and then shows the UI buttons and the tool plate.
    /// </summary>
    private void dialogFinish() {
        _model.Play("daiji");
        beganPlay();
    }

    private void beganPlay() {
        UIButtonShow.ShowUIButton();
        _toolsPlate.popTools();
    }

    /// <summary>
    /// Length of the voice-line throttle window.
    /// </summary>
    IEnumerator reset2ndToolVo() {
        yield return new WaitForSeconds(3.6f);
        _play2ndtoolvo = false;
    }

    /// <summary>
    /// Length of the paste debounce window.
    /// </summary>
    IEnumerator resetChanging() {
        yield return new WaitForSeconds(0.3f);
        _ischanging = false;
    }

    /// <summary>
    /// Hides the main plate and loads the "Dress2nd/Top" panel. Each item in it is wired to topZone
    /// and onTopPastered, then the panel is shown and choice 1 is applied if none is set yet.
    /// </summary>
    public void tool1ONHover() {//头饰
        _toolsPlate.hideTools(0.0f);

        //show secondTools //
        Transform _tool = secondTools.loadSecondTools("Dress2nd/Top");
        ToolsImageLoader _imgLoader = _tool.GetComponent<ToolsImageLoader>();
        _imgLoader.OnSelectItem += OnTopSelectPaster;

        //链接
        CollisionClickTool[] _clicktools = _tool.GetComponentsInChildren<CollisionClickTool>();
        // toolIndex is 1-based and becomes the file number in updateTopSprite. With six items, i 0
        // to 5 gives toolIndex 1 to 6.
        for (int i = 0; i < _clicktools.Length; ++i) {
            CollisionClickTool c = _clicktools[i];

            c.collidersContainer = topZone;
            c.updateContainer();
            c.toolIndex = i + 1;
            c.OnPastered += onTopPastered;
            // Every odd i is passed to lockTool, which means toolIndex 2, 4, 6 and so on. With six
            // items, i 1, 3 and 5 are locked.
            if (i%2 == 1)
            {
                string toolId = _ui.getSecondToolLockId(c);

                _ui.lockTool(c, toolId, StoreManager.MiniStoreType.DECORATION);
            }
            
        }
        secondTools.popTools();

        // The top panel plays its voice line when it opens. The other categories play theirs on
        // paste instead.
        AudioManager.Instance.PlaySoundEffect("Level_4/choose the most beautiful one for me");
        if (_topdata != 1)
        {
            _topdata = 1;
            DressData.Instance.setData("top",1);
            updateTopSprite(1);
        }
    }

    /// <summary>
    /// Accepts a paste only outside the 0.3 s debounce window. It moves the shared border onto the
    /// pasted item, shows the select button, and applies the choice only if it changed.
    /// </summary>
    public void onTopPastered(CollisionClickTool tool, Collider2D col)
    {
        if (!_ischanging)
        {
            _ischanging = true;

            //粘贴效果在这
            if (_selectBorder)
            {
                _selectBorder.transform.SetParent(tool.transform);
                _selectBorder.transform.localScale = new Vector3(1,1,1);
                _selectBorder.transform.localPosition = new Vector3(0, 0, 0);
            }
            else
            {
                // The border gets a UI Image with the "border_" sprite. It is parented to the item
                // with unit scale and zero local position, so it sits centred on the item.
                Sprite _spr = Resources.Load<Sprite>("border_");
                _selectBorder = new GameObject("border_");
                Image _im1 = _selectBorder.AddComponent<Image>();
                _im1.sprite = _spr;
                _selectBorder.transform.SetParent(tool.transform);
                _selectBorder.transform.localScale = new Vector3(1, 1, 1);
                _selectBorder.transform.localPosition = new Vector3(0, 0, 0);
            }

            // Looks up the panel's loader again rather than keeping a reference; showSelectBtn is
            // skipped if none is found.
            ToolsImageLoader img_ldr = secondTools.GetComponentInChildren<ToolsImageLoader>();
            if (img_ldr != null)
            {
                img_ldr.showSelectBtn();
            }
            // Repeated pastes of the same item skip the DressData write and the reload.
            if (_topdata != tool.toolIndex)
            {
                _topdata = tool.toolIndex;
                DressData.Instance.setData("top",tool.toolIndex);
                updateTopSprite(tool.toolIndex);
            }


            StartCoroutine(resetChanging());

            // A top paste sets the shared voice flag without playing a sound, so a voice line in
            // another category is suppressed for the next 3.6 s.
            if (!_play2ndtoolvo)
            {
                _play2ndtoolvo = true;
                StartCoroutine(reset2ndToolVo());
            }
        }
    }
    /// <summary>
    /// Loads "L4Dress/top/N.png" into _topsprite; for example, choice 3 loads "L4Dress/top/3.png".
    /// </summary>
    private void updateTopSprite(int indext)
    {
        ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L4Dress/top/" + indext + ".png", delegate (UnityEngine.Object obj)
        {
            if (obj != null)
            {
                _topsprite.sprite = obj as Sprite;
            }
        });
    }

    /// <summary>
    /// Confirming the choice closes the second panel, reopens the main plate, enables every
    /// Collider2D under topZone and schedules tool1's completion after 1.1 s.
    /// </summary>
    private void OnTopSelectPaster()
    {
        secondTools.hideTools(0.0f);
        _toolsPlate.popTools();
        
        Collider2D[] _colli = topZone.GetComponentsInChildren<Collider2D>();
        foreach (Collider2D c in _colli) {
            c.enabled = true;
        }

        StartCoroutine(delayFinish("tool1",1.1f));
    }

    /// <summary>
    /// Same wiring as tool1ONHover, with the "Dress2nd/Dress" panel, dressZone and the dress
    /// handlers; this hover plays no voice line.
    /// </summary>
    public void tool2ONHover()
    {//身体
        _toolsPlate.hideTools(0.0f);

        //show secondTools //
        Transform _tool = secondTools.loadSecondTools("Dress2nd/Dress");
        ToolsImageLoader _imgLoader = _tool.GetComponent<ToolsImageLoader>();
        _imgLoader.OnSelectItem += OnDressSelectPaster;

        //链接
        CollisionClickTool[] _clicktools = _tool.GetComponentsInChildren<CollisionClickTool>();
        for (int i = 0; i < _clicktools.Length; ++i)
        {
            CollisionClickTool c = _clicktools[i];

            c.collidersContainer = dressZone;
            c.updateContainer();
            c.toolIndex = i + 1;
            c.OnPastered += onDressPastered;
            if (i % 2 == 1)
            {
                string toolId = _ui.getSecondToolLockId(c);

                _ui.lockTool(c, toolId, StoreManager.MiniStoreType.DECORATION);
            }
        }
        secondTools.popTools();

        // The first hover puts dress 1 on the model right away, replacing the blank texture set by
        // prehideDress.
        if (_dressdata != 1) {
            _dressdata = 1;
            DressData.Instance.setData("dress",1);
            updateDressSprite(1);
        }
    }

    /// <summary>
    /// Same debounce, border and change check as onTopPastered; a change here stores "dress".
    /// </summary>
    public void onDressPastered(CollisionClickTool tool, Collider2D col)
    {
        if (!_ischanging)
        {
            _ischanging = true;

            //粘贴效果在这
            if (_selectBorder)
            {
                _selectBorder.transform.SetParent(tool.transform);
                _selectBorder.transform.localScale = new Vector3(1, 1, 1);
                _selectBorder.transform.localPosition = new Vector3(0, 0, 0);
            }
            else
            {
                Sprite _spr = Resources.Load<Sprite>("border_");
                _selectBorder = new GameObject("border_");
                Image _im1 = _selectBorder.AddComponent<Image>();
                _im1.sprite = _spr;
                _selectBorder.transform.SetParent(tool.transform);
                _selectBorder.transform.localScale = new Vector3(1, 1, 1);
                _selectBorder.transform.localPosition = new Vector3(0, 0, 0);
            }

            ToolsImageLoader img_ldr = secondTools.GetComponentInChildren<ToolsImageLoader>();
            if (img_ldr != null)
            {
                img_ldr.showSelectBtn();
            }
            if (_dressdata != tool.toolIndex)
            {
                _dressdata = tool.toolIndex;
                DressData.Instance.setData("dress",tool.toolIndex);
                updateDressSprite(tool.toolIndex);
            }
            


            StartCoroutine(resetChanging());

            // Unlike the top handler, this handler plays its voice line when the throttle is
            // clear.
            if (!_play2ndtoolvo)
            {
                _play2ndtoolvo = true;

                AudioManager.Instance.PlaySoundEffect("Level_4/love beautiful dresses!");

                StartCoroutine(reset2ndToolVo());
            }
        }
    }
    /// <summary>
    /// Loads two textures per dress. Choice 2 puts "L4Dress/dress/2_1.png" into dress_dress_1 and
    /// "L4Dress/dress/2_2.png" into dress_dress_2, both with a null material.
    /// </summary>
    private void updateDressSprite(int indext)
    {
        //dress_dress_1 dress_dress_2
        ResourcesLoader.Instance.loadStreamingAssets<Texture2D>("L4Dress/dress/" + indext + "_1.png", delegate (UnityEngine.Object obj)
        {
            if (obj != null)
            {
                _modelArmature.ChangeSpriteMesh("dress_dress_1", obj as Texture2D, null, true);
            }
        });
        ResourcesLoader.Instance.loadStreamingAssets<Texture2D>("L4Dress/dress/" + indext + "_2.png", delegate (UnityEngine.Object obj)
        {
            if (obj != null)
            {
                _modelArmature.ChangeSpriteMesh("dress_dress_2", obj as Texture2D, null, true);
            }
        });
    }
    
    /// <summary>
    /// Confirms the dress choice; tool2 is marked finished after 1.1 s.
    /// </summary>
    private void OnDressSelectPaster()
    {
        secondTools.hideTools(0.0f);
        _toolsPlate.popTools();

        Collider2D[] _colli = dressZone.GetComponentsInChildren<Collider2D>();
        foreach (Collider2D c in _colli)
        {
            c.enabled = true;
        }
        StartCoroutine(delayFinish("tool2", 1.1f));
    }

    /// <summary>
    /// Same wiring as the other hovers, with the "Dress2nd/Tail" panel and tailZone.
    /// </summary>
    public void tool3ONHover()
    {//尾巴
        _toolsPlate.hideTools(0.0f);

        //show secondTools //
        Transform _tool = secondTools.loadSecondTools("Dress2nd/Tail");
        ToolsImageLoader _imgLoader = _tool.GetComponent<ToolsImageLoader>();
        _imgLoader.OnSelectItem += OnTailSelectPaster;

        //链接
        CollisionClickTool[] _clicktools = _tool.GetComponentsInChildren<CollisionClickTool>();
        for (int i = 0; i < _clicktools.Length; ++i) {
            CollisionClickTool c = _clicktools[i];

            c.collidersContainer = tailZone;
            c.updateContainer();
            c.toolIndex = i + 1;
            c.OnPastered += onTailPastered;

            if (i % 2 == 1)
            {
                string toolId = _ui.getSecondToolLockId(c);

                _ui.lockTool(c, toolId, StoreManager.MiniStoreType.DECORATION);
            }
        }
        secondTools.popTools();

        if (_taildata != 1) {
            _taildata = 1;
            DressData.Instance.setData("tail",1);
            updateTailSprite(1);
        }
    }

    /// <summary>
    /// Tail version of the shared paste handler; a change stores "tail".
    /// </summary>
    public void onTailPastered(CollisionClickTool tool, Collider2D col)
    {
        if (!_ischanging)
        {
            _ischanging = true;

            //粘贴效果在这
            if (_selectBorder)
            {
                _selectBorder.transform.SetParent(tool.transform);
                _selectBorder.transform.localScale = new Vector3(1, 1, 1);
                _selectBorder.transform.localPosition = new Vector3(0, 0, 0);
            }
            else
            {
                Sprite _spr = Resources.Load<Sprite>("border_");
                _selectBorder = new GameObject("border_");
                Image _im1 = _selectBorder.AddComponent<Image>();
                _im1.sprite = _spr;
                _selectBorder.transform.SetParent(tool.transform);
                _selectBorder.transform.localScale = new Vector3(1, 1, 1);
                _selectBorder.transform.localPosition = new Vector3(0, 0, 0);
            }

            ToolsImageLoader img_ldr = secondTools.GetComponentInChildren<ToolsImageLoader>();
            if (img_ldr != null)
            {
                img_ldr.showSelectBtn();
            }

            if (_taildata != tool.toolIndex)
            {
                _taildata = tool.toolIndex;
                DressData.Instance.setData("tail",tool.toolIndex);
                updateTailSprite(tool.toolIndex);
            }



            StartCoroutine(resetChanging());

            if (!_play2ndtoolvo)
            {
                _play2ndtoolvo = true;

                AudioManager.Instance.PlaySoundEffect("Level_4/gorgeous!");

                StartCoroutine(reset2ndToolVo());
            }
        }
    }
    /// <summary>
    /// Loads "L4Dress/tail/N.png" into the dress_fish_1 mesh with the multi-alpha material.
    /// </summary>
    private void updateTailSprite(int indext)
    {
        ResourcesLoader.Instance.loadStreamingAssets<Texture2D>("L4Dress/tail/" + indext + ".png", delegate (UnityEngine.Object obj)
        {
            if (obj != null)
            {
                _modelArmature.ChangeSpriteMesh("dress_fish_1", obj as Texture2D, _matailmuiltAlpha, true);
            }
        });
    }
    
    /// <summary>
    /// Confirms the tail choice; tool3 is marked finished after 1.1 s.
    /// </summary>
    private void OnTailSelectPaster()
    {
        secondTools.hideTools(0.0f);
        _toolsPlate.popTools();

        Collider2D[] _colli = tailZone.GetComponentsInChildren<Collider2D>();
        foreach (Collider2D c in _colli)
        {
            c.enabled = true;
        }
        StartCoroutine(delayFinish("tool3", 1.1f));
    }

    /// <summary>
    /// Same wiring as the other hovers, with the "Dress2nd/Fin" panel and finZone.
    /// </summary>
    public void tool4ONHover()
    {//尾鳍
        _toolsPlate.hideTools(0.0f);

        //show secondTools //
        Transform _tool = secondTools.loadSecondTools("Dress2nd/Fin");
        ToolsImageLoader _imgLoader = _tool.GetComponent<ToolsImageLoader>();
        _imgLoader.OnSelectItem += OnFinSelectPaster;

        //链接
        CollisionClickTool[] _clicktools = _tool.GetComponentsInChildren<CollisionClickTool>();
        for (int i = 0; i < _clicktools.Length; ++i)
        {
            CollisionClickTool c = _clicktools[i];

            c.collidersContainer = finZone;
            c.updateContainer();
            c.toolIndex = i + 1;
            c.OnPastered += onFinPastered;
            if (i % 2 == 1)
            {
                string toolId = _ui.getSecondToolLockId(c);

                _ui.lockTool(c, toolId, StoreManager.MiniStoreType.DECORATION);
            }
        }
        secondTools.popTools();

        if (_findata != 1) {
            _findata = 1;
            DressData.Instance.setData("fin",1);
            updateFinSprite(1);
        }
    }

    /// <summary>
    /// Fin version of the shared paste handler; a change stores "fin".
    /// </summary>
    public void onFinPastered(CollisionClickTool tool, Collider2D col)
    {
        if (!_ischanging)
        {
            _ischanging = true;

            //粘贴效果在这
            if (_selectBorder)
            {
                _selectBorder.transform.SetParent(tool.transform);
                _selectBorder.transform.localScale = new Vector3(1, 1, 1);
                _selectBorder.transform.localPosition = new Vector3(0, 0, 0);
            }
            else
            {
                Sprite _spr = Resources.Load<Sprite>("border_");
                _selectBorder = new GameObject("border_");
                Image _im1 = _selectBorder.AddComponent<Image>();
                _im1.sprite = _spr;
                _selectBorder.transform.SetParent(tool.transform);
                _selectBorder.transform.localScale = new Vector3(1, 1, 1);
                _selectBorder.transform.localPosition = new Vector3(0, 0, 0);
            }

            ToolsImageLoader img_ldr = secondTools.GetComponentInChildren<ToolsImageLoader>();
            if (img_ldr != null)
            {
                img_ldr.showSelectBtn();
            }

            if (_findata != tool.toolIndex)
            {
                _findata = tool.toolIndex;
                DressData.Instance.setData("fin",tool.toolIndex);
                updateFinSprite(tool.toolIndex);
            }



            StartCoroutine(resetChanging());

            if (!_play2ndtoolvo)
            {
                _play2ndtoolvo = true;
                AudioManager.Instance.PlaySoundEffect("Level_4/new style for new start!");
                StartCoroutine(reset2ndToolVo());
            }
        }
    }
    /// <summary>
    /// Loads "L4Dress/fin/N.png" into the dress_fish_2 mesh with the multi-alpha material.
    /// </summary>
    private void updateFinSprite(int indext)
    {
        ResourcesLoader.Instance.loadStreamingAssets<Texture2D>("L4Dress/fin/" + indext + ".png", delegate (UnityEngine.Object obj)
        {
            if (obj != null)
            {
                _modelArmature.ChangeSpriteMesh("dress_fish_2", obj as Texture2D, _matailmuiltAlpha, true);
            }
        });
    }
    
    /// <summary>
    /// Confirms the fin choice; tool4 is marked finished after 1.1 s.
    /// </summary>
    private void OnFinSelectPaster()
    {
        secondTools.hideTools(0.0f);
        _toolsPlate.popTools();

        Collider2D[] _colli = finZone.GetComponentsInChildren<Collider2D>();
        foreach (Collider2D c in _colli)
        {
            c.enabled = true;
        }
        StartCoroutine(delayFinish("tool4",1.1f));
    }

    /// <summary>
    /// The bag hover also caches bagZone's SpriteRenderer before anything else, because
    /// updateBagSprite, including the call for choice 1 below, writes through it.
    /// </summary>
    public void tool5ONHover()
    {//气泡
        _toolsPlate.hideTools(0.0f);

        _changeBagSprite = bagZone.GetComponent<SpriteRenderer>();

        //show secondTools //
        Transform _tool = secondTools.loadSecondTools("Dress2nd/Bag");
        ToolsImageLoader _imgLoader = _tool.GetComponent<ToolsImageLoader>();
        _imgLoader.OnSelectItem += OnBagSelectPaster;

        //链接
        CollisionClickTool[] _clicktools = _tool.GetComponentsInChildren<CollisionClickTool>();
        for (int i = 0; i < _clicktools.Length; ++i)
        {
            CollisionClickTool c = _clicktools[i];

            c.collidersContainer = bagZone;
            c.updateContainer();
            c.toolIndex = i + 1;
            c.OnPastered += onBagPastered;
            if (i % 2 == 1)
            {
                string toolId = _ui.getSecondToolLockId(c);

                _ui.lockTool(c, toolId, StoreManager.MiniStoreType.DECORATION);
            }
        }
        secondTools.popTools();

        if (_bagdata != 1) {
            _bagdata = 1;
            DressData.Instance.setData("bag",1);
            updateBagSprite(1);
        }
    }

    /// <summary>
    /// Bag version of the shared paste handler; a change stores "bag".
    /// </summary>
    public void onBagPastered(CollisionClickTool tool, Collider2D col)
    {
        if (!_ischanging)
        {
            _ischanging = true;

            //粘贴效果在这
            if (_selectBorder)
            {
                _selectBorder.transform.SetParent(tool.transform);
                _selectBorder.transform.localScale = new Vector3(1, 1, 1);
                _selectBorder.transform.localPosition = new Vector3(0, 0, 0);
            }
            else
            {
                Sprite _spr = Resources.Load<Sprite>("border_");
                _selectBorder = new GameObject("border_");
                Image _im1 = _selectBorder.AddComponent<Image>();
                _im1.sprite = _spr;
                _selectBorder.transform.SetParent(tool.transform);
                _selectBorder.transform.localScale = new Vector3(1, 1, 1);
                _selectBorder.transform.localPosition = new Vector3(0, 0, 0);
            }

            ToolsImageLoader img_ldr = secondTools.GetComponentInChildren<ToolsImageLoader>();
            if (img_ldr != null)
            {
                img_ldr.showSelectBtn();
            }
            if (_bagdata != tool.toolIndex)
            {
                _bagdata = tool.toolIndex;
                DressData.Instance.setData("bag",tool.toolIndex);
                updateBagSprite(tool.toolIndex);
            }

            StartCoroutine(resetChanging());

            if (!_play2ndtoolvo)
            {
                _play2ndtoolvo = true;

                AudioManager.Instance.PlaySoundEffect("Level_4/cute");

                StartCoroutine(reset2ndToolVo());
            }
        }
    }
    /// <summary>
    /// The bag is a plain sprite, not an armature mesh. Choice 5 loads "L4Dress/bag/5.png" into the
    /// cached renderer.
    /// </summary>
    private void updateBagSprite(int indext)
    {
        ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L4Dress/bag/" + indext + ".png", delegate (UnityEngine.Object obj)
        {
            if (obj != null)
            {
                _changeBagSprite.sprite = obj as Sprite;
            }
        });
    }
    
    /// <summary>
    /// Confirms the bag choice; tool5 is marked finished after 1.1 s.
    /// </summary>
    private void OnBagSelectPaster()
    {
        secondTools.hideTools(0.0f);
        _toolsPlate.popTools();

        Collider2D[] _colli = bagZone.GetComponentsInChildren<Collider2D>();
        foreach (Collider2D c in _colli)
        {
            c.enabled = true;
        }
        StartCoroutine(delayFinish("tool5", 1.1f));
    }

    /// <summary>
    /// After the delay, looks the tool up by name, marks it finished and spawns the star particles.
    /// checkFinish runs even when the lookup returns null.
    /// </summary>
    IEnumerator delayFinish(string toolName,float delay) {
        yield return new WaitForSeconds(delay);
        BaseTool tool = _ui.getTool(toolName);
        if (tool != null)
        {
            tool.finishTool();
            showToolParticles(topZone.position);
        }

        checkFinish();
    }

    /// <summary>
    /// 展示获取的物体粒子效果
    /// </summary>
    /// <param name="pos"></param>
    protected void showToolParticles(Vector3 pos)
    {
        GameObject particles = GameObject.Instantiate(Resources.Load<GameObject>("1toolstar"));
        particles.transform.SetParent(GameObject.Find("/Canvas").transform, false);
        particles.transform.position = pos;
        AudioManager.Instance.PlaySoundEffect("UI/shiny");
    }
    private void checkFinish() {
        bool finish = true;
        // i runs from 1 to 5, checking tool1 through tool5; any tool that is not finished clears
        // finish.
        for (int i = 1; i < 6; ++i)
        {
            BaseTool tool = _ui.getTool("tool" + i);
            if (!tool.toolFinished)
            {
                finish = false;
            }
        }

        if (finish)
        {
        }
    }

    /// <summary>
    /// Closes both tool panels and hides the UI buttons before the timed level-end coroutine
    /// starts.
    /// </summary>
    private void LevelAllFinish() {
        _toolsPlate.hideTools(0.0f);
        secondTools.hideTools(0.0f);

        UIButtonShow.HideUIButton();
        StartCoroutine(levelFinish());
    }

    /// <summary>
    /// At 1.6 s it shows the finish particles, records the character position for the current level
    /// and asks for the Map scene with a 1.9 s delay. It then waits the same 1.9 s before
    /// reparenting.
    /// </summary>
    IEnumerator levelFinish() {
        yield return new WaitForSeconds(1.6f);
        showParticlesLevel(gameObject.transform.position - new Vector3(0,1,0));

        GameData.Instance.setCharacterPosition(GameData.Instance.CurrentLevelId);
        MySceneManager.Instance.replaceSceneNoAds("Map",true,1.9f);

        AudioManager.Instance.PlaySoundEffect("UI/theStarsFlash");

        yield return new WaitForSeconds(1.9f);

        // The root is looked up by its exact name "/DontDestory". If it is not found, or an
        // entry's value is null, that entry is left where it is.
        GameObject DontDestroy = GameObject.Find("/DontDestory");
        foreach (KeyValuePair<string, GameObject> kvp in DressData.unDestroyData)
        {
            if (kvp.Value != null && DontDestroy != null)
            {
                kvp.Value.transform.SetParent(DontDestroy.transform);
            }
        }

    }

    /// <summary>
    /// Instantiates the "particles_finishlevel" prefab under /Canvas, keeping its local transform.
    /// </summary>
    protected void showParticlesLevel(Vector3 pos)
    {
        GameObject particles = GameObject.Instantiate(Resources.Load<GameObject>("particles_finishlevel"));
        particles.transform.SetParent(GameObject.Find("/Canvas").transform, false);
    }
}
