/*
 * Runs a nail-design popup in which the player moves through a row of tool panels, picks pattern,
 * color and stone items from secondary strips, and confirms to capture the result as an image.
 * PopOut resets all state, registers the button listeners and animates the popup in. Next slides
 * the panels one by one, and on the first step it copies the paint tool's pattern index into the
 * color tool as its mask. Items dropped on the nail zone change the paint or color tool's index or
 * add a draggable stone, with shared flags that throttle repeat picks and voice lines. Confirm
 * starts TakingPhoto, which renders one camera layer to a texture and writes it out as a PNG;
 * Close then reports the outcome through _callbackfunc.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections.Generic;
using System.IO;

public class NailMakeContral : MonoBehaviour
{
    public L6NailScene _nailScene;
    public L6NailUi _l6UI;
    public SecondToolsPop _nail2ndTools;
    /// <summary>
    /// Order matters: cleanSelf and the paste handlers cast index 0 to PopNailPaintTool and index 1
    /// to PopNailColorTool, and only one panel sits at x=0 at a time.
    /// </summary>
    public BaseTool[] _tools;
    /// <summary>
    /// One border object shared by all three strips; it is created on the first pick and then
    /// re-parented to whichever item was picked last.
    /// </summary>
    GameObject _selectBorder;
    public UIButtonDown _btnNext;
    public UIButtonDown _btnClose;
    public UIButtonDown _btnConfirm;
    /// <summary>
    /// Index of the panel now centered; it only grows, until cleanSelf sets it back to 0.
    /// </summary>
    int _nowshowtool = 0;
    public RenderTexturePainter _paintNail;
    public RenderTexturePainter _colorNail;
    /// <summary>
    /// Called by Close, when set, with (_isAddtoAll, _isOnlyClose).
    /// </summary>
    public System.Action<bool, bool> _callbackfunc;
    /// <summary>
    /// Assigned only at the end of TakingPhoto, so it lags a Confirm click by at least one frame
    /// and keeps the previous capture until then.
    /// </summary>
    Texture2D _finishTex;
	public Texture2D FinishTex {
		get { return _finishTex; }
	}
    protected Transform PopUp;
    protected Image Mask;
    private FingerTips m_fingerTips;
    /// <summary>
    /// Set only by the first callback of the confirm dialog; Close clears it right after reporting
    /// it.
    /// </summary>
    private bool _isAddtoAll = false;
    private bool _isOnlyClose = false;
    /// <summary>
    /// Blocks a second paste from any strip until resetChanging clears it 0.3 s later.
    /// </summary>
    private bool _ischanging = false;
    /// <summary>
    /// Limits the pick voice lines to one per 3.6 s across all strips.
    /// </summary>
    private bool _play2ndtoolvo = false;
    public Transform _nailZone;
    /// <summary>
    /// These three flags stop a strip from being loaded twice per session; cleanSelf clears them.
    /// </summary>
    private bool _isNialtool1show = false;
    private bool _isNialtool2show = false;
    private bool _isNialtool3show = false;
    public Transform _nodeStone;
    /// <summary>
    /// Stones created by createStoneToNail; cleanSelf destroys any that still exist.
    /// </summary>
    List<GameObject> _stoneList = new List<GameObject>();
    private byte[] _photoBytes = null;

    // Use this for initialization
    void Start ()
    {
        // Both children are looked up by name, so PopOut and Close depend on Start having run. A
        // missing "Mask" child would throw here.
        Mask = transform.Find("Mask").GetComponent<Image>();
        PopUp = transform.Find("PopUp");
    }

    /// <summary>
    /// Undoes Close's parking at x=768, fades the backdrop to 0.6 alpha and pops PopUp in after 0.2
    /// s. Listeners added here are removed only on the Confirm path.
    /// </summary>
    public void PopOut ()
    {
        this.transform.localPosition = Vector3.zero;
        this.transform.localScale = Vector3.one;
        if (PopUp != null) {
            PopUp.localScale = Vector3.zero;
        }
        Color orgC = Mask.color;
        orgC.a = 0f;
        Mask.color = orgC;
        Mask.DOFade(0.6f, 0.25f);
        if (PopUp != null) {
            PopUp.DOScale(Vector3.one, 0.3f).SetEase(Ease.OutBack).SetDelay(0.2f);
        }
        AudioManager.Instance.PlaySoundEffect ("UI/pop_up_open",1.0f,0f);
        _btnNext.AddListener (onNextBtnClick);
        _btnClose.AddListener (onCloseBtnClick);
        _btnConfirm.AddListener (onCloseBtnClick);
        cleanSelf ();
        // The old hint is removed first because showHandtips does nothing while one exists.
        removeHandtips ();
        StartCoroutine(showHandtipsdelay());
    }

    /// <summary>
    /// The hint reads the button position once, 0.3 s in, while the PopUp scale tween (delayed 0.2
    /// s) is running.
    /// </summary>
    private IEnumerator showHandtipsdelay ()
    {
        yield return new WaitForSeconds (0.3f);
        showHandtips (_btnNext.transform.parent);
    }

    /// <summary>
    /// Resets the nail to a blank state: stones destroyed, canvases cleared, indices restored,
    /// Close shown and Confirm hidden, and panel 0 centered with the others at x=500 waiting to
    /// slide in.
    /// </summary>
    private void cleanSelf ()
    {

        foreach (GameObject gameobj in _stoneList) {
            if (gameobj != null)
                DestroyImmediate (gameobj);
        }
        _nail2ndTools.hideTools (0);
        _isNialtool1show = false;
        _isNialtool2show = false;
        _isNialtool3show = false;
        _nowshowtool = 0;
        _btnNext.gameObject.SetActive (true);
        _paintNail.ClearCanvas ();
        _colorNail.ClearCanvas ();
        PopNailColorTool maskColorTool = _tools [1] as PopNailColorTool;
        // Mask 0 and color 1 for the color tool, pattern 0 for the paint tool; strip items use
        // 1-based indices, so 0 falls outside what a strip pick can set.
        maskColorTool.setMaskData (0);
        maskColorTool.setData (1);
        PopNailPaintTool paintTool = _tools [0] as PopNailPaintTool;
        paintTool.setData (0);
        _btnClose.gameObject.SetActive (true);
        _btnClose.transform.localScale = Vector3.one;
        _btnConfirm.transform.localScale = Vector3.zero;
        for (int i = 0; i < _tools.Length; ++i) {
            _tools [i].transform.localPosition = new Vector3 (500f, 14.8f, 0f);
            if (i == 0) {
                _tools [i].transform.localPosition = new Vector3 (0f, 14.8f, 0f);
            }
        }
    }

    /// <summary>
    /// Works only while a later panel exists. The current panel slides to x=-500 and the next
    /// slides from 500 to 0 over 0.5 s. With three tools: step 0→1 shows the hint again; step 1→2
    /// lands on the last panel, hides Next, shrinks and deactivates Close, and grows Confirm after
    /// 0.3 s.
    /// </summary>
    private void onNextBtnClick (GameObject obj)
    {
        removeHandtips ();
        if (_nowshowtool < _tools.Length - 1) {
            // The parent Mask clips the panels during the slide; disableMask turns it off 0.6 s
            // later, after the 0.5 s tween ends.
            _btnNext.transform.parent.GetComponent<Mask> ().enabled = true;
            _tools [_nowshowtool].transform.DOLocalMoveX (-500, 0.5f);
            if (_nowshowtool == 0) {
                // Only on leaving panel 0: the pattern picked there becomes the color tool's mask.
                PopNailColorTool maskColorTool = _tools [1] as PopNailColorTool;
                PopNailPaintTool paintTool = _tools [0] as PopNailPaintTool;
                maskColorTool.setMaskData (paintTool.getDataIndex ());
            }
            ++_nowshowtool;
            if (_nowshowtool < _tools.Length) {
                _tools [_nowshowtool].transform.DOLocalMoveX (0, 0.5f);
                // Since _nowshowtool is at least 1 here, the hint shows only on arriving at panel
                // 1.
                if (_nowshowtool < 2) {
                    showHandtips (_btnNext.transform.parent);
                }
                if (_nowshowtool == _tools.Length - 1) {
                    obj.SetActive (false);
                    _btnClose.transform.DOScale (Vector3.zero, 0.4f).OnComplete (() => {
                        _btnClose.gameObject.SetActive (false);
                    });
                    _btnConfirm.transform.DOScale (Vector3.one, 0.4f).SetDelay (0.3f).SetEase (Ease.OutBack);
                }
            }
            StartCoroutine (disableMask ());
            _nail2ndTools.hideTools (0);
        }
    }

    /// <summary>
    /// Keeps at most one hint, on the canvas two levels above Next. It travels from 0.3 units right
    /// of the target to 2.4 units above that point, with a duration argument of 2.0.
    /// </summary>
    private void showHandtips (Transform obj)
    {
        if (m_fingerTips == null) {
            m_fingerTips = FingerTips.Create (_btnNext.transform.parent.parent.GetComponent<Canvas> ());
            
            Vector3 beginPos = obj.position + new Vector3 (0.3f, 0, 0);
            Vector3 endPos = beginPos + new Vector3 (0f, 2.4f, 0);
            m_fingerTips.showTips (beginPos, endPos, 2.0f);
        }
    }

    private void removeHandtips ()
    {
        if (m_fingerTips != null) {
            Destroy (m_fingerTips.gameObject);
            m_fingerTips = null;
        }
    }

    /// <summary>
    /// The buttons are told apart by GameObject name; any name other than "Confirm" or "Close" is
    /// ignored.
    /// </summary>
    private void onCloseBtnClick (GameObject obj)
    {

        if (obj.name == "Confirm") {
            _isOnlyClose = false;
            AudioManager.Instance.PlaySoundEffect ("Level_6/oh finished",1.0f,0.0f);;
            // Capture and listener removal start before the dialog, and either dialog answer ends
            // in Close. Only the first callback also marks the design as added to all.
            StartCoroutine (TakingPhoto ());
            _btnNext.RemoveListener (onNextBtnClick);
            _btnClose.RemoveListener (onCloseBtnClick);
            _btnConfirm.RemoveListener (onCloseBtnClick);
            PopCommManager_C.Show (4, () => {
                _isAddtoAll = true;
                Close ();
            }, () => {
                Close ();
            });
        } else if (obj.name == "Close") {
            _isOnlyClose = true;
            Close ();
        }
    }

    /// <summary>
    /// Ends the clipping turned on by onNextBtnClick once the slide has finished.
    /// </summary>
    IEnumerator disableMask ()
    {
        yield return new WaitForSeconds (0.6f);
        _btnNext.transform.parent.GetComponent<Mask> ().enabled = false;
    }

    IEnumerator reset2ndToolVo ()
    {
        yield return new WaitForSeconds (3.6f);
        _play2ndtoolvo = false;
    }

    IEnumerator resetChanging ()
    {
        yield return new WaitForSeconds (0.3f);
        _ischanging = false;
    }

    //弹出2ndtool1
    public void popTool1Click ()
    {
        removeHandtips ();
        if (!_isNialtool1show) {
            _isNialtool1show = true;
            Transform tools = _nail2ndTools.loadSecondTools ("Nail2ndTools/HorCount5");
            List<Sprite> tool1Sprites = _nailScene.get2ndToolsSprite ("fingerNail");
            CollisionClickTool[] secondtool1 = tools.GetComponentsInChildren<CollisionClickTool> ();
            for (int i = 0; i < secondtool1.Length; i++) {
                CollisionClickTool cct = secondtool1 [i];
                cct.tool_default_Image.sprite = tool1Sprites [i];
                cct.gameObject.name = "fingerNail" + i;
                cct.collidersContainer = _nailZone;
                cct.updateContainer ();
                cct.toolIndex = i + 1;
                cct.OnPastered += onringPastered;
                if (i % 2 == 1) {
                    string toolLockId = _l6UI.getSecondToolLockId (cct);
                    _l6UI.lockTool (cct, toolLockId, StoreManager.MiniStoreType.DECORATION);
                }
            }
            _nail2ndTools.popTools ();
        }
    }

    /// <summary>
    /// Runs when a pattern item is dropped on the nail zone: it moves the shared border onto it,
    /// shows the select button and sets the paint tool's pattern index.
    /// </summary>
    public void onringPastered (CollisionClickTool tool, Collider2D col)
    {
        if (!_ischanging) {
            _ischanging = true;
            if (_selectBorder) {
                _selectBorder.transform.SetParent (tool.transform);
                _selectBorder.transform.localScale = new Vector3 (1f, 1f, 1f);
                _selectBorder.transform.localPosition = new Vector3 (0f, 0f, 0f);
            } else {
                Sprite _imgsprite = Resources.Load ("border_", typeof(Sprite)) as Sprite;
                _selectBorder = new GameObject ("border_");
                _selectBorder.AddComponent<Image> ().sprite = _imgsprite;
                _selectBorder.transform.SetParent (tool.transform);
                _selectBorder.transform.localScale = new Vector3 (1f, 1f, 1f);
                _selectBorder.transform.localPosition = new Vector3 (0f, 0f, 0f);
            }
            ToolsImageLoader selectController = _nail2ndTools.GetComponentInChildren<ToolsImageLoader> ();
            if (selectController != null) {
                selectController.showSelectBtn ();
            }
            PopNailPaintTool paintTool = _tools [0] as PopNailPaintTool;
            paintTool.setData (tool.toolIndex);
            StartCoroutine (resetChanging ());
            if (!_play2ndtoolvo) {
                _play2ndtoolvo = true;
                AudioManager.Instance.PlaySoundEffect ("Level_6/yes this one",1.0f,0.0f);;
                StartCoroutine (reset2ndToolVo ());
            }
        }
    }

    //弹出2ndtool2
    public void popTool2Click ()
    {
        removeHandtips ();
        if (!_isNialtool2show) {
            _isNialtool2show = true;
            Transform tools = _nail2ndTools.loadSecondTools ("Nail2ndTools/HorCount10");
            List<Sprite> tool2Sprites = _nailScene.get2ndToolsSprite ("colorNail");
            CollisionClickTool[] secondtool2 = tools.GetComponentsInChildren<CollisionClickTool> ();
            for (int i = 0; i < secondtool2.Length; i++) {
                CollisionClickTool cct = secondtool2 [i];
                cct.tool_default_Image.sprite = tool2Sprites [i];
                cct.gameObject.name = "colorNail" + i;
                cct.collidersContainer = _nailZone;
                cct.updateContainer ();
                cct.toolIndex = i + 1;
                cct.OnPastered += oncolorNailPastered;
                if (i % 2 == 1) {
                    string toolLockId = _l6UI.getSecondToolLockId (cct);
                    _l6UI.lockTool (cct, toolLockId, StoreManager.MiniStoreType.DECORATION);
                }
            }
            _nail2ndTools.popTools ();
        }
    }

    /// <summary>
    /// Sets the color tool's color index from the dropped item; the mask set by onNextBtnClick is
    /// left unchanged.
    /// </summary>
    public void oncolorNailPastered (CollisionClickTool tool, Collider2D col)
    {
        if (!_ischanging) {
            _ischanging = true;
            if (_selectBorder) {
                _selectBorder.transform.SetParent (tool.transform);
                _selectBorder.transform.localScale = new Vector3 (1f, 1f, 1f);
                _selectBorder.transform.localPosition = new Vector3 (0f, 0f, 0f);
            } else {
                Sprite _imgsprite = Resources.Load ("border_", typeof(Sprite)) as Sprite;
                _selectBorder = new GameObject ("border_");
                _selectBorder.AddComponent<Image> ().sprite = _imgsprite;
                _selectBorder.transform.SetParent (tool.transform);
                _selectBorder.transform.localScale = new Vector3 (1f, 1f, 1f);
                _selectBorder.transform.localPosition = new Vector3 (0f, 0f, 0f);
            }
            ToolsImageLoader selectController = _nail2ndTools.GetComponentInChildren<ToolsImageLoader> ();
            if (selectController != null) {
                selectController.showSelectBtn ();
            }
            PopNailColorTool colorTool = _tools [1] as PopNailColorTool;
            colorTool.setData (tool.toolIndex);
            StartCoroutine (resetChanging ());
            if (!_play2ndtoolvo) {
                _play2ndtoolvo = true;
                AudioManager.Instance.PlaySoundEffect ("Level_6/I love this color",1.0f,0.0f);;
                StartCoroutine (reset2ndToolVo ());
            }
        }
    }

    //弹出2ndtool3
    public void popTool3Click ()
    {
        if (!_isNialtool3show) {
            _isNialtool3show = true;
            Transform tools = _nail2ndTools.loadSecondTools ("Nail2ndTools/HorCount10");
            List<Sprite> tool3Sprites = _nailScene.get2ndToolsSprite ("stoneNail");
            CollisionClickTool[] secondtool3 = tools.GetComponentsInChildren<CollisionClickTool> ();
            for (int i = 0; i < secondtool3.Length; i++) {
                CollisionClickTool cct = secondtool3 [i];
                cct.tool_default_Image.sprite = tool3Sprites [i];
                cct.gameObject.name = "stoneNail" + i;
                cct.collidersContainer = _nailZone;
                cct.updateContainer ();
                cct.toolIndex = i + 1;
                cct.OnPastered += onStoneNailPastered;
                if (i % 2 == 1) {
                    string toolLockId = _l6UI.getSecondToolLockId (cct);
                    _l6UI.lockTool (cct, toolLockId, StoreManager.MiniStoreType.DECORATION);
                }
            }
            _nail2ndTools.popTools ();
        }
    }

    /// <summary>
    /// Each accepted paste adds another stone, so repeated picks stack stones under _nodeStone.
    /// </summary>
    public void onStoneNailPastered (CollisionClickTool tool, Collider2D col)
    {
        if (!_ischanging) {
            _ischanging = true;
            if (_selectBorder) {
                _selectBorder.transform.SetParent (tool.transform);
                _selectBorder.transform.localScale = new Vector3 (1f, 1f, 1f);
                _selectBorder.transform.localPosition = new Vector3 (0f, 0f, 0f);
            } else {
                Sprite _imgsprite = Resources.Load ("border_", typeof(Sprite)) as Sprite;
                _selectBorder = new GameObject ("border_");
                _selectBorder.AddComponent<Image> ().sprite = _imgsprite;
                _selectBorder.transform.SetParent (tool.transform);
                _selectBorder.transform.localScale = new Vector3 (1f, 1f, 1f);
                _selectBorder.transform.localPosition = new Vector3 (0f, 0f, 0f);
            }
            createStoneToNail (tool.toolIndex);
            StartCoroutine (resetChanging ());
            if (!_play2ndtoolvo) {
                _play2ndtoolvo = true;
                AudioManager.Instance.PlaySoundEffect ("Level_6/good",1.0f,0.0f);;
                StartCoroutine (reset2ndToolVo ());
            }
        }
    }

    /// <summary>
    /// The stone starts on layer 11 at the center of _nodeStone and can be dragged within it.
    /// Subtracting 1 from alpha makes it invisible until the streamed sprite for this index arrives
    /// and fades in over 0.1 s. If the load returns null, the stone stays transparent.
    /// </summary>
    private void createStoneToNail (int indextemp)
    {
        GameObject stone = new GameObject ("Stone_" + indextemp);
        stone.layer = 11;
        _stoneList.Add (stone);
        stone.transform.SetParent (_nodeStone);
        stone.transform.localScale = new Vector3 (1f, 1f, 1f);
        stone.transform.localPosition = new Vector3 (0f, 0f, 0f);
        Image stoneImg = stone.AddComponent<Image> ();
        stoneImg.color -= new Color (0, 0, 0, 1.0f);
        ResourcesLoader.Instance.loadStreamingAssets<Sprite> ("L6Nail/NailStone/" + indextemp + ".png", (obj) => {
            if (obj != null) {
                stoneImg.sprite = obj as Sprite;
                stoneImg.DOFade (1.0f, 0.1f);
            }
        });
        UGUIDrag stonedrag = stone.AddComponent<UGUIDrag> ();
        stonedrag.dragingParentNode = _nodeStone;
    }

    /// <summary>
    /// Waiting for end of frame lets the frame finish rendering before the camera is redirected.
    /// markpoint_1 and markpoint_4 give the nail area's size on screen. Each layer is scaled by
    /// canvas size over screen size, times the base scale of 100: a 127-wide canvas spanning 254
    /// pixels gives 50. Only layer 8 is rendered, into a temporary target cleared to transparent
    /// white.
    /// </summary>
    IEnumerator TakingPhoto ()
    {
        yield return new WaitForEndOfFrame ();
        Vector3 postemp_1 = Camera.main.WorldToScreenPoint (_paintNail.transform.parent.Find ("markpoint_1").position);
        Vector3 postemp_4 = Camera.main.WorldToScreenPoint (_paintNail.transform.parent.Find ("markpoint_4").position);

        float w = postemp_4.x - postemp_1.x;
        float h = postemp_1.y - postemp_4.y;
        _paintNail.transform.localScale = new Vector3 (_paintNail.canvasWidth / w * 100f, _paintNail.canvasHeight / h * 100f, 1f);
        _colorNail.transform.localScale = new Vector3 (_paintNail.canvasWidth / w * 100f, _paintNail.canvasHeight / h * 100f, 1f);
        _nodeStone.transform.localScale = new Vector3 (_paintNail.canvasWidth / w, _paintNail.canvasHeight / h, 1f);
        print ("=====" + Screen.width + "=====" + Screen.height);
        RenderTexture _rt = RenderTexture.GetTemporary (Screen.width, Screen.height, 16, RenderTextureFormat.ARGB32);
        Graphics.SetRenderTarget (_rt);
        GL.Clear (true, true, new Color (1, 1, 1, 0));
        RenderTexture.active = null;
        _rt.autoGenerateMips = false;
        Camera.main.clearFlags = CameraClearFlags.Depth;
        Camera.main.cullingMask = 1 << 8;
        Camera.main.targetTexture = _rt;
        Camera.main.Render ();
        Camera.main.targetTexture = null;
        RenderTexture.active = _rt;
        Vector3 postemp = Camera.main.WorldToScreenPoint (_paintNail.transform.position);
        // The read rectangle starts half a canvas left of and below the paint canvas's screen
        // center, with a fixed size of 127×278 pixels.
        Rect _rect = new Rect (postemp.x - _paintNail.canvasWidth / 2, postemp.y - _paintNail.canvasHeight / 2, 127f, 278f);
        Texture2D tex = new Texture2D ((int)_rect.width, (int)_rect.height, TextureFormat.ARGB32, false);
        tex.ReadPixels (_rect, 0, 0, false);
        tex.Apply ();
        RenderTexture.active = null;
        RenderTexture.ReleaseTemporary (_rt);
        _photoBytes = tex.EncodeToPNG ();
        SaveToLocal ();
        // Restores the base scales of 100, 100 and 1, culling of all layers and skybox clearing,
        // whatever they were before the capture.
        _paintNail.transform.localScale = new Vector3 (100f, 100f, 1f);
        _colorNail.transform.localScale = new Vector3 (100f, 100f, 1f);
        _nodeStone.transform.localScale = new Vector3 (1f, 1f, 1f);
        Camera.main.cullingMask = ~0;
        Camera.main.clearFlags = CameraClearFlags.Skybox;
        _finishTex = tex;
    }

    /// <summary>
    /// In the editor, removing the 6-character "Assets" from dataPath gives the project root;
    /// elsewhere the file goes to persistentDataPath. Either way screenshot.png is overwritten. It
    /// returns null when no bytes exist, and TakingPhoto ignores the returned path.
    /// </summary>
    string SaveToLocal ()
    {
        if (_photoBytes != null && _photoBytes.Length > 0) {
            if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.WindowsEditor) {
                string _filename = Application.dataPath.Substring (0, Application.dataPath.Length - 6) + "/screenshot.png";
                File.WriteAllBytes (_filename, _photoBytes);
                return _filename;
            } else {
                string _filename = Application.persistentDataPath + "/screenshot.png";
                File.WriteAllBytes (_filename, _photoBytes);
                return _filename;
            }
        }
        return null;
    }

    /// <summary>
    /// Reports first, then clears _isAddtoAll; _isOnlyClose is not reset because each button click
    /// sets it. After a 0.2 s delay PopUp shrinks, then the close sound plays, the backdrop fades,
    /// and finally the popup is parked at x=768 until PopOut resets it.
    /// </summary>
    protected void Close ()
    {
        if (_callbackfunc != null) {
            _callbackfunc (_isAddtoAll, _isOnlyClose);
        }
        _isAddtoAll = false;
        PopUp.DOScale (Vector3.zero, 0.3f).SetEase (Ease.OutBack).SetDelay (0.2f).OnComplete (() => {
            AudioManager.Instance.PlaySoundEffect ("UI/pop_up_close",1.0f,0f);;
            Mask.DOFade (0f, 0.3f).OnComplete (() => {
                transform.localPosition = new Vector3 (768, 0, 0);
            });
        });
    }
}
