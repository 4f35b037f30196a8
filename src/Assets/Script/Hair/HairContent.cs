/*
 * Runs a hair-styling level on two views of one character: a Spine back view used while styling,
 * and a Bones2D front armature dressed at the end. Start parks the back view off to the side; when
 * the level class finishes it slides back in and the tool plate opens with tool2 to tool5 masked.
 * Finishing tool1 unlocks tool2, finishing tool2 unlocks tools 3 to 5 and shows the next button.
 * Tools 3 to 5 open a second panel of style, color or wear items; each pick is written to
 * DressData and cross-faded onto the back view. The next button then hides the panels, copies the
 * saved makeup, dress and hair onto the front armature, plays a dialog and loads the Map scene.
 * The paste handlers share one 0.4 s change guard, one voice cooldown and one selection border.
 */
using DG.Tweening;
using DG.Tweening.Core;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HairContent : MonoBehaviour
{
    /// <summary>
    /// Looks up the level's tools by the names "tool1" to "tool5" and supplies the lock ids for
    /// second-panel items.
    /// </summary>
    public HairUIManger _ui;

    /// <summary>
    /// Front-view model; its parent is tweened for the dialog and its Bones2D.Armature receives
    /// every front-view slot texture.
    /// </summary>
    public Animator _model;
    private Vector3 _modelPos;
    /// <summary>
    /// Cached in prehide from Start, so every ChangeSpriteMesh call in this class needs Start to
    /// have run first.
    /// </summary>
    private Bones2D.Armature _modelArmature;

    /// <summary>
    /// Put on both dress slots with a null material to blank them, both before a dress loads and
    /// when none is saved.
    /// </summary>
    public Texture2D _emptySkin;
    public SpriteRenderer _topsprite ;
    /// <summary>
    /// Material passed with the tail, fin and default hair textures; picked hair colors instead use
    /// the back hair sprite's shared material.
    /// </summary>
    public Material _matailmuiltAlpha;
    public SpriteRenderer _changeBagSprite ;
    /// <summary>
    /// Six renderers, filled from the folders lipstick/1 to lipstick/6 into elements 0 to 5, so the
    /// array needs at least six entries.
    /// </summary>
    public SpriteRenderer[] _makeLipstick;
    public SpriteRenderer _makeBlush;
    /// <summary>
    /// Element 0 gets the sprite from the "o" folder and element 1 the one from the "c" folder;
    /// eyeliner and eyelash follow the same pairing.
    /// </summary>
    public SpriteRenderer[] _makeEyeshadow;
    public SpriteRenderer[] _makeEyeliner;
    public SpriteRenderer[] _makeEyelash;

    /// <summary>
    /// Back-view Spine model that is shown during styling; prehide parks it at local x 10 and
    /// ShowBackModel tweens it back.
    /// </summary>
    public Spine.Unity.SkeletonAnimation _modelBack;
    /// <summary>
    /// The back model's scene-set local position, saved before it is parked so ShowBackModel can
    /// return it exactly.
    /// </summary>
    private Vector3 _modelBackPos;
    /// <summary>
    /// Swaps textures on named slots of the back model.
    /// </summary>
    public DressChangeSlotTexContral _modelBackChange;

    /// <summary>
    /// Style and color last applied to the back view; both start at 0 and item indices start at 1,
    /// so the first pick always counts as a change.
    /// </summary>
    private int _hairStyleindex;
    private int _hairColorindex;
    /// <summary>
    /// Starts at 255, the value this class treats as nothing chosen, so the first wear pick always
    /// differs and is applied.
    /// </summary>
    private int _hairWearindex = 255;
    /// <summary>
    /// Hue values written to the material's "_Hue" for colors 1 to 5, read as hsv_H[color - 1]; for
    /// example color 3 gives 272.
    /// </summary>
    private int[] hsv_H = new int[] { 44, 31, 272, 311, 217 };

    /// <summary>
    /// The two back hair sprites are cross-faded: one fades in with the new texture while the other
    /// fades out and then copies it.
    /// </summary>
    public SpriteRenderer _hairBackSpr;
    public SpriteRenderer _hairBackSprVice;
    public SpriteRenderer _hairwearSpr;

    public GameObject _hidemouth;

    public ToolsPlate _toolsPlate;

    public SecondTools secondTools;
    /// <summary>
    /// Created on the first pick and then re-parented to whichever item is picked next, so only one
    /// border is ever shown across all three panels.
    /// </summary>
    private GameObject _selectBorder;
    /// <summary>
    /// Gets its click listener in beganShow and is scaled in by enableTool2 once tool2 is done.
    /// </summary>
    public UIButtonDown _nextBtn;

    /// <summary>
    /// Set by each paste handler and cleared 0.4 s later by resetChanging; pastes in that window
    /// are ignored in all three panels.
    /// </summary>
    private bool _ischanging;
    
    public Transform _StyleZone;
    public Transform _ColorZone;
    public Transform _hairWearZone;

    /// <summary>
    /// Picks which back hair sprite changeHairTexture fills: false means _hairBackSpr is fading in,
    /// true means _hairBackSprVice is.
    /// </summary>
    private bool _isHideBackSpr = true;

    /// <summary>
    /// Voice cooldown shared by the three panels; reset2ndToolVo clears it after 3.6 s.
    /// </summary>
    private bool _play2ndtoolvo;
    /// <summary>
    /// Start only parks the back view and caches the armature; nothing is shown until
    /// levelClassFinish runs.
    /// </summary>
    void Start()
	{
		prehide();
	}
    

    /// <summary>
    /// Saves the back model's position before moving it, because ShowBackModel tweens back to that
    /// saved value.
    /// </summary>
    private void prehide()
    {
        _modelBackPos =_modelBack.transform.localPosition;
        // Only x changes, so the later slide back is purely horizontal.
        _modelBack.transform.localPosition = new Vector3(10f, _modelBackPos.y, _modelBackPos.z);

        _modelArmature = _model.GetComponent<Bones2D.Armature>();
        // Blanks the back model's hairwear and third hair slot and puts on the saved dress before
        // the model is shown.
        changeDressModelBack();
    }

    /// <summary>
    /// Clears the dress slots, waits 0.1 s, applies makeup, waits another 0.1 s, then applies the
    /// dress; showFront starts it alongside setHairDataTo.
    /// </summary>
    private IEnumerator setMakeDataTo()
    {
        prehideDress ();
        yield return new WaitForSeconds(0.1f);
        setMakeDataTod();

        yield return new WaitForSeconds(0.1f);
        setDressDataTo ();
       


    }

    /// <summary>
    /// Each makeup key holding 255 is skipped, so that renderer keeps whatever sprite it already
    /// has.
    /// </summary>
    private void setMakeDataTod()
    {

        if (DressData.Instance.getdata("eyeshadow") != 255)
        {
            addmakeEyeshadow();
        };

        if (DressData.Instance.getdata("eyeliner") != 255)
        {
            addmakeEyeliner();
        };

        if (DressData.Instance.getdata("eyelash") != 255)
        {
            addmakeEyelash();
        };


        if (DressData.Instance.getdata("blush") != 255)
        {
            addmakeBlush();
        };

        if (DressData.Instance.getdata("lipstick") != 255)
        {
            addmakeLipstick();
        }
    }

    /// <summary>
    /// Both loads are asynchronous and each callback writes only its own element, so the order they
    /// complete in does not matter; a failed load leaves the old sprite. For index 4 the paths are
    /// shadow/o/4.png and shadow/c/4.png.
    /// </summary>
    private void addmakeEyeshadow()
    {
        int indext = DressData.Instance.getdata("eyeshadow");

        ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L3Makeup/shadow/o/" + indext + ".png", delegate (Object obj)
        {
            if (obj != null)
            {
                _makeEyeshadow[0].sprite = obj as Sprite;
            }
        });

        ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L3Makeup/shadow/c/" + indext + ".png", delegate (Object obj)
        {
            if (obj != null)
            {
                _makeEyeshadow[1].sprite = obj as Sprite;
            }
        });

    }


    /// <summary>
    /// Same pairing as the eyeshadow: the "o" file goes to element 0 and the "c" file to element 1.
    /// </summary>
    private void addmakeEyeliner()
    {
        int indext = DressData.Instance.getdata("eyeliner");
        ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L3Makeup/eyeline/o/" + indext + ".png", delegate (Object obj)
        {
            if (obj != null)
            {
                _makeEyeliner[0].sprite = obj as Sprite;
            }
        });

        ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L3Makeup/eyeline/c/" + indext + ".png", delegate (Object obj)
        {
            if (obj != null)
            {
                _makeEyeliner[1].sprite = obj as Sprite;
            }
        });

    }
    private void addmakeEyelash()
    {
        int indext = DressData.Instance.getdata("eyelash");
        ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L3Makeup/eyelash/o/" + indext + ".png", delegate (Object obj)
        {
            if (obj != null)
            {
                _makeEyelash[0].sprite = obj as Sprite;
            }
        });

        ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L3Makeup/eyelash/c/" + indext + ".png", delegate (Object obj)
        {
            if (obj != null)
            {
                _makeEyelash[1].sprite = obj as Sprite;
            }
        });

    }
    /// <summary>
    /// Blush uses one sprite with no subfolder, for example blush/2.png.
    /// </summary>
    private void addmakeBlush()
    {
        int indext = DressData.Instance.getdata("blush");
        ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L3Makeup/blush/" + indext + ".png", delegate (Object obj)
        {
            if (obj != null)
            {
                _makeBlush.sprite = obj as Sprite;
            }
        });

    }
    /// <summary>
    /// Starts six independent loads, one per lipstick layer; for index 3 they read lipstick/1/3.png
    /// to lipstick/6/3.png into elements 0 to 5.
    /// </summary>
    private void addmakeLipstick()
    {
        int indext = DressData.Instance.getdata("lipstick");

        ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L3Makeup/lipstick/1/" + indext + ".png", delegate (Object obj)
        {
            if (obj != null)
            {
                _makeLipstick[0].sprite = obj as Sprite;
            }
        });

        ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L3Makeup/lipstick/2/" + indext + ".png", delegate (Object obj)
        {
            if (obj != null)
            {
                _makeLipstick[1].sprite = obj as Sprite;
            }
        });

        ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L3Makeup/lipstick/3/" + indext + ".png", delegate (Object obj)
        {
            if (obj != null)
            {
                _makeLipstick[2].sprite = obj as Sprite;
            }
        });

        ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L3Makeup/lipstick/4/" + indext + ".png", delegate (Object obj)
        {
            if (obj != null)
            {
                _makeLipstick[3].sprite = obj as Sprite;
            }
        });
        ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L3Makeup/lipstick/5/" + indext + ".png", delegate (Object obj)
        {
            if (obj != null)
            {
                _makeLipstick[4].sprite = obj as Sprite;
            }
        });
        ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L3Makeup/lipstick/6/" + indext + ".png", delegate (Object obj)
        {
            if (obj != null)
            {
                _makeLipstick[5].sprite = obj as Sprite;
            }
        });
    }



    /// <summary>
    /// Top, tail, fin and bag are skipped when 255. The dress alone is blanked explicitly, so a
    /// dress left on the slots from earlier does not stay.
    /// </summary>
    private void setDressDataTo()
    {
        if (DressData.Instance.getdata("top") != 255)
        {
            updateTopSprite(DressData.Instance.getdata("top"));
        };

        if (DressData.Instance.getdata("dress") != 255)
        {
            updateDressSprite(DressData.Instance.getdata("dress"));
        }else{
            _modelArmature.ChangeSpriteMesh("dress_dress_1",_emptySkin, null);
            _modelArmature.ChangeSpriteMesh("dress_dress_2",_emptySkin, null);
        };


        if (DressData.Instance.getdata("tail") != 255)
        {
            updateTailSprite(DressData.Instance.getdata("tail") );
        };
      
        if (DressData.Instance.getdata("fin") != 255 )
        {
            updateFinSprite(DressData.Instance.getdata("fin"));
        }
      

  

        if (DressData.Instance.getdata("bag") != 255)
        {
            updateBagSprite(DressData.Instance.getdata("bag"));
        }
       

    

    }

   /// <summary>
   /// The top is a plain sprite swap, not an armature slot.
   /// </summary>
   private void updateTopSprite(int indext)
    {
        ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L4Dress/top/" + indext + ".png", delegate (Object obj)
        {
            if (obj != null)
            {
                _topsprite.sprite = obj as Sprite;
            }
        });
    }

    /// <summary>
    /// A dress is two textures for two slots; dress 3 loads dress/3_1.png into dress_dress_1 and
    /// dress/3_2.png into dress_dress_2.
    /// </summary>
    private void updateDressSprite(int indext)
    {
        ResourcesLoader.Instance.loadStreamingAssets<Texture2D>("L4Dress/dress/" + indext + "_1.png", delegate (Object obj)
        {
            if (obj != null)
            {
                _modelArmature.ChangeSpriteMesh("dress_dress_1", (obj as Texture2D));
            }
        });
        ResourcesLoader.Instance.loadStreamingAssets<Texture2D>("L4Dress/dress/" + indext + "_2.png", delegate (Object obj)
        {
            if (obj != null)
            {
                _modelArmature.ChangeSpriteMesh("dress_dress_2", (obj as Texture2D));
            }
        });

    }
    private void updateBagSprite(int indext)
    {
        ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L4Dress/bag/" + indext + ".png", delegate (Object obj)
        {
            if (obj != null)
            {
                _changeBagSprite.sprite = obj as Sprite;
            }
        });
    }

    /// <summary>
    /// The tail goes to the armature slot dress_fish_1 with the shared _matailmuiltAlpha material.
    /// </summary>
    private void updateTailSprite(int indext)
    {
        ResourcesLoader.Instance.loadStreamingAssets<Texture2D>("L4Dress/tail/" + indext + ".png", delegate (Object obj)
        {
            if (obj != null)
            {
                _modelArmature.ChangeSpriteMesh("dress_fish_1", (obj as Texture2D), _matailmuiltAlpha);
            }
        });
    }

    /// <summary>
    /// The fin goes to dress_fish_2 with the same material as the tail.
    /// </summary>
    private void updateFinSprite(int indext)
    {
        ResourcesLoader.Instance.loadStreamingAssets<Texture2D>("L4Dress/fin/" + indext + ".png", delegate (Object obj)
        {
            if (obj != null)
            {
                _modelArmature.ChangeSpriteMesh("dress_fish_2", (obj as Texture2D), _matailmuiltAlpha);
            }
        });
    }

    /// <summary>
    /// Runs first in setMakeDataTo so both dress slots are blank until setDressDataTo loads the
    /// saved dress.
    /// </summary>
    private void prehideDress()
    {
        _modelArmature.ChangeSpriteMesh("dress_dress_1", _emptySkin, null);
        _modelArmature.ChangeSpriteMesh("dress_dress_2", _emptySkin, null);
    }

    /// <summary>
    /// Copies the back view's hair onto the front armature. Colors below 6 use texture 0 and colors
    /// 6 and up use color - 5; for example color 7 with style 2 loads 2_2.png. A missing style
    /// becomes 0.
    /// </summary>
    private void setHairDataTo()
    {
        int _hair_color = DressData.Instance.getdata("hairColor");
        int _hair_style = DressData.Instance.getdata("hairStyle");

        if (_hair_color != 255)
        {
            int _hair_color_index = 0;
            if (_hair_color < 6)
            {
                _hair_color_index = 0;
            }
            else
            {

                // Colors 1 to 5 are hue tints on texture 0, so only colors from 6 need their own
                // texture; 6 maps to 1.
                _hair_color_index = _hair_color - 5;
            }

            if (_hair_style == 255)
            {
                _hair_style = 0;
            }

            ResourcesLoader.Instance.loadStreamingAssets<Texture2D>("L5Hair/Hair_1/" + _hair_style + "_" + _hair_color_index + ".png", delegate (Object obj)
            {
                if (obj != null)
                {
                    // Uses the material whose _Hue updateHairSprite sets, so the front hair takes
                    // the back view's tint.
                    _modelArmature.ChangeSpriteMesh("hair_hair_1", (obj as Texture2D), _hairBackSpr.sharedMaterial);
                }
            });
            ResourcesLoader.Instance.loadStreamingAssets<Texture2D>("L5Hair/Hair_2/" + _hair_style + "_" + _hair_color_index + ".png", delegate (Object obj)
            {
                if (obj != null)
                {

                    _modelArmature.ChangeSpriteMesh("hair_hair_2", (obj as Texture2D), _hairBackSpr.sharedMaterial);
                }
            });
        }
        else
        {
            // With no color saved, the hair uses _matailmuiltAlpha without any tint: base 0_0 if
            // no style is saved either, otherwise the saved style with color 0.
            if (_hair_color == 255 && _hair_style == 255)
            {
                changehairBaseTexModel();
            }
            else
            {
                loadhairdata(_hair_style,0);
            }

        }

    }
    /// <summary>
    /// Loads both halves of one style and color pair, for example 2_0.png from Hair_1 and Hair_2.
    /// </summary>
    private void loadhairdata(int hairstyle , int haircolor)
    {
        ResourcesLoader.Instance.loadStreamingAssets<Texture2D>("L5Hair/Hair_1/" + hairstyle + "_" + haircolor + ".png", delegate (Object obj)
        {
            if (obj != null)
            {
                _modelArmature.ChangeSpriteMesh("hair_hair_1", (obj as Texture2D), _matailmuiltAlpha);
            }
        });
        ResourcesLoader.Instance.loadStreamingAssets<Texture2D>("L5Hair/Hair_2/" + hairstyle + "_" + haircolor + ".png", delegate (Object obj)
        {
            if (obj != null)
            {

                _modelArmature.ChangeSpriteMesh("hair_hair_2", (obj as Texture2D), _matailmuiltAlpha);
            }
        });
    }
    /// <summary>
    /// Fixed default 0_0 hair for when neither style nor color was ever saved.
    /// </summary>
    private void changehairBaseTexModel()
    {
        ResourcesLoader.Instance.loadStreamingAssets<Texture2D>("L5Hair/Hair_1/0_0.png", delegate (Object obj)
        {
            if (obj != null)
            {
                _modelArmature.ChangeSpriteMesh("hair_hair_1", (obj as Texture2D), _matailmuiltAlpha);
            }

        });
        ResourcesLoader.Instance.loadStreamingAssets<Texture2D>("L5Hair/Hair_2/0_0.png", delegate (Object obj)
        {
            if (obj != null)
            {

                _modelArmature.ChangeSpriteMesh("hair_hair_2", (obj as Texture2D), _matailmuiltAlpha);
            }


        });
    }

    /// <summary>
    /// The hairwear and third hair slots are always blanked, while the dress slot changes only when
    /// a dress is saved. Resetting _Hue on the shared material makes the back hair start untinted.
    /// </summary>
    private void changeDressModelBack()
    {
        changeBackSlotTex("hair/hairwear", "L3Makeup/emptyskin.png");
        changeBackSlotTex("hair/hair_3", "L3Makeup/emptyskin.png");
        if (DressData.Instance.getdata("dress") != 255)
        {
            changeBackSlotTex("dress/dress_1", "L4Dress/dress/" + DressData.Instance.getdata("dress") + "_1.png");
        }

        _hairBackSpr.sharedMaterial.SetInt("_Hue", 0);
    }

    /// <summary>
    /// Unlike the other loaders, the callback runs changeSlotSkin even when the load returns null.
    /// </summary>
    private void changeBackSlotTex(string slotName, string texPath)
    {
        ResourcesLoader.Instance.loadStreamingAssets<Texture2D>(texPath, delegate (Object obj)
        {
            _modelBackChange.changeSlotSkin(slotName, obj as Texture2D);
        });
    }

   /// <summary>
   /// Public entry that starts the level class; levelClassFinish is its matching completion hook.
   /// </summary>
   public void beganGame()
    {
        LevelClassManager.StartPlay();
    }

    public void levelClassFinish()
    {
        StartCoroutine(beganShow());
    }

    /// <summary>
    /// Waits 0.4 s, then slides the back model in and wires the next button.
    /// </summary>
    private IEnumerator beganShow()
    {


        yield return new WaitForSeconds(0.4f);

        ShowBackModel();
        _nextBtn.AddListener(nextBtnclick);

    }

    /// <summary>
    /// Disables and shrinks the button first, then runs showFront.
    /// </summary>
    private void nextBtnclick(GameObject obj)
    {
       
        _nextBtn.enabled = false;
        UIButtonShow.HideUIButton();
        _nextBtn.transform.DOScale(Vector3.zero, 0.4f).SetEase(Ease.InBack);
        StartCoroutine(showFront());
    }

    /// <summary>
    /// The dialog opens only after the model's parent reaches the local origin (0.6 s); "daiji"
    /// plays during the move.
    /// </summary>
    private void dialogDressModel()
    {
        _model.transform.parent.DOLocalMove(Vector3.zero, 0.6f).OnComplete(() =>
        {
            DialogPopManager.Show("DialogConfigLevel_5",dialogFinish, dialogPlayCallB, dialogStopCallB);
        });
        _model.Play("daiji");
    }

    /// <summary>
    /// Only step 1 changes the animation, to "lv5"; other steps keep the current one.
    /// </summary>
    private void dialogPlayCallB(int step)
    {
        switch (step)
        {
            case 1:
                _model.Play("lv5");
                break;
        }
    }

    /// <summary>
    /// Whichever step stops, the mouth-hiding object is turned off.
    /// </summary>
    private void dialogStopCallB(int step)
    {
        _hidemouth.SetActive(false);
    }

    /// <summary>
    /// Returns to "daiji" and starts the level-finish sequence.
    /// </summary>
    private void dialogFinish()
    {
        _model.Play("daiji");
       
        LevelAllFinish();
    }

    /// <summary>
    /// beganPlay runs only after the 0.6 s slide completes, so the tools cannot be used while the
    /// model is still moving.
    /// </summary>
    private void ShowBackModel()
    {
        _modelBack.transform.DOLocalMove(_modelBackPos, 0.6f).OnComplete(beganPlay);
    }

    /// <summary>
    /// Masks tools 2 to 5 and leaves tool1 as it is, so tool1 is the first usable tool; the later
    /// unlocks open the others.
    /// </summary>
    private void beganPlay()
    {

        settool2Enable(false);
        settool3Enable(false);
        settool4Enable(false);
        settool5Enable(false);

        UIButtonShow.ShowUIButton();
        _toolsPlate.popTools();
    }

    private IEnumerator reset2ndToolVo()
    {
        yield return new WaitForSeconds(3.6f);
        _play2ndtoolvo = false;
    }

    private IEnumerator resetChanging() 
    {
        yield return new WaitForSeconds(0.4f);
        _ischanging = false;
    }

    // Called by BubbleTool Add progress
    public void OnBubbleToolAdd(BubbleTool tool)
    {
		print("Add=="+tool.progress);
    }

    // Called by BubbleTool Add Finish
    public void OnBubbleToolAddComplete(BubbleTool tool)
    {

        // Runs when tool1 finishes adding bubbles; it also resets any zoom and passes the bubbles
        // on to tool2.
        print("finish");

        // If the view is scaled above 1, it returns to scale 1 at local (0, 0, 50) over 0.3 s.
        if (transform.localScale.x > 1f)
        {
            transform.DOScale(new Vector3(1f, 1f, 1f), 0.3f);
            transform.DOLocalMove(new Vector3(0, 0, 50), 0.3f);
        }

        BaseTool hairdryer = _ui.getTool("tool2");
        // tool2's BubbleRemoveTool gets the same bubbles tool1 made, so it knows what to remove.
        hairdryer.GetComponent<BubbleRemoveTool>()._bubble = tool.bubbles;
        StartCoroutine(enableTool1());
        // tool2 is enabled at once, while tool1 is marked finished 0.2 s later by enableTool1.
        settool2Enable(true);
    }

    /// <summary>
    /// Marks tool1 finished after 0.2 s and disables its dragging 0.5 s after that.
    /// </summary>
    private IEnumerator enableTool1()
    {

        yield return new WaitForSeconds(0.2f);

        BaseTool tool = _ui.getTool("tool1");
        tool.finishTool();

        yield return new WaitForSeconds(0.5f);

        tool.transform.GetComponent<UGUIDrag>().enabled = false;
    }

    /// <summary>
    /// A missing tool2 is skipped. Disabling shows the "Mask" child, stops dragging and clears the
    /// click sound; enabling does the reverse but does not restore the sound.
    /// </summary>
    private void settool2Enable( bool tActive= true)
    {
        BaseTool bubbleRemoveTool = _ui.getTool("tool2");
        if(bubbleRemoveTool != null)
        {
            if(tActive)
            {
                bubbleRemoveTool.transform.Find("Mask").gameObject.SetActive(false);
                bubbleRemoveTool.transform.GetComponent<UGUIDrag>().enabled = true;
            }else
            {
                bubbleRemoveTool.transform.Find("Mask").gameObject.SetActive(true);
                bubbleRemoveTool.transform.GetComponent<UGUIDrag>().enabled = false;
                bubbleRemoveTool.clickToolSoundPath = string.Empty;
            }
        }
    }


    // Called by BubbleRemoveTool Remove Complete
    public void OnBubbleRemoveComplete(BubbleRemoveTool tool)
    {


        // Runs when tool2 has removed the bubbles: plays the fresh sound and unlocks tools 3 to 5
        // in one step.
        AudioManager.Instance.PlaySoundEffect("Level_2/fresh", 1);
 
        settool3Enable(true);
        settool4Enable(true);
        settool5Enable(true);
        StartCoroutine(enableTool2());


      

    }

    /// <summary>
    /// Stops tool2 dragging after 0.5 s and then scales the next button up to full size.
    /// </summary>
    private IEnumerator enableTool2()
    {

        yield return new WaitForSeconds(0.5f);
        BaseTool tool2 = _ui.getTool("tool2");
        tool2.transform.GetComponent<UGUIDrag>().enabled = false;

        _nextBtn.transform.DOScale(Vector3.one, 0.4f).SetEase(Ease.OutBack);

    }
    


    /// <summary>
    /// Starts the cross-fade first, because that sets _isHideBackSpr, which changeHairTexture uses
    /// to pick its target sprite. For example style 2 with color 3 sets hue 272 and loads
    /// HairBack/2_0.png, while color 8 sets hue 0 and loads 2_3.png.
    /// </summary>
    private void updateHairSprite(int indexstyle, int indexcolor)
    {
        showChangeHair();
        if (indexcolor < 6)
        {
            if (indexcolor != 0)
                _hairBackSpr.sharedMaterial.SetInt("_Hue", hsv_H[indexcolor - 1]);
            else
                _hairBackSpr.sharedMaterial.SetInt("_Hue", 0);
            changeHairTexture("L5Hair/HairBack/" + indexstyle + "_0.png");
        }
        else
        {
            _hairBackSpr.sharedMaterial.SetInt("_Hue", 0);
            changeHairTexture("L5Hair/HairBack/" + indexstyle + "_" + (indexcolor - 5) + ".png");
        }
        // The indices are stored after the load is requested; the paste handlers compare against
        // them to skip repeat picks.
        _hairStyleindex = indexstyle;
        _hairColorindex = indexcolor;
    }

    /// <summary>
    /// The load is asynchronous, so the target sprite is chosen from _isHideBackSpr when the
    /// callback runs, not when the load is requested.
    /// </summary>
    private void changeHairTexture(string path)
    {
        ResourcesLoader.Instance.loadStreamingAssets<Sprite>(path, delegate (Object obj)
        {
            if (obj != null)
            {
                if (!_isHideBackSpr)
                    _hairBackSpr.sprite = obj as Sprite;
                else
                    _hairBackSprVice.sprite = obj as Sprite;
            }
        });
    }

    /// <summary>
    /// Each call swaps which sprite is visible. The one fading out copies the other's sprite when
    /// its 0.2 s fade, delayed 0.1 s, ends, so the two agree once the fade is done.
    /// </summary>
    private void showChangeHair()
    {
        if (_hairBackSpr.color.a <= 0)
        {
            _isHideBackSpr = false;
            _hairBackSpr.DOFade(1, 0.3f);
            _hairBackSprVice.DOFade(0, 0.2f).SetDelay(0.1f).OnComplete(() =>
            {
                _hairBackSprVice.sprite = _hairBackSpr.sprite;
            });
        }
        else
        {
            _isHideBackSpr = true;
            _hairBackSprVice.DOFade(1, 0.3f);
            _hairBackSpr.DOFade(0, 0.2f).SetDelay(0.1f).OnComplete(() =>
            {
                _hairBackSpr.sprite = _hairBackSprVice.sprite;
            });            
        }
    }


    /// <summary>
    /// Unlike tools 2, 4 and 5, enabling leaves dragging off while tool3 is locked, and disabling
    /// keeps its click sound.
    /// </summary>
    private void settool3Enable(bool tActive = true)
    {
        BaseTool Tool3 = _ui.getTool("tool3");
        if (Tool3 != null)
        {
            if (tActive)
            {
                Tool3.transform.Find("Mask").gameObject.SetActive(false);
                if (!Tool3.isToolLocked)
                    Tool3.transform.GetComponent<UGUIDrag>().enabled = true;
            }
            else
            {
                Tool3.transform.Find("Mask").gameObject.SetActive(true);
                Tool3.transform.GetComponent<UGUIDrag>().enabled = false;
            }
        }
    }


    /// <summary>
    /// Opens the style panel. Item i gets the i-th atlas sprite named "hairStyle…", toolIndex i + 1
    /// and the style drop zone. Items at odd positions are store-locked, so with five items the
    /// ones indexed 2 and 4 are locked. The atlas needs at least as many matching sprites as the
    /// panel has items.
    /// </summary>
    public void tool3ONHover()
    {       
        _toolsPlate.hideTools(0f);
        Transform tr = secondTools.loadSecondTools("Hair2nd/Count5");
        ToolsImageLoader toolImageLoader=tr.GetComponent<ToolsImageLoader>();
        // Subscribes the handler that closes the panel, so the select button fires
        // OnStyleSelectPaster.
        toolImageLoader.OnSelectItem += OnStyleSelectPaster; 
        CollisionClickTool[] _itemLists = tr.GetComponentsInChildren<CollisionClickTool>();
        List <Sprite> sprites = get2ndToolsSprite("hairStyle");      
		for (int i = 0; i < _itemLists.Length; i++)
		{
			CollisionClickTool toolitem = _itemLists[i];   
            toolitem.tool_default_Image.sprite = sprites[i];
            toolitem.gameObject.name = "hairStyle_" + i;
            toolitem.collidersContainer = _StyleZone;
		    toolitem.updateContainer();
            toolitem.toolIndex = i + 1;
            toolitem.OnPastered += onStylePastered;
            if (i % 2 == 1)
            {
                string lockId = _ui.getSecondToolLockId( toolitem);
                _ui.lockTool(toolitem, lockId, StoreManager.MiniStoreType.DECORATION);
            }
        }              		 
       secondTools.popTools();
       AudioManager.Instance.PlaySoundEffect("Level_5/Which one is better");
    }

    /// <summary>
    /// Moves the border to the pasted item and shows the select button. If the style changed, it
    /// saves it to DressData and updates the back view. It only starts the voice cooldown here; no
    /// clip plays.
    /// </summary>
    public void onStylePastered(CollisionClickTool tool, Collider2D col)
    {
        if (!_ischanging) {
            _ischanging = true;

            if (_selectBorder)
            {
                _selectBorder.transform.SetParent(tool.transform);
                _selectBorder.transform.localScale = new Vector3(1f, 1f, 1f);
                _selectBorder.transform.localPosition = new Vector3(0f, 0f, 0f);
            }
            else
            {
                // The border is built once as a UI Image from the "border_" resource.
                Sprite border = Resources.Load<Sprite>("border_");

                _selectBorder = new GameObject();

                _selectBorder.name = "border_";

                _selectBorder.AddComponent<Image>().sprite = border;

                _selectBorder.transform.SetParent(tool.transform);

                _selectBorder.transform.localScale = new Vector3(1f, 1f, 1f);
                _selectBorder.transform.localPosition = new Vector3(0f, 0f, 0f);

            };

            ToolsImageLoader toolImageLoader = secondTools.GetComponentInChildren<ToolsImageLoader>();
            if(toolImageLoader != null)
            {
                toolImageLoader.showSelectBtn();
            }

            if (_hairStyleindex != tool.toolIndex)
            {
                DressData.Instance.setData("hairStyle", tool.toolIndex);
                updateHairSprite(tool.toolIndex, _hairColorindex);
            };
            StartCoroutine(resetChanging());

            if(!_play2ndtoolvo)
            {
                _play2ndtoolvo = true;
                StartCoroutine(reset2ndToolVo());
            }
            
		}
    }

    /// <summary>
    /// Closes the panel, reopens the tool plate, turns every collider in the style zone back on and
    /// marks tool3 finished 1.1 s later.
    /// </summary>
    private void OnStyleSelectPaster() {
        secondTools.hideTools(0);

		_toolsPlate.popTools ();

		Collider2D[] cols =  _StyleZone.GetComponentsInChildren<Collider2D> ();

		foreach (Collider2D col in cols) {
			col.enabled = true;
		}

        StartCoroutine(delayFinish("tool3", 1.1f));
    }



    /// <summary>
    /// Same masking scheme as tool2: disabling also clears the tool's click sound.
    /// </summary>
    private void settool4Enable(bool tActive = true)
    {
        BaseTool Tool4 = _ui.getTool("tool4");
        if (Tool4 != null)
        {
            if (tActive)
            {
                Tool4.transform.Find("Mask").gameObject.SetActive(false);
                Tool4.transform.GetComponent<UGUIDrag>().enabled = true;
            }
            else
            {
                Tool4.transform.Find("Mask").gameObject.SetActive(true);
                Tool4.transform.GetComponent<UGUIDrag>().enabled = false;
                Tool4.clickToolSoundPath = string.Empty;
            }
        }
    }


    /// <summary>
    /// Same setup as tool3ONHover, but with the ten-item panel, the "hairColor" sprites and the
    /// color zone.
    /// </summary>
    public void tool4ONHover()
    {
       
        _toolsPlate.hideTools(0f);
        Transform tr = secondTools.loadSecondTools("Hair2nd/Count10");

        ToolsImageLoader toolImageLoader = tr.GetComponent<ToolsImageLoader>();
        toolImageLoader.OnSelectItem += OnFinSelectPaster;
		
        List <Sprite> sprites = get2ndToolsSprite("hairColor");

        CollisionClickTool[] _itemLists = tr.GetComponentsInChildren<CollisionClickTool>();

		for (int i = 0; i < _itemLists.Length; i++)
		{
			CollisionClickTool toolitem = _itemLists[i];   
            toolitem.tool_default_Image.sprite = sprites[i];
            toolitem.gameObject.name = "hairColor_" + i;
            toolitem.collidersContainer = _ColorZone;
		    toolitem.updateContainer();
            toolitem.toolIndex = i + 1;
            toolitem.OnPastered += onFinPastered;
            if (i % 2 == 1){
                string lockId = _ui.getSecondToolLockId(toolitem);
                _ui.lockTool(toolitem, lockId, StoreManager.MiniStoreType.DECORATION);
            }
        }
      
	    secondTools.popTools();


        // Opening the panel applies color 1 straight away (hue 44 on texture 0) and saves it,
        // unless color 1 is already set.
        if (_hairColorindex != 1)
        {
            DressData.Instance.setData("hairColor", 1);
            updateHairSprite(_hairStyleindex, 1);
        };
    }


    /// <summary>
    /// Same flow as onStylePastered but for color, keeping the current style; a voice clip plays
    /// only when the cooldown is clear.
    /// </summary>
    public void onFinPastered(CollisionClickTool tool, Collider2D col)
    {
        if (!_ischanging) {		
            _ischanging = true;      

            if (_selectBorder)
            {
                _selectBorder.transform.SetParent(tool.transform);
                _selectBorder.transform.localScale = new Vector3(1f, 1f, 1f);
                _selectBorder.transform.localPosition = new Vector3(0f, 0f, 0f);
            }
            else
            {
                Sprite border = Resources.Load<Sprite>("border_");

                _selectBorder = new GameObject();

                _selectBorder.name = "border_";

                _selectBorder.AddComponent<Image>().sprite = border;

                _selectBorder.transform.SetParent(tool.transform);

                _selectBorder.transform.localScale = new Vector3(1f, 1f, 1f);
                _selectBorder.transform.localPosition = new Vector3(0f, 0f, 0f);

            };

            ToolsImageLoader toolImageLoader = secondTools.GetComponentInChildren<ToolsImageLoader>();
            if (toolImageLoader != null)
            {
                toolImageLoader.showSelectBtn();
            }


            if (_hairColorindex != tool.toolIndex)
            {
                DressData.Instance.setData("hairColor", tool.toolIndex);
                updateHairSprite( _hairStyleindex, tool.toolIndex);
            };
            StartCoroutine(resetChanging());

            if(!_play2ndtoolvo)
            {
                _play2ndtoolvo = true;
                AudioManager.Instance.PlaySoundEffect("Level_5/love this color!");
                StartCoroutine(reset2ndToolVo());
            }
        }
    }


    /// <summary>
    /// Closes the color panel, turns the color zone's colliders back on and finishes tool4 1.1 s
    /// later.
    /// </summary>
    private void OnFinSelectPaster() {
        secondTools.hideTools(0);

		_toolsPlate.popTools();

        Collider2D[] cols =  _ColorZone.GetComponentsInChildren<Collider2D> ();

		foreach (Collider2D col in cols) {
			col.enabled = true;
		}

        StartCoroutine(delayFinish("tool4", 1.1f));
       
    }
    

    /// <summary>
    /// Same masking scheme as tool4.
    /// </summary>
    private void settool5Enable(bool tActive = true)
    {
        BaseTool Tool5 = _ui.getTool("tool5");
        if (Tool5 != null)
        {
            if (tActive)
            {
                Tool5.transform.Find("Mask").gameObject.SetActive(false);
                Tool5.transform.GetComponent<UGUIDrag>().enabled = true;
            }
            else
            {
                Tool5.transform.Find("Mask").gameObject.SetActive(true);
                Tool5.transform.GetComponent<UGUIDrag>().enabled = false;
                Tool5.clickToolSoundPath = string.Empty;
            }
        }
    }

    /// <summary>
    /// Same panel setup for hairwear with the "hairWear" sprites; unlike the color panel, it
    /// applies no default choice.
    /// </summary>
    public void tool5ONHover()
    {    
        _toolsPlate.hideTools(0f);
        Transform tr = secondTools.loadSecondTools("Hair2nd/Count5");

        ToolsImageLoader toolImageLoader = tr.GetComponent<ToolsImageLoader>();
        toolImageLoader.OnSelectItem += OnBagSelectPaster;
		
        List <Sprite> sprites = get2ndToolsSprite("hairWear");

        CollisionClickTool[] _itemLists = tr.GetComponentsInChildren<CollisionClickTool>();

		for (int i = 0; i < _itemLists.Length; i++)
		{
			CollisionClickTool toolitem = _itemLists[i];   
            toolitem.tool_default_Image.sprite = sprites[i];
            toolitem.gameObject.name = "hairWear_" + i;
            toolitem.collidersContainer = _hairWearZone;
            toolitem.updateContainer();
            toolitem.toolIndex = i + 1;
            toolitem.OnPastered += onBagPastered;
            if (i % 2 == 1){
                string lockId = _ui.getSecondToolLockId(toolitem);
                _ui.lockTool(toolitem, lockId, StoreManager.MiniStoreType.DECORATION);
            }
        }
      
	    secondTools.popTools();
    }

    /// <summary>
    /// Same guard and border handling as the other paste handlers, for hairwear.
    /// </summary>
    public void onBagPastered(CollisionClickTool tool, Collider2D col)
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
                Sprite border = Resources.Load<Sprite>("border_");

                _selectBorder = new GameObject();

                _selectBorder.name = "border_";

                _selectBorder.AddComponent<Image>().sprite = border;

                _selectBorder.transform.SetParent(tool.transform);

                _selectBorder.transform.localScale = new Vector3(1f, 1f, 1f);
                _selectBorder.transform.localPosition = new Vector3(0f, 0f, 0f);

            };

            ToolsImageLoader toolImageLoader = secondTools.GetComponentInChildren<ToolsImageLoader>();
            if (toolImageLoader != null)
            {
                toolImageLoader.showSelectBtn();
            }
            if (_hairWearindex != tool.toolIndex)
            {
              
                // The field is set before updatehairWear, because that method reads the index from
                // the field, not from a parameter.
                _hairWearindex = tool.toolIndex;
                DressData.Instance.setData("hairWear", tool.toolIndex);

                updatehairWear();
            };
            StartCoroutine(resetChanging());

            if(!_play2ndtoolvo)
            {
                _play2ndtoolvo = true;
                AudioManager.Instance.PlaySoundEffect("Level_5/choose one for me!");
                StartCoroutine(reset2ndToolVo());
            }
        }
        
    }




    /// <summary>
    /// Nothing happens while the index is 255; otherwise it loads HairWear/&lt;index&gt;.png into
    /// the wear sprite.
    /// </summary>
    private void updatehairWear()
    {
        if (_hairWearindex != 255)
        {
            ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L5Hair/HairWear/" + _hairWearindex + ".png", delegate (Object obj)
            {
                if (obj != null)
                {
                    _hairwearSpr.sprite = obj as Sprite;
                }
            });
        }
    }



    /// <summary>
    /// Closes the wear panel, turns the wear zone's colliders back on and finishes tool5 1.1 s
    /// later.
    /// </summary>
    private void OnBagSelectPaster() {
        secondTools.hideTools(0);

		_toolsPlate.popTools ();

        Collider2D[] cols =  _hairWearZone.GetComponentsInChildren<Collider2D> ();

		foreach (Collider2D col in cols) {
			col.enabled = true;
		}

        StartCoroutine(delayFinish("tool5", 1.1f));

    }

    #region Delay Buttons

    /// <summary>
    /// After the delay it finishes the named tool and bursts particles at the hairwear zone's
    /// position; a missing tool skips both, but checkFinish still runs.
    /// </summary>
    private IEnumerator delayFinish(string toolName, float delay) {
		yield return new WaitForSeconds (delay);
		BaseTool tool = _ui.getTool(toolName);
		if(tool != null)
		{
			tool.finishTool();
			showToolParticles(_hairWearZone.position);
		}
        checkFinish();
	}
	/// <summary>
	/// Parenting with worldPositionStays false keeps the prefab's local layout under "/Canvas"; the
	/// world position is then set directly.
	/// </summary>
	protected void showToolParticles(Vector3 pos){
		GameObject particlesToolStar = Instantiate(Resources.Load<GameObject>("1toolstar"));
		particlesToolStar.transform.SetParent(GameObject.Find("/Canvas").transform, false);
		particlesToolStar.transform.position=pos;
        AudioManager.Instance.PlaySoundEffect("UI/shiny");
    }

    /// <summary>
    /// Checks "tool1" to "tool5" in turn and clears the flag if any is unfinished; each of the five
    /// must exist, since the lookup result is used without a check.
    /// </summary>
    private void checkFinish(){
        bool finish = true;

        for (int i = 1; i < 6; i++)
        {
            BaseTool tool = _ui.getTool("tool"+i);
            if(!tool.toolFinished)
            {
                finish = false;
            }
        };

        if(finish)
        {
        }
    }

    #endregion

    /// <summary>
    /// Hides both panels, waits 0.3 s, moves the back model aside to x 5 and starts the makeup,
    /// dress and hair loads. The dialog begins 0.4 s later, while those loads may still be
    /// arriving.
    /// </summary>
    private IEnumerator showFront()
    {
		_toolsPlate.hideTools (0f);
		secondTools.hideTools(0f);
        yield return new WaitForSeconds(0.3f);

        _modelBack.transform.DOLocalMoveX(5, 0.5f);

        StartCoroutine(setMakeDataTo());
        setHairDataTo();
        yield return new WaitForSeconds(0.4f);
        dialogDressModel();
    }

    private void LevelAllFinish()
    {
        _toolsPlate.hideTools(0);

        StartCoroutine(levelFinish());
    }

    
    /// <summary>
    /// Waits 1.6 s, releases the "Hair" atlas, so get2ndToolsSprite finds nothing after this, then
    /// records the level position and replaces the scene with Map.
    /// </summary>
    private IEnumerator levelFinish()
    {
        yield return new WaitForSeconds(1.6f);


        AtlasResourceManager.Instance.unloadAtlasResources("Hair");

        showParticlesLevel(transform.position - Vector3.up);
        GameData.Instance.setCharacterPosition(GameData.Instance.CurrentLevelId);
        MySceneManager.Instance.replaceSceneNoAds("Map", true, 1.9f);
        AudioManager.Instance.PlaySoundEffect("UI/theStarsFlash");
    }

   

    /// <summary>
    /// The position argument is not applied; the prefab keeps its own local transform under
    /// "/Canvas".
    /// </summary>
    protected void showParticlesLevel(Vector3 pos)
    {
        GameObject particlesLevelFinish = Instantiate(Resources.Load<GameObject>("particles_finishlevel"));
        particlesLevelFinish.transform.SetParent(GameObject.Find("/Canvas").transform, false);
    }

    /// <summary>
    /// Keeps atlas sprites whose names start with the prefix, in atlas order, so item i in a panel
    /// gets the i-th match; if nothing matches, the list is empty.
    /// </summary>
    private List <Sprite> get2ndToolsSprite ( string tType){
        UnityEngine.Object[] sprites = AtlasResourceManager.Instance.getAtlasResource("Hair");
        List<Sprite> spritelist = new List<Sprite>();
        for (int i =0;i<sprites.Length;i++)
        {
            if(sprites[i].name.StartsWith(tType))
            {
                spritelist.Add(sprites[i] as Sprite);
            }
        }
      
        return spritelist;
    }
}
