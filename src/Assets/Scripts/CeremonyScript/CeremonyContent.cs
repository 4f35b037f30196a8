/*
 * Dresses a character for a ceremony stage. On start it moves the model aside and blanks the coat
 * and dress slots, then reads the saved makeup, outfit and hair choices from DressData and loads
 * their images from streaming assets onto sprite renderers and armature slots. When
 * levelClassFinish is called, the model tweens back, a dialog plays and the tool plate opens.
 * Hovering a tool opens its second-level panel, whose items are skinned from the Ceremony atlas;
 * pasting an item stores the choice in DressData and shows the matching crown, necklace, bracelet,
 * staff or coat image. Confirming re-enables the tool's colliders and marks it finished after a
 * delay, and the next button unloads the stage's atlas and switches to the EndingStory scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
using Bones2D;
using System;
using Object = UnityEngine.Object;

public class CeremonyContent : MonoBehaviour
{

    public CeremonyUIManger _ui;
    public Animator			_model;
    /// <summary>
    /// Local position captured in prehide before the model is moved; dialogDressModel tweens back
    /// to it, so prehide must run before the intro starts.
    /// </summary>
    private Vector3          _modelPos;
    public GameObject        _hidemouth;

    public Transform[] _changeData;
    public ToolsPlate _toolsPlate;
    public SecondTools secondTools;
    /// <summary>
    /// Highlight built on the first paste and reparented onto each later pasted item, so only one
    /// border exists.
    /// </summary>
    private GameObject _selectBorder;

    public UIButtonDown      _nextBtn;

    public SpriteRenderer      _topsprite;
    public Armature            _modelArmature;
    public SpriteRenderer      _changeBagSprite;
    /// <summary>
    /// Texture written into armature slots to blank them, used for the coat slots at start and for
    /// the dress slots when no dress applies.
    /// </summary>
    public Texture2D           _emptySkin;
    public Material            _matailmuiltAlpha;
    public Material            _matHairColor;

    public SpriteRenderer      _CeremenoyCrownSpr;
    public SpriteRenderer      _CeremenoyNecklaceSpr;
    public SpriteRenderer      _CeremenoyBraceletSpr;
    public SpriteRenderer      _CeremenoyStaffSpr;
    public SpriteRenderer[]    _makeLipstick;
    public SpriteRenderer      _makeBlush;
    public SpriteRenderer[]    _makeEyeshadow;
    public SpriteRenderer[]    _makeEyeliner;
    public SpriteRenderer[]    _makeEyelash;
    /// <summary>
    /// Set while a paste is being applied and cleared 0.3 s later by resetChanging; pastes arriving
    /// in between are ignored.
    /// </summary>
    private bool               _ischanging = false;
    /// <summary>
    /// Set when crown, necklace or staff plays its voice line and cleared 3.6 s later by
    /// reset2ndToolVo, so at most one of those lines starts in that window.
    /// </summary>
    private bool               _play2ndtoolvo = false;

    void Start()
    {
        prehide();
    }

    private void prehide()
    {
      _modelPos = _model.transform.localPosition;
      // Only x is replaced with 10; y and z keep their values, so the later tween back to
      // _modelPos moves along x only.
      _model.transform.localPosition = new Vector3(10, _modelPos.y, _modelPos.z);
      // The inspector value of _modelArmature is replaced by the model's own Armature, which every
      // later slot change uses.
      _modelArmature = _model.GetComponent<Armature>();
      hidecoat();
      StartCoroutine(setMakeDataTo());
    }

    private void hidecoat(){
      _modelArmature.ChangeSpriteMesh("ceremony_coat_1", _emptySkin, null, true);
      _modelArmature.ChangeSpriteMesh("ceremony_coat_2", _emptySkin, null, true);
    }

    /// <summary>
    /// Blanks the dress slots, then after 0.1 s applies makeup and after another 0.1 s the outfit
    /// and hair; setDressDataTo blanks the dress slots again when no dress was chosen.
    /// </summary>
    private IEnumerator setMakeDataTo(){
      prehideDress();
      yield return new WaitForSeconds(0.1f);
      setMakeDataTod();
      yield return new WaitForSeconds(0.1f);
      setDressDataTo();
      setHairDataTo();
    }

    private void setMakeDataTod()
    {
      // A value of 255 is treated as no choice, so a layer is loaded only when something was
      // picked; otherwise the renderer keeps its scene sprite.
      if ( DressData.Instance.getdata("eyeshadow") != 255 ){
        addmakeEyeshadow();
      }
      
      if ( DressData.Instance.getdata("eyeliner") != 255 ){
        addmakeEyeliner();
      }

      if ( DressData.Instance.getdata("eyelash") != 255 ){
        addmakeEyelash();
      }

      if ( DressData.Instance.getdata("blush") != 255 ){
        addmakeBlush();
      }

      if ( DressData.Instance.getdata("lipstick") != 255 ){
        addmakeLipstick();
      }

    }

  

    /// <summary>
    /// Loads two images for the chosen index from the o and c folders into _makeEyeshadow slots 0
    /// and 1, e.g. index 3 reads L3Makeup/shadow/o/3.png and L3Makeup/shadow/c/3.png; a null result
    /// leaves that renderer unchanged.
    /// </summary>
    private void addmakeEyeshadow()
    {
       int ind = DressData.Instance.getdata("eyeshadow");
       ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L3Makeup/shadow/o/" + ind + ".png", obj =>
			    {
            if(obj != null)
            {
              _makeEyeshadow[0].sprite = obj as Sprite;
            }
          }
        );

         ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L3Makeup/shadow/c/" + ind + ".png", obj =>
			    {
            if(obj != null)
            {
              _makeEyeshadow[1].sprite = obj as Sprite;
            }
          }
        );
    }


    /// <summary>
    /// Same two-layer pattern as the eyeshadow, writing to _makeEyeliner slots 0 and 1.
    /// </summary>
    private void addmakeEyeliner()
    {
       int ind = DressData.Instance.getdata("eyeliner");
       ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L3Makeup/eyeline/o/" + ind + ".png", obj =>
			    {
            if(obj != null)
            {
              _makeEyeliner[0].sprite = obj as Sprite;
            }
          }
        );

         ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L3Makeup/eyeline/c/" + ind + ".png", obj =>
			    {
            if(obj != null)
            {
              _makeEyeliner[1].sprite = obj as Sprite;
            }
          }
        );
    }

    /// <summary>
    /// Same two-layer pattern, writing to _makeEyelash slots 0 and 1.
    /// </summary>
    private void addmakeEyelash()
    {
       int ind = DressData.Instance.getdata("eyelash");
       ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L3Makeup/eyelash/o/" + ind + ".png", obj =>
			    {
            if(obj != null)
            {
              _makeEyelash[0].sprite = obj as Sprite;
            }
          }
        );

         ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L3Makeup/eyelash/c/" + ind + ".png", obj =>
			    {
            if(obj != null)
            {
              _makeEyelash[1].sprite = obj as Sprite;
            }
          }
        );
    }

    /// <summary>
    /// Blush is a single layer, so only one image is requested.
    /// </summary>
    private void addmakeBlush()
    {
       int ind = DressData.Instance.getdata("blush");
       ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L3Makeup/blush/" + ind + ".png", obj =>
			    {
            if(obj != null)
            {
              _makeBlush.sprite = obj as Sprite;
            }
          }
        );
    }

    /// <summary>
    /// Six layers, folders 1 to 6 into _makeLipstick slots 0 to 5, so that array needs at least six
    /// renderers; each request succeeds or fails on its own.
    /// </summary>
    private void addmakeLipstick()
    {
       int ind = DressData.Instance.getdata("lipstick");
       ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L3Makeup/lipstick/1/" + ind + ".png", obj =>
			    {
            if(obj != null)
            {
              _makeLipstick[0].sprite = obj as Sprite;
            }
          }
        );

        ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L3Makeup/lipstick/2/" + ind + ".png", obj =>
			    {
            if(obj != null)
            {
              _makeLipstick[1].sprite = obj as Sprite;
            }
          }
        );

        ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L3Makeup/lipstick/3/" + ind + ".png", obj =>
			    {
            if(obj != null)
            {
              _makeLipstick[2].sprite = obj as Sprite;
            }
          }
        );

        ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L3Makeup/lipstick/4/" + ind + ".png", obj =>
			    {
            if(obj != null)
            {
              _makeLipstick[3].sprite = obj as Sprite;
            }
          }
        );

        ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L3Makeup/lipstick/5/" + ind + ".png", obj =>
			    {
            if(obj != null)
            {
              _makeLipstick[4].sprite = obj as Sprite;
            }
          }
        );

        ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L3Makeup/lipstick/6/" + ind + ".png", obj =>
			    {
            if(obj != null)
            {
              _makeLipstick[5].sprite = obj as Sprite;
            }
          }
        );
    }

    /// <summary>
    /// Only the dress has an else branch: with no dress choice its two slots are blanked, while
    /// top, tail, fin and bag keep whatever the scene already shows.
    /// </summary>
    private void setDressDataTo()
    {

      if ( DressData.Instance.getdata("top") != 255 ){
        updateTopSprite(DressData.Instance.getdata("top"));   
      }

      if ( DressData.Instance.getdata("dress") != 255 ){
        updateDressSprite(DressData.Instance.getdata("dress"));   
      } else {
        _modelArmature.ChangeSpriteMesh("dress_dress_1", _emptySkin, null, true);
        _modelArmature.ChangeSpriteMesh("dress_dress_2", _emptySkin, null, true);

      }

      if ( DressData.Instance.getdata("tail") != 255 ){
        updateTailSprite(DressData.Instance.getdata("tail"));   
      }

      if ( DressData.Instance.getdata("fin") != 255 ){
        updateFinSprite(DressData.Instance.getdata("fin"));   
      }

      if ( DressData.Instance.getdata("bag") != 255 ){
        updateBagSprite(DressData.Instance.getdata("bag"));   
      }
    }

    private void updateTopSprite(int indext){
          ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L4Dress/top/" + indext + ".png", obj =>
			    {
            if(obj != null)
            {
              _topsprite.sprite = obj as Sprite;
            }
          }
        );
    }

    /// <summary>
    /// Dress images load as Texture2D because they go into armature slots through ChangeSpriteMesh
    /// with the multi-alpha material; index 2 puts 2_1.png into dress_dress_1 and 2_2.png into
    /// dress_dress_2.
    /// </summary>
    private void updateDressSprite(int indext){
        ResourcesLoader.Instance.loadStreamingAssets<Texture2D>("L4Dress/dress/" + indext + "_1.png", obj =>
			  {
          if(obj != null)
          {
            _modelArmature.ChangeSpriteMesh("dress_dress_1", obj as Texture2D, _matailmuiltAlpha, true);
          }
        }
      );

      ResourcesLoader.Instance.loadStreamingAssets<Texture2D>("L4Dress/dress/" + indext + "_2.png", obj =>
			  {
          if(obj != null)
          {
            _modelArmature.ChangeSpriteMesh("dress_dress_2", obj as Texture2D, _matailmuiltAlpha, true);
          }
        }
      );
    }

    private void updateBagSprite(int indext){
          ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L4Dress/bag/" + indext + ".png", obj =>
			    {
            if(obj != null)
            {
              _changeBagSprite.sprite = obj as Sprite;
            }
          }
        );
    }

    /// <summary>
    /// Tail and fin use the same material as the dress and fill the fish slots 1 and 2.
    /// </summary>
    private void updateTailSprite(int indext){
          ResourcesLoader.Instance.loadStreamingAssets<Texture2D>("L4Dress/tail/" + indext + ".png", obj =>
			    {
            if(obj != null)
            {
              _modelArmature.ChangeSpriteMesh("dress_fish_1", obj as Texture2D, _matailmuiltAlpha, true);
            }
          }
        );
    }

    private void updateFinSprite(int indext){
          ResourcesLoader.Instance.loadStreamingAssets<Texture2D>("L4Dress/fin/" + indext + ".png", obj =>
			    {
            if(obj != null)
            {
              _modelArmature.ChangeSpriteMesh("dress_fish_2", obj as Texture2D, _matailmuiltAlpha, true);
            }
          }
        );
    }

    private void prehideDress()
    {
      _modelArmature.ChangeSpriteMesh("dress_dress_1", _emptySkin, null, true);
      _modelArmature.ChangeSpriteMesh("dress_dress_2", _emptySkin, null, true);
    }

    /// <summary>
    /// Three cases: with a color chosen, the color is folded into a file suffix and the hair-color
    /// material is used; with neither chosen, the 0_0 base hair loads; with only a style chosen,
    /// that style loads with suffix 0. Colors below 6 map to 0 and larger ones drop by 5, so color
    /// 7 with style 4 reads Hair_1/4_2.png and Hair_2/4_2.png.
    /// </summary>
    private void setHairDataTo(){
      int haircolor = DressData.Instance.getdata("hairColor");
      int hairstyle = DressData.Instance.getdata("hairStyle");

      if ( haircolor != 255 ){
          int hair2clor = 0;
          if ( haircolor < 6 ){
            hair2clor = 0;
          } else {
            hair2clor = haircolor - 5;
          }

          // A color without a style falls back to style 0.
          if ( hairstyle == 255 ){
            hairstyle = 0;
          }
          ResourcesLoader.Instance.loadStreamingAssets<Texture2D>("L5Hair/Hair_1/" + hairstyle + "_" + hair2clor + ".png", obj =>
              {
                if(obj != null)
                {
                  _modelArmature.ChangeSpriteMesh("hair_hair_1", obj as Texture2D, _matHairColor, true);
                }
              }
            );

            ResourcesLoader.Instance.loadStreamingAssets<Texture2D>("L5Hair/Hair_2/" + hairstyle + "_" + hair2clor + ".png", obj =>
              {
                if(obj != null)
                {
                  _modelArmature.ChangeSpriteMesh("hair_hair_2", obj as Texture2D, _matHairColor, true);
                }
              }
            );
      } else if (haircolor == 255 && hairstyle == 255) {
           changehairBaseTexModel();
      } else if (hairstyle != 255 ){
           loadhairdata(hairstyle, 0);
      }
    }

    /// <summary>
    /// Loads both hair layers with the multi-alpha material instead of _matHairColor; it is reached
    /// only when a style but no color is set, so haircolor is 0 here.
    /// </summary>
    private void loadhairdata(int hairstyle, int haircolor){
      ResourcesLoader.Instance.loadStreamingAssets<Texture2D>("L5Hair/Hair_1/" + hairstyle + "_" + haircolor + ".png", obj =>
          {
            if(obj != null)
            {
              _modelArmature.ChangeSpriteMesh("hair_hair_1", obj as Texture2D, _matailmuiltAlpha, true);
            }
          }
        );

        ResourcesLoader.Instance.loadStreamingAssets<Texture2D>("L5Hair/Hair_2/" + hairstyle + "_" + haircolor + ".png", obj =>
          {
            if(obj != null)
            {
              _modelArmature.ChangeSpriteMesh("hair_hair_2", obj as Texture2D, _matailmuiltAlpha, true);
            }
          }
        );
    }

    /// <summary>
    /// Default hair, style 0 with suffix 0, used when neither hair value is set.
    /// </summary>
    private void changehairBaseTexModel(){
        ResourcesLoader.Instance.loadStreamingAssets<Texture2D>("L5Hair/Hair_1/0_0.png", obj =>
          {
            if(obj != null)
            {
              _modelArmature.ChangeSpriteMesh("hair_hair_1", obj as Texture2D, _matailmuiltAlpha, true);
            }
          }
        );

        ResourcesLoader.Instance.loadStreamingAssets<Texture2D>("L5Hair/Hair_2/0_0.png", obj =>
          {
            if(obj != null)
            {
              _modelArmature.ChangeSpriteMesh("hair_hair_2", obj as Texture2D, _matailmuiltAlpha, true);
            }
          }
        );
    }

    /// <summary>
    /// Hands control to LevelClassManager; the intro sequence begins only when levelClassFinish is
    /// called.
    /// </summary>
    public void beganGame()
    {
      LevelClassManager.StartPlay();
    }

    public void levelClassFinish()
    {
      StartCoroutine(beganShow()); //初始化游戏过场
    }

    /// <summary>
    /// Waits 0.4 s before the model moves in.
    /// </summary>
    IEnumerator beganShow(){
      yield return new WaitForSeconds(0.4f);
      dialogDressModel();
    }

    private void dialogDressModel(){
      // The dialog opens only after the 0.6 s tween brings the model back to the position saved in
      // prehide, while the idle animation starts at once.
      _model.transform.DOLocalMove(_modelPos, 0.6f, false).OnComplete(() =>
      {
        DialogPopManager.Show("DialogConfigLevel_7", dialogFinish, dialogPlayCallB, dialogStopCallB);
      });

      _model.Play("daiji");
    }

    /// <summary>
    /// Switches the model to the lv7 animation when the dialog reaches step 1; other steps leave
    /// the animation as it is.
    /// </summary>
    private void dialogPlayCallB(int step) {
       if ( step == 1 ){
          _model.Play("lv7");
       }
    }
    /// <summary>
    /// Hides _hidemouth whenever a dialog step stops, whatever the step number.
    /// </summary>
    private void dialogStopCallB(int step){
      _hidemouth.SetActive(false);
    }

    private void dialogFinish(){
      beganPlay();
    }

    /// <summary>
    /// Runs once the dialog ends: shows the UI buttons, opens the tool plate and only now wires the
    /// next button, so the level can't be finished during the intro.
    /// </summary>
    private void beganPlay()
    {
      UIButtonShow.ShowUIButton();
      _toolsPlate.popTools();
      _nextBtn.AddListener(nextBtnclick);
    }

    private void nextBtnclick(GameObject obj)
    {
      // The button is disabled before the finish sequence starts.
      _nextBtn.enabled = false;
      LevelAllFinish();
    }

    IEnumerator reset2ndToolVo()
    {
      yield return new WaitForSeconds(3.6f);
      _play2ndtoolvo = false;
    }



    // new tools 2nd

    IEnumerator resetChanging()
    {
      yield return new WaitForSeconds(0.3f);
      _ischanging = false;
    }

    DragHoverTool _hovertool;

    /// <summary>
    /// Swaps the main plate for the second-level panel built from the hovered tool's prefab,
    /// remembers the tool for OnSelectPaster, wires every item in the panel, then previews item 1
    /// on the model right away.
    /// </summary>
    public void onToolsHover(DragHoverTool toolbase)
    {
       _toolsPlate.hideTools();
       _hovertool = toolbase;
        // The returned object is expected to carry a ToolsImageLoader and CollisionClickTool
        // children, both read below.
        var st = secondTools.loadSecondTools(toolbase.get2ndProfab);

        //setup new tools 2nd


        var toolsImger = st.GetComponent<ToolsImageLoader>();
        toolsImger.OnSelectItem += OnSelectPaster;

        string toolName = toolbase.get2ndIconName;
        List<Sprite> subToolSprs = get2ndToolsSprite(toolName);

        // Items get sprites by position from the prefix-filtered atlas list, so the list must hold
        // at least as many sprites as the panel has CollisionClickTool children.
        CollisionClickTool[] subTools = st.GetComponentsInChildren<CollisionClickTool>();
        //注釋：引用唤起的道具  		根据名字判断
        for (int i = 0; i < subTools.Length; i++) {
            CollisionClickTool ctool = subTools[i];
            ctool.tool_default_Image.sprite = subToolSprs[i];
            ctool.gameObject.name = toolName + i;
            // Each item shares the hovered tool's colliders container, which OnSelectPaster later
            // enables.
            ctool.collidersContainer = toolbase.collidersContainer;
            ctool.updateContainer();
            // toolIndex is 1-based and becomes the asset index in the updata methods, so item i
            // loads file i + 1.
            ctool.toolIndex = i + 1;
            ctool.OnPastered += onToolsPastered;

            // Odd positions, toolIndex 2, 4, 6 and so on, are passed to the UI for locking under a
            // product id from getSecondToolLockId.
            if (i % 2 == 1)
            {
              // jiesuo courrency ;
              string productsId = _ui.getSecondToolLockId(ctool);
              _ui.lockTool(ctool,productsId, StoreManager.MiniStoreType.DECORATION);
            }
        }

        secondTools.popTools();

        //first time to play some au
        if(toolName == "bracelet")
        	AudioManager.Instance.PlaySoundEffect("Level_7/You know what I want!", 1f, 0f);

				// Applies item 1 by name prefix so the model shows a default choice as soon as the
				// panel opens; a name matching none of the prefixes changes nothing.
				if ( toolName.StartsWith("crown") ){
                 updataCrown(1);
        } else if (  toolName.StartsWith("necklace") ){
                 updataNecklace(1);
        } else if (  toolName.StartsWith("bracelet") ){
                 updataBracelet(1);
        } else if (  toolName.StartsWith("bracelet") ){
                 updataBracelet(1);
        } else if (  toolName.StartsWith("staff") ){
                 updataStaff(1);
        } else if (  toolName.StartsWith("coat") ){
                 updateCoat(1);
        }
    }

    /// <summary>
    /// Runs for each paste of a panel item; the _ischanging flag ignores further pastes until
    /// resetChanging clears it 0.3 s later.
    /// </summary>
    public void onToolsPastered(CollisionClickTool tool, Collider2D col)
    {
       //刷新出新的工具
       if ( !_ischanging ){

           _ischanging = true;

           // The border is loaded and built only once, then moved under each newly pasted item
           // with unit scale and zero offset.
           if ( _selectBorder ){
             _selectBorder.transform.SetParent(tool.transform);
             _selectBorder.transform.localScale = new Vector3(1, 1, 1);
             _selectBorder.transform.localPosition = new Vector3(0,0,0);
           } else {
             Sprite vs = Resources.Load<Sprite>("border_");
             _selectBorder = new GameObject("border_");
             _selectBorder.AddComponent<Image>().sprite = vs;
             _selectBorder.transform.SetParent(tool.transform);
             _selectBorder.transform.localScale = new Vector3(1, 1, 1);
             _selectBorder.transform.localPosition = new Vector3(0,0,0);
           }

           // Reveals the panel's confirm control once an item has been pasted.
           var tiamge = secondTools.GetComponentInChildren<ToolsImageLoader>();
           if(tiamge != null)
           	tiamge.showSelectBtn();

            // Dispatch by prefix of the pasted item's toolName with its 1-based toolIndex, e.g. a
            // necklace item with toolIndex 3 loads L7Ceremony/Necklace/3.png.
            string toolName = tool.toolName;
            if ( toolName.StartsWith("crown") ){
                     updataCrown(tool.toolIndex);
            } else if (  toolName.StartsWith("necklace") ){
                     updataNecklace(tool.toolIndex);
            } else if (  toolName.StartsWith("bracelet") ){
                     updataBracelet(tool.toolIndex);
            } else if (  toolName.StartsWith("bracelet") ){
                     updataBracelet(tool.toolIndex);
            } else if (  toolName.StartsWith("staff") ){
                     updataStaff(tool.toolIndex);
            } else if (  toolName.StartsWith("coat") ){ //bag 不存在有
                     updateCoat(tool.toolIndex);
            }
            
            StartCoroutine(resetChanging());
      }
    }

    /// <summary>
    /// Fired when the panel's selection is confirmed: returns to the main plate, enables every
    /// Collider2D under the hovered tool's container, plays particles there and schedules
    /// delayFinish after 1.1 s. It reads _hovertool, so onToolsHover must have run first, and it
    /// clears the field afterwards.
    /// </summary>
    private void OnSelectPaster(){

      secondTools.hideTools();
      _toolsPlate.popTools();

      //激活可粘贴状态
      Collider2D[] cols = _hovertool.collidersContainer.GetComponentsInChildren<Collider2D>();
      foreach(Collider2D c in cols)
      {
        c.enabled = true;
      }

	  if(_hovertool.get2ndIconName.StartsWith("coat"))
	        AudioManager.Instance.PlaySoundEffect("Level_7/you're the real princess now", 1f, 0f);
      //出个tools particles
      showToolParticles(_hovertool.collidersContainer.transform.position);
      StartCoroutine(delayFinish(_hovertool.toolName, 1.1f));
      _hovertool = null;
    }

    #region 十二星座
        
        /// <summary>
        /// Each updata method stores the index in DressData before requesting the image, so the
        /// choice is saved even if the load returns null.
        /// </summary>
        private void updataCrown(int indext){
          // Level_7/you're so gorgeous
          DressData.Instance.setData("crown", indext);
          ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L7Ceremony/Crown/" + indext + ".png", obj =>
			    {
            if(obj != null)
            {
              _CeremenoyCrownSpr.sprite = obj as Sprite;
            }
          }
        );
        // Voice line guarded by the shared _play2ndtoolvo flag and re-armed by reset2ndToolVo.
        if(!_play2ndtoolvo){ 
            _play2ndtoolvo = true;
         AudioManager.Instance.PlaySoundEffect("Level_7/you're so gorgeous", 1f, 0f);
         StartCoroutine(reset2ndToolVo());
        }
        }

        private void updataNecklace(int indext){
          // Level_7/yes,I like it!
          DressData.Instance.setData("necklace", indext);
          ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L7Ceremony/Necklace/" + indext + ".png", obj =>
			    {
            if(obj != null)
            {
              _CeremenoyNecklaceSpr.sprite = obj as Sprite;
            }
          }
        );
        
        if(!_play2ndtoolvo){ 
            _play2ndtoolvo = true;
             AudioManager.Instance.PlaySoundEffect("Level_7/yes,I like it!", 1f, 0f);
              StartCoroutine(reset2ndToolVo());
        }

        }

        /// <summary>
        /// Bracelet and coat don't touch the shared voice-line flag.
        /// </summary>
        private void updataBracelet(int indext){
          DressData.Instance.setData("bracelet", indext);
          ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L7Ceremony/Bracelet/" + indext + ".png", obj =>
			    {
            if(obj != null)
            {
              _CeremenoyBraceletSpr.sprite = obj as Sprite;
            }
          }
        );
      }

        private void updataStaff(int indext){
          // Level_7/wow! I finaly own a cane!
          DressData.Instance.setData("staff", indext);
          ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L7Ceremony/Staff/" + indext + ".png", obj =>
			    {
            if(obj != null)
            {
              _CeremenoyStaffSpr.sprite = obj as Sprite;
            }
          }
        );
        
        if(!_play2ndtoolvo){ 
            _play2ndtoolvo = true;
         AudioManager.Instance.PlaySoundEffect("Level_7/wow! I finaly own a cane!", 1f, 0f);
         StartCoroutine(reset2ndToolVo());
        }

      }

        /// <summary>
        /// The coat fills the two ceremony_coat slots that hidecoat blanked at start.
        /// </summary>
        private void updateCoat(int indext){
          DressData.Instance.setData("coat", indext);
          ResourcesLoader.Instance.loadStreamingAssets<Texture2D>("L7Ceremony/Coat/" + indext + "_1.png", obj =>
			    {
            if(obj != null)
            {
              _modelArmature.ChangeSpriteMesh("ceremony_coat_1", obj as Texture2D, _matailmuiltAlpha, true);
            }
          }
        );

         ResourcesLoader.Instance.loadStreamingAssets<Texture2D>("L7Ceremony/Coat/" + indext + "_2.png", obj =>
			    {
            if(obj != null)
            {
              _modelArmature.ChangeSpriteMesh("ceremony_coat_2", obj as Texture2D, _matailmuiltAlpha, true);
            }
          }
        );
        
        }

    #endregion



    /// <summary>
    /// Waits, marks the named tool finished when _ui returns one, then runs checkFinish.
    /// </summary>
    private IEnumerator delayFinish(string toolName, float delay)
    {
	  yield return new WaitForSeconds(delay);
	  BaseTool tool = _ui.getTool(toolName);
	  if(tool != null) tool.finishTool();
	  checkFinish();
    }

    /// <summary>
    /// The instance is parented to /Canvas without keeping its world position, then its world
    /// position is set to pos.
    /// </summary>
    protected void showToolParticles(Vector3 pos)
	{
		var p = Object.Instantiate(Resources.Load<GameObject>("1toolstar"));
    	p.transform.SetParent(GameObject.Find("/Canvas").transform,false);
    	p.transform.position = pos;
		AudioManager.Instance.PlaySoundEffect("UI/shiny", 1f, 0f);
	}

    /// <summary>
    /// Looks up tool1 to tool5, since i runs from 1 to 5, and clears allFinish if any of them is
    /// unfinished.
    /// </summary>
    private void checkFinish()
	{
        bool allFinish = true;
        for(int i = 1; i < 6; i++)
        {
          BaseTool tool = _ui.getTool("tool" + i);
          if(!tool.toolFinished) allFinish = false;
        }

        if(allFinish)
        {
        }
    }

    /// <summary>
    /// Closes both tool panels and the UI buttons before the timed finish sequence.
    /// </summary>
    private void LevelAllFinish()
    {
       _toolsPlate.hideTools();
       secondTools.hideTools();
       UIButtonShow.HideUIButton();
       StartCoroutine(levelFinish());
    }

    /// <summary>
    /// After 1.6 s it plays the finish particles, unloads the Ceremony atlas, stores the character
    /// position for the current level and requests the EndingStory scene with a 1.9 s delay. The
    /// second 1.9 s wait matches that delay; then every non-null object in DressData.unDestroyData
    /// is reparented under /DontDestory if that object exists.
    /// </summary>
    private IEnumerator levelFinish()
    {
  	  yield return new WaitForSeconds(1.6f);
      showParticlesLevel(this.transform.position - Vector3.up);
      AtlasResourceManager.Instance.unloadAtlasResources("Ceremony");//切换到下一关，请释放本关卡资源
      GameData.Instance.setCharacterPosition(GameData.Instance.CurrentLevelId);
      MySceneManager.Instance.replaceSceneNoAds("EndingStory",true, 1.9f);
      AudioManager.Instance.PlaySoundEffect("UI/theStarsFlash", 1f, 0f);
      yield return new WaitForSeconds(1.9f);
      //DontDestroy
      var DontDestroy = GameObject.Find("/DontDestory");
      foreach(KeyValuePair<string,GameObject> p in DressData.unDestroyData)
      {
      	if(p.Value != null && DontDestroy != null)
      	p.Value.transform.SetParent(DontDestroy.transform);
      }
			
    }

    protected void showParticlesLevel(Vector3 pos)
	{
		var p = Object.Instantiate(Resources.Load<GameObject>("particles_finishlevel"));
    	p.transform.SetParent(GameObject.Find("/Canvas").transform,false);
	}

   /// <summary>
   /// Returns the Ceremony atlas entries whose names start with tType, in atlas order; the result
   /// is empty when none match.
   /// </summary>
   public List<Sprite> get2ndToolsSprite(string tType){
		Object[] atlasSprites = AtlasResourceManager.Instance.getAtlasResource("Ceremony");
		List<Sprite> result = new List<Sprite>();
   	for (int i = 0; i < atlasSprites.Length; i++) {
   		if(atlasSprites[i].name.StartsWith(tType)){
   			result.Add(atlasSprites[i] as Sprite);
   		}
   	}
   	return result;
   }


}
