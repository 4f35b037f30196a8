/*
 * Restores the character's saved makeup, clothes and hair from DressData onto sprite renderers and
 * a Bones2D armature, then runs the level's intro and lets the player decorate a hand. Start
 * spreads the restore over short waits; when the level class finishes, the model slides in, a
 * dialog plays, and on dialog finish the model slides out while the hand slides to the origin and
 * the tool plate pops. Tools 3 and 5 open a second-tool strip of "Hand" atlas sprites that set the
 * hand paint and the ring, and tool 4 opens a nail pop-up whose texture goes onto one or all
 * nails. Tools 3 to 5 are marked finished after a delay, and the next button unloads the atlas and
 * returns to the map. The flags _ischanging and _play2ndtoolvo are shared by both second-tool
 * handlers to drop rapid picks and voice lines.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;
using Bones2D;

public class L6NailScene : MonoBehaviour
{
    /// <summary>
    /// Looks up main tools by the names "tool1" to "tool5" and locks second-tool items behind the
    /// store.
    /// </summary>
    public L6NailUi _l6UI;
    public ToolsPlate _makeToolsPlate;
    public Animator _makeModel;
    private Vector3 _makemodelPos;
    private Transform _brDialogHead;
    public SecondTools secondTools;
    /// <summary>
    /// Created on the first pick and then reparented onto each later pick, so one border object is
    /// shared by the hand-paint and ring strips.
    /// </summary>
    private GameObject _selectBorder;
    private FingerTips m_fingerTips;

    public SpriteRenderer _topsprite;
    public Armature _modelArmature;
    public SpriteRenderer _changeBagSprite;
    /// <summary>
    /// Texture put into both dress armature slots to blank them when no dress is set.
    /// </summary>
    public Texture2D _emptySkin;
    /// <summary>
    /// _matailmuiltAlpha is the material for tail, fin and the hair fallbacks; _matHairColor is
    /// used only when a hair colour was saved.
    /// </summary>
    public Material _matailmuiltAlpha, _matHairColor;
    /// <summary>
    /// Must hold at least six renderers, since addmakeLipstick writes indexes 0 to 5; the
    /// eyeshadow, eyeliner and eyelash arrays need two each.
    /// </summary>
    public SpriteRenderer[] _makeLipstick;
    public SpriteRenderer _makeBlush;
    public SpriteRenderer[] _makeEyeshadow;
    public SpriteRenderer[] _makeEyeliner;
    public SpriteRenderer[] _makeEyelash;
    public Transform _handBase;
    public UIButtonDown _nextBtn;
    /// <summary>
    /// True for 0.3 s after a second-tool pick; picks during that window are ignored.
    /// </summary>
    private bool _ischanging;
    /// <summary>
    /// True for 3.6 s after a pick voice line so rapid picks do not stack the sound.
    /// </summary>
    private bool _play2ndtoolvo;

    /// <summary>
    /// Containers whose child colliders are the drop targets for the hand-paint and ring items;
    /// their colliders are re-enabled when the pick is confirmed.
    /// </summary>
    public Transform _handpaintZone,_ringZone;
    public SpriteRenderer _handPaint, _ringSpr;
    public NailMakeContral _nailMakePop;
    /// <summary>
    /// Nails are matched to the hovered nail by GameObject name in addtoFinger.
    /// </summary>
    public SpriteRenderer[] _fingerNails;
    /// <summary>
    /// Name of the nail under the nail tool, written in tool4ONHover and read later in addtoFinger.
    /// </summary>
    private string hoverColName;
    void Start()
    {
        preHide();
    }

    public void beganGame()
    {
        LevelClassManager.StartPlay();
    }

    /// <summary>
    /// Entry point for the intro sequence once the level class is done.
    /// </summary>
    public void levelClassFinish()
    {
        StartCoroutine(beganShow());
    }

    private void preHide()
    {
        // Moves the hand's parent to x = 6 and keeps it there until modeltoPlay tweens it back to
        // the origin.
        _handBase.parent.localPosition = new Vector3(6f,0f,0f);
        StartCoroutine(setMakeDataTo());
    }

    /// <summary>
    /// Dress slots are blanked first, then makeup, clothes and hair load after gaps of 0.1, 0.1 and
    /// 0.05 s, so hair starts about 0.25 s after Start.
    /// </summary>
    private IEnumerator setMakeDataTo()
    {
        prehideDress();
        yield return new WaitForSeconds(0.1f);
        setMakeDataTod();
        yield return new WaitForSeconds(0.1f);
        setDressDataTo();
        yield return new WaitForSeconds(0.05f);
        setHairDataTo();
    }

    /// <summary>
    /// A stored value of 255 is treated as no choice and skips that category; every other value is
    /// used as a file index.
    /// </summary>
    private void setMakeDataTod()
    {
        if (DressData.Instance.getdata("eyeshadow") != 255)
        {
            addmakeEyeshadow();
        }
        if (DressData.Instance.getdata("eyeliner") != 255)
        {
            addmakeEyeliner();
        }
        if (DressData.Instance.getdata("eyelash") != 255)
        {
            addmakeEyelash();
        }
        if (DressData.Instance.getdata("blush") != 255)
        {
            addmakeBlush();
        }
        if (DressData.Instance.getdata("lipstick") != 255)
        {
            addmakeLipstick();
        }
    }

    /// <summary>
    /// Loads the same index from the "o" and "c" folders into slots 0 and 1, e.g. index 3 gives
    /// "L3Makeup/shadow/o/3.png" and "L3Makeup/shadow/c/3.png". Loads finish in callbacks, so each
    /// renderer changes when its file arrives and keeps its old sprite on a null result.
    /// </summary>
    private void addmakeEyeshadow()
    {
        int indext = DressData.Instance.getdata("eyeshadow");
        ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L3Makeup/shadow/o/" + indext + ".png",
                obj =>
                {
                    if (obj != null)
                    {
                        _makeEyeshadow[0].sprite = obj as Sprite;
                    }
                });
        ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L3Makeup/shadow/c/" + indext + ".png",
                obj =>
                {
                    if (obj != null)
                    {
                        _makeEyeshadow[1].sprite = obj as Sprite;
                    }
                });
    }

    /// <summary>
    /// Same two-file pattern as addmakeEyeshadow, using the eyeline folders.
    /// </summary>
    private void addmakeEyeliner()
    {
        int indext = DressData.Instance.getdata("eyeliner");
        ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L3Makeup/eyeline/o/" + indext + ".png",
                obj =>
                {
                    if (obj != null)
                    {
                        _makeEyeliner[0].sprite = obj as Sprite;

                    }
                });
        ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L3Makeup/eyeline/c/" + indext + ".png",
                obj =>
                {
                    if (obj != null)
                    {
                        _makeEyeliner[1].sprite = obj as Sprite;

                    }
                });
    }

    /// <summary>
    /// Same two-file pattern as addmakeEyeshadow, using the eyelash folders.
    /// </summary>
    private void addmakeEyelash()
    {
        int indext = DressData.Instance.getdata("eyelash");
        ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L3Makeup/eyelash/o/" + indext + ".png",
                obj =>
                {
                    if (obj != null)
                    {
                        _makeEyelash[0].sprite = obj as Sprite;

                    }
                });
        ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L3Makeup/eyelash/c/" + indext + ".png",
                obj =>
                {
                    if (obj != null)
                    {
                        _makeEyelash[1].sprite = obj as Sprite;

                    }
                });
    }

    /// <summary>
    /// Blush is a single file and a single renderer.
    /// </summary>
    private void addmakeBlush()
    {
        int indext = DressData.Instance.getdata("blush");
        ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L3Makeup/blush/" + indext + ".png",
                obj =>
                {
                    if (obj != null)
                    {
                        _makeBlush.sprite = obj as Sprite;
                    }
                });
    }

    /// <summary>
    /// Loads one index from six folders, 1 to 6, into _makeLipstick[0] to [5]; index 2 loads
    /// "L3Makeup/lipstick/1/2.png" into slot 0 through "L3Makeup/lipstick/6/2.png" into slot 5.
    /// </summary>
    private void addmakeLipstick()
    {
        int indext = DressData.Instance.getdata("lipstick");
        ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L3Makeup/lipstick/1/" + indext + ".png",
                obj =>
                {
                    if (obj != null)
                    {
                        _makeLipstick[0].sprite = obj as Sprite;

                    }
                });
        ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L3Makeup/lipstick/2/" + indext + ".png",
                obj =>
                {
                    if (obj != null)
                    {
                        _makeLipstick[1].sprite = obj as Sprite;

                    }
                });
        ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L3Makeup/lipstick/3/" + indext + ".png",
               obj =>
               {
                   if (obj != null)
                   {
                       _makeLipstick[2].sprite = obj as Sprite;
                   }
               });
        ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L3Makeup/lipstick/4/" + indext + ".png",
               obj =>
               {
                   if (obj != null)
                   {
                       _makeLipstick[3].sprite = obj as Sprite;
                   }
               });
        ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L3Makeup/lipstick/5/" + indext + ".png",
               obj =>
               {
                   if (obj != null)
                   {
                       _makeLipstick[4].sprite = obj as Sprite;
                   }
               });
        ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L3Makeup/lipstick/6/" + indext + ".png",
               obj =>
               {
                   if (obj != null)
                   {
                       _makeLipstick[5].sprite = obj as Sprite;
                   }
               });
    }

    /// <summary>
    /// Only the dress has an else branch: with no dress saved both dress slots get _emptySkin
    /// again, while top, tail, fin and bag keep whatever they already show.
    /// </summary>
    private void setDressDataTo()
    {
        if (DressData.Instance.getdata("top") != 255)
        {
            updateTopSprite(DressData.Instance.getdata("top"));
        }
        if (DressData.Instance.getdata("dress") != 255)
        {
            updateDressSprite(DressData.Instance.getdata("dress"));
        }
        else
        {
            _modelArmature.ChangeSpriteMesh("dress_dress_1", _emptySkin, null, true);
            _modelArmature.ChangeSpriteMesh("dress_dress_2", _emptySkin, null, true);
        }
        if (DressData.Instance.getdata("tail") != 255)
        {
            updateTailSprite(DressData.Instance.getdata("tail"));
            
        }
        if (DressData.Instance.getdata("fin") != 255)
        {
            updateFinSprite(DressData.Instance.getdata("fin"));

        }
        if (DressData.Instance.getdata("bag") != 255)
        {
            updateBagSprite(DressData.Instance.getdata("bag"));
        }
    }

    private void updateTopSprite(int indext)
    {
        ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L4Dress/top/" + indext + ".png",
                obj =>
                {
                    if (obj != null)
                    {
                        _topsprite.sprite = obj as Sprite;

                    }
                });
    }

    /// <summary>
    /// A dress is split into "_1" and "_2" textures for two armature slots; each slot is replaced
    /// on its own when its file arrives.
    /// </summary>
    private void updateDressSprite(int indext)
    {
        ResourcesLoader.Instance.loadStreamingAssets<Texture2D>("L4Dress/dress/" + indext + "_1.png",
                obj =>
                {
                    if (obj != null)
                    {
                        _modelArmature.ChangeSpriteMesh("dress_dress_1", obj as Texture2D, null, true);
                    }
                });
        ResourcesLoader.Instance.loadStreamingAssets<Texture2D>("L4Dress/dress/" + indext + "_2.png",
                obj =>
                {
                    if (obj != null)
                    {
                        _modelArmature.ChangeSpriteMesh("dress_dress_2", obj as Texture2D, null, true);
                    }
                });
    }
    private void updateBagSprite(int indext)
    {
        ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L4Dress/bag/" + indext + ".png",
                obj =>
                {
                    if (obj != null)
                    {
                        _changeBagSprite.sprite = obj as Sprite;

                    }
                });
    }

    /// <summary>
    /// Tail and fin are textures swapped into armature slots with the _matailmuiltAlpha material
    /// rather than sprites.
    /// </summary>
    private void updateTailSprite(int indext)
    {
        ResourcesLoader.Instance.loadStreamingAssets<Texture2D>("L4Dress/tail/" + indext + ".png",
                obj =>
                {
                    if (obj != null)
                    {
                        _modelArmature.ChangeSpriteMesh("dress_fish_1", obj as Texture2D, _matailmuiltAlpha, true);
                    }
                });
    }
    private void updateFinSprite(int indext)
    {
        ResourcesLoader.Instance.loadStreamingAssets<Texture2D>("L4Dress/fin/" + indext + ".png",
                obj =>
                {
                    if (obj != null)
                    {
                        _modelArmature.ChangeSpriteMesh("dress_fish_2", obj as Texture2D, _matailmuiltAlpha, true);
                    }
                });
    }

    /// <summary>
    /// Clears both dress slots before any load starts, so the model shows no dress until
    /// setDressDataTo has run.
    /// </summary>
    private void prehideDress()
    {
        _modelArmature.ChangeSpriteMesh("dress_dress_1", _emptySkin, null, true);
        _modelArmature.ChangeSpriteMesh("dress_dress_2", _emptySkin, null, true);
    }

    /// <summary>
    /// Maps the saved colour to a file number: colours below 6 use file 0 and higher colours shift
    /// down by 5, so colour 3 gives 0 and colour 8 gives 3. With a colour but no style, style 0 is
    /// used, so colour 8 alone loads "L5Hair/Hair_1/0_3.png" and "L5Hair/Hair_2/0_3.png". With a
    /// style but no colour, loadhairdata loads that style with colour file 0.
    /// </summary>
    private void setHairDataTo()
    {
        int haircolor = DressData.Instance.getdata("hairColor");
        int hairstyle = DressData.Instance.getdata("hairStyle");
        if (haircolor != 255)
        {
            int colorFile = 0;
            if (haircolor < 6)
            {
                colorFile = 0;
            }
            else
            {
                colorFile = haircolor - 5;
            }
            if (hairstyle == 255)
            {
                hairstyle = 0;
            }
            ResourcesLoader.Instance.loadStreamingAssets<Texture2D>("L5Hair/Hair_1/" + hairstyle + "_" + colorFile + ".png",obj =>
                    {
                        if (obj != null)
                        {
                            _modelArmature.ChangeSpriteMesh("hair_hair_1", obj as Texture2D, _matHairColor, true);
                        }
                    });
            ResourcesLoader.Instance.loadStreamingAssets<Texture2D>("L5Hair/Hair_2/" + hairstyle + "_" + colorFile + ".png", obj =>
            {
                if (obj != null)
                {
                    _modelArmature.ChangeSpriteMesh("hair_hair_2", obj as Texture2D, _matHairColor, true);
                }
            });

            return;
        }
        else if (haircolor == 255 && hairstyle == 255)
        {//两个值都没的话，默认添加上基础模型
            changehairBaseTexModel();
        }
        else if (hairstyle != 255)
        {
            loadhairdata(hairstyle, 0);
        }
    }

    /// <summary>
    /// Loads both hair halves for a style and colour file, applied with _matailmuiltAlpha.
    /// </summary>
    private void loadhairdata(int hairstyle, int haircolor)
    {
        ResourcesLoader.Instance.loadStreamingAssets<Texture2D>("L5Hair/Hair_1/" + hairstyle + "_" + haircolor + ".png",
        obj =>
        {
            if (obj != null)
            {
                _modelArmature.ChangeSpriteMesh("hair_hair_1", obj as Texture2D, _matailmuiltAlpha, true);
            }
        });
        ResourcesLoader.Instance.loadStreamingAssets<Texture2D>("L5Hair/Hair_2/" + hairstyle + "_" + haircolor + ".png",
        obj =>
        {
            if (obj != null)
            {
                _modelArmature.ChangeSpriteMesh("hair_hair_2", obj as Texture2D, _matailmuiltAlpha, true);
            }
        });
    }

    /// <summary>
    /// Loads style 0 with colour 0 into both hair slots.
    /// </summary>
    private void changehairBaseTexModel()
    {
        ResourcesLoader.Instance.loadStreamingAssets<Texture2D>("L5Hair/Hair_1/0_0.png",
        obj =>
        {
            if (obj != null)
            {
                _modelArmature.ChangeSpriteMesh("hair_hair_1", obj as Texture2D, _matailmuiltAlpha, true);
            }
        });
        ResourcesLoader.Instance.loadStreamingAssets<Texture2D>("L5Hair/Hair_2/0_0.png",
        obj =>
        {
            if (obj != null)
            {
                _modelArmature.ChangeSpriteMesh("hair_hair_2", obj as Texture2D, _matailmuiltAlpha, true);
            }
        });
    }

    /// <summary>
    /// Waits 0.4 s, then starts the model dialog; the next button gets its listener only here, so
    /// it has no handler from this class before the intro.
    /// </summary>
    private IEnumerator beganShow()
    {
        yield return new WaitForSeconds(0.4f);
        dialogDressModel();
        _nextBtn.AddListener(nextBtnclick);

    }

    void nextBtnclick(GameObject obj)
    {
        _nextBtn.enabled = false;
        LevelAllFinish();
    }

    /// <summary>
    /// Plays the model's "daiji" state and slides it to x = 0 over 0.6 s; the dialog opens only
    /// when that tween completes.
    /// </summary>
    private void dialogDressModel()
    {
        _makeModel.Play("daiji");
        _makeModel.transform.DOLocalMoveX(0f, 0.6f).OnComplete(() =>
               {
                   DialogPopManager.Show("DialogConfigLevel_6", dialogFinish, dialogPlayCallB, dialogStopCallB);
               });
    }

    /// <summary>
    /// Dialog step 1 switches the model to the "lv6" state; other steps leave the current state
    /// running.
    /// </summary>
    private void dialogPlayCallB(int step)
    {
        switch (step)
        {
            case 1:
                _makeModel.Play("lv6");
                break;
            default:
                break;
        }
    }

    private void dialogStopCallB(int step)
    {
    }
    /// <summary>
    /// Starts the slide out and sets the "None" state at once, while the slide is still running.
    /// </summary>
    private void dialogFinish()
    {
        hideMakemodel();
        _makeModel.Play("None");
    }

    /// <summary>
    /// Slides the model to x = 10 over 0.6 s and starts the hand's entry only when it completes.
    /// </summary>
    private void hideMakemodel()
    {
        _makeModel.transform.DOLocalMoveX(10f, 0.6f).OnComplete(() =>
        {
            modeltoPlay();
        });
    }
    /// <summary>
    /// The hand's parent returns from (6, 0, 0) to the origin over 0.5 s while the "playBg"
    /// background fades in over the same time; the tools pop only when the hand arrives.
    /// </summary>
    private void modeltoPlay()
    {

        _handBase.parent.DOLocalMove(Vector3.zero, 0.5f).OnComplete(beganPlay);
        GameObject.Find("/backgroundImg/playBg").GetComponent<SpriteRenderer>().DOFade(1f, 0.5f);
    }

    private void beganPlay()
    {
        UIButtonShow.ShowUIButton();
        _makeToolsPlate.popTools();
    }

    private void changeMakeSlotTex(string slotName, string texPath)
    {
        ResourcesLoader.Instance.loadStreamingAssets<Texture2D>(texPath,
           obj =>
           {
           });
    }

    /// <summary>
    /// Waits 0.5 s, then turns off the UGUIDrag component on tool1 before the finish check.
    /// </summary>
    public void tool1Finish()
    {
        StartCoroutine(tool1Enable());
    }

    IEnumerator tool1Enable()
    {
        yield return new WaitForSeconds(0.5f);
        var tool1 = _l6UI.getTool("tool1");
        tool1.transform.GetComponent<UGUIDrag>().enabled = false;
        checkMakeFinish();
    }

    /// <summary>
    /// Same as tool1Finish, for tool2.
    /// </summary>
    public void tool2Finish()
    {
        StartCoroutine(tool2Enable());
    }

    IEnumerator tool2Enable()
    {
        yield return new WaitForSeconds(0.5f);
        var tool2 = _l6UI.getTool("tool2");
        tool2.transform.GetComponent<UGUIDrag>().enabled = false;
        checkMakeFinish();
    }

    IEnumerator reset2ndToolVo()
    {
        yield return new WaitForSeconds(3.6f);
        _play2ndtoolvo = false;
    }
    IEnumerator resetChanging()
    {
        yield return new WaitForSeconds(0.3f);
        _ischanging = false;
    }

    #region 指甲刷子功能

    /// <summary>
    /// Hides the main plate and loads the "Hair2nd/Count5" strip, filling its items with
    /// "handpaint" atlas sprites in atlas order; the list is indexed directly, so it needs at least
    /// as many sprites as the strip has items. Item i is named "handpaint_i" with toolIndex i + 1,
    /// so the first item loads Handpaint/1.png. Items at odd i (1, 3, ...) are locked through _l6UI
    /// as DECORATION store items.
    /// </summary>
    public void tool3ONHover()
    {
        _makeToolsPlate.hideTools(0f);
        Transform handpaintTool = secondTools.loadSecondTools("Hair2nd/Count5");
        ToolsImageLoader imageLoader = handpaintTool.GetComponent<ToolsImageLoader>();
        imageLoader.OnSelectItem += OnhandpaintSelectPaster;
        List<Sprite> imageCon = get2ndToolsSprite("handpaint");
        CollisionClickTool[] ccS = handpaintTool.GetComponentsInChildren<CollisionClickTool>();
        for (int i = 0; i < ccS.Length; i++)
        {
            CollisionClickTool cc = ccS[i];
            cc.tool_default_Image.sprite = imageCon[i];
            cc.gameObject.name = "handpaint_" + i;
            cc.collidersContainer = _handpaintZone;
            cc.updateContainer();
            cc.toolIndex = i + 1;
            cc.OnPastered += onhandpaintPastered;
            if (i % 2 == 1)
            {
                string lockId = _l6UI.getSecondToolLockId(cc);
                _l6UI.lockTool(cc, lockId, StoreManager.MiniStoreType.DECORATION);
            }
        }
        secondTools.popTools();
    }
    /// <summary>
    /// The first pick in any 0.3 s window wins: the shared border moves onto the picked item, the
    /// strip's select button is shown and the hand paint changes. The voice line plays at most once
    /// per 3.6 s, as _play2ndtoolvo stays set until reset2ndToolVo clears it.
    /// </summary>
    public void onhandpaintPastered(CollisionClickTool tool, Collider2D col)
    {
        if (!_ischanging)
        {
            _ischanging = true;
            if (_selectBorder)
            {
                _selectBorder.transform.SetParent(tool.transform);
                _selectBorder.transform.localScale = new Vector3(1f, 1f, 1f);
                _selectBorder.transform.localPosition = new Vector3(0f, 0f, 0f);
            }
            else
            {
                Sprite boder = (Sprite)Resources.Load("border_", typeof(Sprite));
                _selectBorder = new GameObject("border_");
                _selectBorder.AddComponent<UnityEngine.UI.Image>().sprite = boder;
                _selectBorder.transform.SetParent(tool.transform);
                _selectBorder.transform.localScale = new Vector3(1f, 1f, 1f);
                _selectBorder.transform.localPosition = new Vector3(0f, 0f, 0f);
            }
            ToolsImageLoader imageLoader = secondTools.GetComponentInChildren<ToolsImageLoader>();
            if (imageLoader != null)
            {
                imageLoader.showSelectBtn();
            }

            updatehandpaintSprite(tool.toolIndex);

            StartCoroutine(resetChanging());
            if (!_play2ndtoolvo)
            {
                _play2ndtoolvo = true;
                AudioManager.Instance.PlaySoundEffect("Level_6/so beautiful");
                StartCoroutine(reset2ndToolVo());
            }
        }
    }

    /// <summary>
    /// The item's toolIndex picks the file, e.g. toolIndex 2 loads "L6Nail/Handpaint/2.png".
    /// </summary>
    private void updatehandpaintSprite(int indext)
    {
        ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L6Nail/Handpaint/" + indext + ".png",
             obj =>
             {
                 if (obj != null)
                 {
                     _handPaint.sprite = obj as Sprite;

                 }
             });
    }
    /// <summary>
    /// Runs when the strip's select is confirmed: closes the strip, brings back the main plate,
    /// re-enables every collider under _handpaintZone and marks tool3 finished after 1.1 s.
    /// </summary>
    void OnhandpaintSelectPaster()
    {
        secondTools.hideTools();
        _makeToolsPlate.popTools();
        Collider2D[] cols = _handpaintZone.GetComponentsInChildren<Collider2D>();
        foreach (Collider2D col in cols)
        {
            col.enabled = true;
        }

        StartCoroutine(delayFinish("tool3", 1.1f));

    }
    #endregion

    #region 指甲上色功能

    /// <summary>
    /// Records the hovered nail's name before opening the nail pop-up, and points its callback at
    /// addtoFinger.
    /// </summary>
    public void tool4ONHover(L5DragTool tool)
    {
        hoverColName = tool.HoverColName;
        _makeToolsPlate.hideTools(0f);
        _nailMakePop.PopOut();
        _nailMakePop._callbackfunc = addtoFinger;
    }
    /// <summary>
    /// When isOnlyclose is true only the main plate comes back and nothing is applied or finished.
    /// Otherwise a sprite is built from the full FinishTex with a centre pivot and put on every
    /// nail, or only on the first nail whose name equals hoverColName; if no name matches, no nail
    /// changes but tool4 is still finished after 1.1 s.
    /// </summary>
    public void addtoFinger(bool _istoAll, bool isOnlyclose)
    {
        if (!isOnlyclose)
        {
            _makeToolsPlate.popTools();
            Sprite finishSpr = Sprite.Create(_nailMakePop.FinishTex, new Rect(0, 0, _nailMakePop.FinishTex.width, _nailMakePop.FinishTex.height), new Vector2(0.5f, 0.5f));
            for (int i = 0; i < _fingerNails.Length; i++)
            {
                if (_istoAll)
                {
                    _fingerNails[i].sprite = finishSpr;
                }
                else
                {
                    if (_fingerNails[i].gameObject.name == hoverColName)
                    {
                        _fingerNails[i].sprite = finishSpr;
                        break;
                    }
                }
            }

            StartCoroutine(delayFinish("tool4", 1.1f));
         }
        else {
            _makeToolsPlate.popTools();
        }
    }

    #endregion

    #region 戒指放置功能

    /// <summary>
    /// Same setup as tool3ONHover, with "ring" atlas sprites, items named "ring_i" and _ringZone as
    /// the drop target.
    /// </summary>
    public void tool5ONHover()
    {
        _makeToolsPlate.hideTools(0f);
        Transform ringTool = secondTools.loadSecondTools("Hair2nd/Count5");
        ToolsImageLoader imageLoader = ringTool.GetComponent<ToolsImageLoader>();
        imageLoader.OnSelectItem += OnringSelectPaster;
        List<Sprite> imageCon = get2ndToolsSprite("ring");
        CollisionClickTool[] ccS = ringTool.GetComponentsInChildren<CollisionClickTool>();
        for (int i = 0; i < ccS.Length; i++)
        {
            CollisionClickTool cc = ccS[i];
            cc.tool_default_Image.sprite = imageCon[i];
            cc.gameObject.name = "ring_" + i;
            cc.collidersContainer = _ringZone;
            cc.updateContainer();
            cc.toolIndex = i + 1;
            cc.OnPastered += onringPastered;
            if (i % 2 == 1)
            {
                string lockId = _l6UI.getSecondToolLockId(cc);
                _l6UI.lockTool(cc, lockId, StoreManager.MiniStoreType.DECORATION);
            }
        }
        secondTools.popTools();

    }

    /// <summary>
    /// Same flow as onhandpaintPastered, changing the ring sprite and playing the ring voice line.
    /// </summary>
    public void onringPastered(CollisionClickTool tool, Collider2D col)
    {
        if (!_ischanging)
        {
            _ischanging = true;
            if (_selectBorder)
            {
                _selectBorder.transform.SetParent(tool.transform);
                _selectBorder.transform.localScale = new Vector3(1f, 1f, 1f);
                _selectBorder.transform.localPosition = new Vector3(0f, 0f, 0f);
            }
            else
            {
                Sprite boder = (Sprite)Resources.Load("border_", typeof(Sprite));
                _selectBorder = new GameObject("border_");
                _selectBorder.AddComponent<UnityEngine.UI.Image>().sprite = boder;
                _selectBorder.transform.SetParent(tool.transform);
                _selectBorder.transform.localScale = new Vector3(1f, 1f, 1f);
                _selectBorder.transform.localPosition = new Vector3(0f, 0f, 0f);
            }
            ToolsImageLoader imageLoader = secondTools.GetComponentInChildren<ToolsImageLoader>();
            if (imageLoader != null)
            {
                imageLoader.showSelectBtn();
            }

            updateringSprite(tool.toolIndex);

            StartCoroutine(resetChanging());
            if (!_play2ndtoolvo)
            {
                _play2ndtoolvo = true;
                AudioManager.Instance.PlaySoundEffect("Level_6/wow, shining ring!");
                StartCoroutine(reset2ndToolVo());
            }
        }
    }

    private void updateringSprite(int indext)
    {
        ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L6Nail/Ring/" + indext + ".png",
             obj =>
             {
                 if (obj != null)
                 {
                     _ringSpr.sprite = obj as Sprite;

                 }
             });
    }
    /// <summary>
    /// Same as OnhandpaintSelectPaster, re-enabling the colliders under _ringZone and finishing
    /// tool5.
    /// </summary>
    void OnringSelectPaster()
    {
        secondTools.hideTools();
        _makeToolsPlate.popTools();
        Collider2D[] cols = _ringZone.GetComponentsInChildren<Collider2D>();
        foreach (Collider2D col in cols)
        {
            col.enabled = true;
        }

        StartCoroutine(delayFinish("tool5", 1.1f));

    }

    #endregion

    /// <summary>
    /// After the delay the named tool is finished and the star particles show at this object's
    /// position; when the tool is not found, both are skipped but the finish check still runs.
    /// </summary>
    private IEnumerator delayFinish(string toolName, float delay)
    {
        yield return new WaitForSeconds(delay);
        BaseTool tool = _l6UI.getTool(toolName);
        if (tool != null)
        {
            tool.finishTool();
            showToolParticles(transform.position);
        }
        checkMakeFinish();
    }

    /// <summary>
    /// The prefab is parented under "/Canvas" without keeping its world position, then its world
    /// position is set to pos.
    /// </summary>
    protected void showToolParticles(Vector3 pos)
    {
        GameObject go = Instantiate(Resources.Load<GameObject>("1toolstar"));
        go.transform.SetParent(GameObject.Find("/Canvas").transform, false);
        go.transform.position = pos;
        AudioManager.Instance.PlaySoundEffect("UI/shiny");
    }

    private void checkMakeFinish()
    {
        bool reslut = true;
        for (int i = 1; i < 6; i++)
        {
            BaseTool tool = _l6UI.getTool("tool" + i);
            if (!tool.toolFinished)
            {
            }
        }
        if (reslut)
        {
        }
    }

    /// <summary>
    /// Releases the "Hand" atlas that get2ndToolsSprite reads, hides the tool plate and UI buttons,
    /// then runs the exit sequence.
    /// </summary>
    private void LevelAllFinish()
    {
        AtlasResourceManager.Instance.unloadAtlasResources("Hand");
        _makeToolsPlate.hideTools(0f);
        UIButtonShow.HideUIButton();
        StartCoroutine(levelFinish());
    }

    /// <summary>
    /// After 1.6 s the level particles play, the character position is saved for the current level
    /// and the change to the "Map" scene starts with 1.9 s. After a further 1.9 s every non-null
    /// object in DressData.unDestroyData is reparented under "/DontDestory".
    /// </summary>
    private IEnumerator levelFinish()
    {
        yield return new WaitForSeconds(1.6f);
        showParticlesLevel(transform.position - Vector3.up);
        GameData.Instance.setCharacterPosition(GameData.Instance.CurrentLevelId);
        MySceneManager.Instance.replaceSceneNoAds("Map", true, 1.9f);
        AudioManager.Instance.PlaySoundEffect("UI/theStarsFlash");
        yield return new WaitForSeconds(1.9f);
        GameObject DontDestroy = GameObject.Find("/DontDestory");
        foreach (KeyValuePair<string, GameObject> kv in DressData.unDestroyData)
        {
            if (kv.Value != null)
            {
                kv.Value.transform.SetParent(DontDestroy.transform);
            }
        }
    }
    /// <summary>
    /// Instantiates the finish-level particle prefab under "/Canvas".
    /// </summary>
    protected void showParticlesLevel(Vector3 pos)
    {
        GameObject go = Instantiate(Resources.Load<GameObject>("particles_finishlevel"));
        go.transform.SetParent(GameObject.Find("/Canvas").transform, false);
    }

    #region load2ndpicitmes

    /// <summary>
    /// Keeps atlas order and matches by name prefix only, so "ring" takes every name starting with
    /// it; no match returns an empty list, and a matching object that is not a Sprite adds null.
    /// </summary>
    public List<Sprite> get2ndToolsSprite(string tType)
    {
        Object[] objSP = AtlasResourceManager.Instance.getAtlasResource("Hand");
        List<Sprite> resulSp = new List<Sprite>();
        for (int i = 0; i < objSP.Length; i++)
        {
            if (objSP[i].name.StartsWith(tType))
            {
                resulSp.Add(objSP[i] as Sprite);
            }
        }
        return resulSp;
    }
    #endregion
}
