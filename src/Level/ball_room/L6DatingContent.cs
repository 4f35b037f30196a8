/*
 * Rebuilds the dressed-up character from the choices stored in DressData, then runs the
 * end-of-level sequence. On Start a coroutine first blanks the dress slots. It then applies
 * makeup, dress pieces, hair and ceremony items in that order, with a 0.05 s pause between stages.
 * Each item is read by key: 255 means nothing was chosen, and any other value becomes a file index
 * in a streaming-assets path. ResourcesLoader loads that file, and its callback assigns a sprite
 * or swaps a texture on an armature mesh. The public beganGame waits, spawns finish particles,
 * plays a sound and switches to the Map scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using Bones2D;
using UnityEngine.UI;

public class L6DatingContent : MonoBehaviour
{
    public L6DatingUI _l6UI;

    public Transform[] _changeData;

    public SpriteRenderer _topsprite;

    /// <summary>
    /// Bones2D armature whose named slots receive dress, tail, fin, hair and coat textures through
    /// ChangeSpriteMesh.
    /// </summary>
    public Armature _modelArmature;

    public SpriteRenderer _changeBagSprite;

    /// <summary>
    /// Texture passed to armature slots, with a null material, to blank them when nothing is chosen
    /// for dress or coat.
    /// </summary>
    public Texture2D _emptySkin;

    /// <summary>
    /// Material paired with loaded dress, tail, fin and coat textures, and with hair textures when
    /// no hair colour is stored.
    /// </summary>
    public Material _matailmuiltAlpha;

    /// <summary>
    /// Material used for hair textures only when a hair colour value is stored.
    /// </summary>
    public Material _matHairColor;

    // ceremony

    public SpriteRenderer _CeremenoyCrownSpr;

    public SpriteRenderer _CeremenoyNecklaceSpr;

    public SpriteRenderer _CeremenoyBraceletSpr;

    public SpriteRenderer _CeremenoyStaffSpr;

    /// <summary>
    /// Needs at least six entries: slots 0 to 5 are filled from the lipstick folders 1 to 6.
    /// </summary>
    public SpriteRenderer[] _makeLipstick;

    public SpriteRenderer _makeBlush;

    /// <summary>
    /// Two entries: [0] is filled from the "o" folder and [1] from the "c" folder. Eyeliner and
    /// eyelash follow the same layout.
    /// </summary>
    public SpriteRenderer[] _makeEyeshadow;

    public SpriteRenderer[] _makeEyeliner;

    public SpriteRenderer[] _makeEyelash;

    /// <summary>
    /// Setup starts as soon as the object becomes active, so DressData must already hold the
    /// player's choices by then.
    /// </summary>
    void Start()
    {
        preHide();
    }

    void preHide()
    {
        StartCoroutine(setMakeDataTo());
    }

    /// <summary>
    /// Dress slots are blanked before any loading starts, so dress meshes stay empty until their
    /// textures arrive or when no dress is stored. The later stages run one frame-independent 0.05
    /// s pause apart.
    /// </summary>
    IEnumerator setMakeDataTo()
    {
        prehideDress();

        yield return new WaitForSeconds(0.05f);

        setMakeDataTod();

        yield return new WaitForSeconds(0.05f);

        setDressDataTo();

        yield return new WaitForSeconds(0.05f);

        setHairDataTo();

        yield return new WaitForSeconds(0.05f);

        setCeremonyDataTo();

    }

    /// <summary>
    /// A makeup kind is applied only when its stored value isn't 255. Otherwise its renderers keep
    /// whatever sprite they had in the scene.
    /// </summary>
    void setMakeDataTod()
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

    void addmakeEyeshadow()
    {
        // Example: eyeshadow 3 loads L3Makeup/shadow/o/3.png into [0] and L3Makeup/shadow/c/3.png
        // into [1]. The two loads finish independently, and a null result leaves that renderer
        // unchanged.
        int indext = DressData.Instance.getdata("eyeshadow");

        ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L3Makeup/shadow/o/" + indext + ".png", (obj) =>
        {
            if (obj != null)
            {
                _makeEyeshadow[0].sprite = obj as Sprite;
            }
        });
        ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L3Makeup/shadow/c/" + indext + ".png", (obj) =>
        {
            if (obj != null)
            {
                _makeEyeshadow[1].sprite = obj as Sprite;
            }
        });
    }

    void addmakeEyeliner()
    {
        int indext = DressData.Instance.getdata("eyeliner");

        ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L3Makeup/eyeline/o/" + indext + ".png", (obj) =>
        {
            if (obj != null)
            {
                _makeEyeliner[0].sprite = obj as Sprite;
            }
        });
        ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L3Makeup/eyeline/c/" + indext + ".png", (obj) =>
        {
            if (obj != null)
            {
                _makeEyeliner[1].sprite = obj as Sprite;
            }
        });
    }

    void addmakeEyelash()
    {
        int indext = DressData.Instance.getdata("eyelash");

        ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L3Makeup/eyelash/o/" + indext + ".png", (obj) =>
        {
            if (obj != null)
            {
                _makeEyelash[0].sprite = obj as Sprite;
            }
        });
        ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L3Makeup/eyelash/c/" + indext + ".png", (obj) =>
        {
            if (obj != null)
            {
                _makeEyelash[1].sprite = obj as Sprite;
            }
        });
    }

    void addmakeBlush()
    {
        int indext = DressData.Instance.getdata("blush");

        // Blush has a single renderer, so only one file is loaded.
        ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L3Makeup/blush/"  + indext + ".png", (obj) =>
        {
            if (obj != null)
            {
                _makeBlush.sprite = obj as Sprite;
            }
        });
    }

    void addmakeLipstick()
    {
        int indext = DressData.Instance.getdata("lipstick");

        // The same index is used across all six lipstick folders. For example, value 2 loads
        // 1/2.png through 6/2.png into slots 0 through 5.
        ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L3Makeup/lipstick/1/" + indext + ".png", (obj) =>
        {
            if (obj != null)
            {
                _makeLipstick[0].sprite = obj as Sprite;
            }
        });
        ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L3Makeup/lipstick/2/" + indext + ".png", (obj) =>
        {
            if (obj != null)
            {
                _makeLipstick[1].sprite = obj as Sprite;
            }
        });
        ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L3Makeup/lipstick/3/" + indext + ".png", (obj) =>
        {
            if (obj != null)
            {
                _makeLipstick[2].sprite = obj as Sprite;
            }
        });
        ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L3Makeup/lipstick/4/" + indext + ".png", (obj) =>
        {
            if (obj != null)
            {
                _makeLipstick[3].sprite = obj as Sprite;
            }
        });
        ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L3Makeup/lipstick/5/" + indext + ".png", (obj) =>
        {
            if (obj != null)
            {
                _makeLipstick[4].sprite = obj as Sprite;
            }
        });
        ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L3Makeup/lipstick/6/" + indext + ".png", (obj) =>
        {
            if (obj != null)
            {
                _makeLipstick[5].sprite = obj as Sprite;
            }
        });
    }

    void setDressDataTo()
    {
        // Top has no else branch: with 255 stored, the top renderer keeps its scene sprite.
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
            // No dress chosen, so both dress meshes are blanked again with _emptySkin and no
            // material, matching prehideDress.
            _modelArmature.ChangeSpriteMesh("dress_dress_1", _emptySkin, null, true);
            _modelArmature.ChangeSpriteMesh("dress_dress_2", _emptySkin, null, true);
        }
        // Tail and fin, like top, are left as they are when their value is 255.
        if (DressData.Instance.getdata("tail") != 255)
        {
            updateTailSprite(DressData.Instance.getdata("tail"));
        }
        if (DressData.Instance.getdata("fin") != 255)
        {
            updateFinSprite(DressData.Instance.getdata("fin"));
        }
    }

    void updateTopSprite(int indext)
    {
        ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L4Dress/top/" + indext + ".png", (obj) =>
        {
            if (obj != null)
            {
                _topsprite.sprite = obj as Sprite;
            }
        });
    }
    
    void updateDressSprite(int indext)
    {
        // Example: dress 4 loads 4_1.png into slot dress_dress_1 and 4_2.png into dress_dress_2,
        // each with _matailmuiltAlpha.
        ResourcesLoader.Instance.loadStreamingAssets<Texture2D>("L4Dress/dress/" + indext + "_1.png", (obj) =>
        {
            if (obj != null)
            {
                _modelArmature.ChangeSpriteMesh("dress_dress_1", obj as Texture2D, _matailmuiltAlpha, true);
            }
        });
        ResourcesLoader.Instance.loadStreamingAssets<Texture2D>("L4Dress/dress/" + indext + "_2.png", (obj) =>
        {
            if (obj != null)
            {
                _modelArmature.ChangeSpriteMesh("dress_dress_2", obj as Texture2D, _matailmuiltAlpha, true);
            }
        });
    }

    void updateBagSprite(int indext)
    {
        // Loads L4Dress/bag/<index>.png into _changeBagSprite. A null result leaves the bag sprite
        // unchanged.
        ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L4Dress/bag/" + indext + ".png", (obj) =>
        {
            if (obj != null)
            {
                _changeBagSprite.sprite = obj as Sprite;
            }
        });


    }

    void updateTailSprite(int indext)
    {
        // The tail texture goes to slot dress_fish_1; the fin in updateFinSprite goes to
        // dress_fish_2.
        ResourcesLoader.Instance.loadStreamingAssets<Texture2D>("L4Dress/tail/" + indext + ".png", (obj) =>
        {
            if (obj != null)
            {
                _modelArmature.ChangeSpriteMesh("dress_fish_1", obj as Texture2D, _matailmuiltAlpha, true);
            }
        });
    }

    void updateFinSprite(int indext)
    {
        ResourcesLoader.Instance.loadStreamingAssets<Texture2D>("L4Dress/fin/" + indext + ".png", (obj) =>
        {
            if (obj != null)
            {
                _modelArmature.ChangeSpriteMesh("dress_fish_2", obj as Texture2D, _matailmuiltAlpha, true);
            }
        });
    }

    /// <summary>
    /// Both dress mesh slots get _emptySkin with a null material, whatever is stored.
    /// </summary>
    void prehideDress()
    {
        _modelArmature.ChangeSpriteMesh("dress_dress_1", _emptySkin, null, true);
        _modelArmature.ChangeSpriteMesh("dress_dress_2", _emptySkin, null, true);
    }

    /// <summary>
    /// Picks one of three paths: a stored colour (with any style), neither colour nor style, or
    /// only a style. If only a colour is stored and no style, nothing else is needed.
    /// </summary>
    void setHairDataTo()
    {
        
        int haircolor= DressData.Instance.getdata("hairColor");

        int hairstyle = DressData.Instance.getdata("hairStyle");

        if (haircolor != 255)
        {
            int tag = 0;
            // Colours 0 to 5 share file tag 0; higher colours map to colour minus 5. For example,
            // colour 3 gives tag 0, colour 6 gives tag 1 and colour 8 gives tag 3.
            if (haircolor < 6)
            {
                tag = 0;
            }
            else
            {
                tag = haircolor - 5;
            }
            // A colour without a style falls back to style 0. For example, colour 7 with style 255
            // loads Hair_1/0_2.png and Hair_2/0_2.png.
            if (hairstyle == 255)
            {
                hairstyle = 0;
            }

            ResourcesLoader.Instance.loadStreamingAssets<Texture2D>("L5Hair/Hair_1/" + hairstyle + "_" + tag + ".png", (obj) =>
            {
                if (obj != null)
                {
                    // The colour path uses _matHairColor. The other two hair paths use
                    // _matailmuiltAlpha instead.
                    _modelArmature.ChangeSpriteMesh("hair_hair_1", obj as Texture2D, _matHairColor, true);
                }
            });
            ResourcesLoader.Instance.loadStreamingAssets<Texture2D>("L5Hair/Hair_2/" + hairstyle + "_" + tag + ".png", (obj) =>
            {
                if (obj != null)
                {
                    _modelArmature.ChangeSpriteMesh("hair_hair_2", obj as Texture2D, _matHairColor, true);
                }
            });
        }
        else if (haircolor == 255 && hairstyle == 255)
        {
            changehairBaseTexModel();
        }
        else if(hairstyle!=255)
        {
            loadhairdata(hairstyle, 0);
        }
    }

    /// <summary>
    /// Loads Hair_1 and Hair_2 files named &lt;style&gt;_&lt;colour&gt; into slots hair_hair_1 and
    /// hair_hair_2 with _matailmuiltAlpha. Each load is skipped on a null result.
    /// </summary>
    void loadhairdata(int hairstyle, int haircolor)
    {
        ResourcesLoader.Instance.loadStreamingAssets<Texture2D>("L5Hair/Hair_1/" + hairstyle + "_" + haircolor + ".png", (obj) =>
        {
            if (obj != null)
            {
                _modelArmature.ChangeSpriteMesh("hair_hair_1", obj as Texture2D, _matailmuiltAlpha, true);
            }
        });
        ResourcesLoader.Instance.loadStreamingAssets<Texture2D>("L5Hair/Hair_2/" + hairstyle + "_" + haircolor + ".png", (obj) =>
        {
            if (obj != null)
            {
                _modelArmature.ChangeSpriteMesh("hair_hair_2", obj as Texture2D, _matailmuiltAlpha, true);
            }
        });
    }

    /// <summary>
    /// Same as loadhairdata(0, 0): both hair slots get the 0_0 textures.
    /// </summary>
    void changehairBaseTexModel()
    {
        ResourcesLoader.Instance.loadStreamingAssets<Texture2D>("L5Hair/Hair_1/0_0.png", (obj) =>
        {
            if (obj != null)
            {
                _modelArmature.ChangeSpriteMesh("hair_hair_1", obj as Texture2D, _matailmuiltAlpha, true);
            }
        });
        ResourcesLoader.Instance.loadStreamingAssets<Texture2D>("L5Hair/Hair_2/0_0.png", (obj) =>
        {
            if (obj != null)
            {
                _modelArmature.ChangeSpriteMesh("hair_hair_2", obj as Texture2D, _matailmuiltAlpha, true);
            }
        });
    }

    /// <summary>
    /// Crown, necklace, bracelet and staff renderers keep their scene sprites when their value is
    /// 255. The coat is the only ceremony item that is actively blanked.
    /// </summary>
    void setCeremonyDataTo()
    {
        if (DressData.Instance.getdata("crown") != 255)
        {
            updataCrown(DressData.Instance.getdata("crown"));
        }
        if (DressData.Instance.getdata("necklace") != 255)
        {
            updataNecklace(DressData.Instance.getdata("necklace"));
        }
        if (DressData.Instance.getdata("bracelet") != 255)
        {
            updataBracelet(DressData.Instance.getdata("bracelet"));
        }
        if (DressData.Instance.getdata("staff") != 255)
        {
            updataStaff(DressData.Instance.getdata("staff"));
        }
        if (DressData.Instance.getdata("coat") != 255)
        {
            updateCoat(DressData.Instance.getdata("coat"));
        }
        else
        {
            // No coat chosen, so both coat mesh slots are cleared with _emptySkin and no material.
            _modelArmature.ChangeSpriteMesh("ceremony_coat_1", _emptySkin, null, true);
            _modelArmature.ChangeSpriteMesh("ceremony_coat_2", _emptySkin, null, true);
        }
    }

    void updataCrown(int indext)
    {
        // Crown, necklace, bracelet and staff each load L7Ceremony/<Item>/<index>.png into their
        // own renderer. A null result changes nothing.
        ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L7Ceremony/Crown/" + indext + ".png", (obj) =>
        {
            if (obj != null)
            {
                _CeremenoyCrownSpr.sprite = obj as Sprite;
            }
        });
    }
    void updataNecklace(int indext)
    {
        ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L7Ceremony/Necklace/" + indext + ".png", (obj) =>
        {
            if (obj != null)
            {
                _CeremenoyNecklaceSpr.sprite = obj as Sprite;
            }
        });
    }
    void updataBracelet(int indext)
    {
        ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L7Ceremony/Bracelet/" + indext + ".png", (obj) =>
        {
            if (obj != null)
            {
                _CeremenoyBraceletSpr.sprite = obj as Sprite;
            }
        });
    }
    void updataStaff(int indext)
    {
        ResourcesLoader.Instance.loadStreamingAssets<Sprite>("L7Ceremony/Staff/" + indext + ".png", (obj) =>
        {
            if (obj != null)
            {
                _CeremenoyStaffSpr.sprite = obj as Sprite;
            }
        });
    }

    void updateCoat(int indext)
    {
        // Example: coat 1 loads 1_1.png into ceremony_coat_1 and 1_2.png into ceremony_coat_2.
        ResourcesLoader.Instance.loadStreamingAssets<Texture2D>("L7Ceremony/Coat/" + indext + "_1.png", (obj) =>
        {
            if (obj != null)
            {
                _modelArmature.ChangeSpriteMesh("ceremony_coat_1", obj as Texture2D, _matailmuiltAlpha, true);
            }
        });
        ResourcesLoader.Instance.loadStreamingAssets<Texture2D>("L7Ceremony/Coat/" + indext + "_2.png", (obj) =>
        {
            if (obj != null)
            {
                _modelArmature.ChangeSpriteMesh("ceremony_coat_2", obj as Texture2D, _matailmuiltAlpha, true);
            }
        });
    }

    /// <summary>
    /// Public entry for the scene's play phase. Each call starts its own coroutine, so calling it
    /// twice runs the finish sequence twice.
    /// </summary>
    public void beganGame()
    {
        StartCoroutine(beganShow());
    }

    /// <summary>
    /// The two waits add up to 6 s before the finish sequence starts.
    /// </summary>
    IEnumerator beganShow()
    {
        yield return new WaitForSeconds(0.5f);
        

        yield return new WaitForSeconds(5.5f);

        LevelAllFinish();
    }

    void LevelAllFinish()
    {
        StartCoroutine(levelFinish());
    }

    /// <summary>
    /// After a further 1.6 s, the finish particles are spawned and the Map scene change is
    /// requested with arguments true and 1.9. The star sound is played after that request.
    /// </summary>
    IEnumerator levelFinish()
    {
        yield return new WaitForSeconds(1.6f);
        showParticlesLevel(transform.position);
        MySceneManager.Instance.replaceSceneNoAds("Map", true, 1.9f);
        AudioManager.Instance.PlaySoundEffect("UI/theStarsFlash", 1f);
    }

    protected void showParticlesLevel(Vector3 pos)
    {
        // The prefab named particles_finishlevel is loaded from a Resources folder. The cast and
        // the SetParent call need that prefab to exist.
        GameObject particles = (GameObject)Instantiate(Resources.Load("particles_finishlevel"));
        // "/Canvas" finds a root-level object named Canvas. With worldPositionStays false, the
        // particles keep their prefab local transform under it.
        particles.transform.SetParent(GameObject.Find("/Canvas").transform, false);
    }
}
