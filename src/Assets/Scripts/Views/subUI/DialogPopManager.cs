/*
 * Shows a sequence of voiced speech bubbles read from an '@'-separated text resource, then
 * destroys itself. Show instantiates the prefab and stores the resource path and callbacks. Start
 * parses the file into entries keyed by page number and, after 0.3 s, setDialogData shows the
 * entry at _talkDataIndex. Each entry plays its clip and scales the bubble in; once the clip
 * length plus 0.5 s has passed, hideDialog scales it out, calls the stop callback and, 0.7 s
 * later, moves to the next index. The skip button runs the same hide step early, and Close fires
 * the end callback once the index passes the last entry.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using System;

public class DialogPopManager : UIManager {

	private Transform _pushOut;
	private Transform _skip;
	private Transform _textBg;
    private Image _bgMask;
	private Transform _talkText;
	
	protected string _csvPath;
	protected Action _endcb;    
    protected Action<int> _playcb;
    protected Action<int> _stopcb;
    /// <summary>
    /// Entries keyed by the file's page column. setDialogData looks them up as 1..Count, so pages
    /// must be numbered from 1 with no gaps; a repeated page makes Add throw.
    /// </summary>
    private Dictionary<int, DataDialog> _talkData;
    private int _talkDataIndex = 1;
    /// <summary>
    /// How long a bubble stays up, counted from the start of its scale-in: clip length plus 0.5 s,
    /// so a 2.0 s clip gives 2.5 s.
    /// </summary>
    private float _delayTime;
    /// <summary>
    /// Handles to the pending auto-hide and next-entry waits. They are kept so the skip button and
    /// stopDialogDestory can cancel them before they advance the index a second time.
    /// </summary>
    private Coroutine m_hideCoroutine;
    private Coroutine m_againCoroutine;
	
    private struct DataDialog
    {
        public string talkWords;
		public string musicpath;
        public int time;
        public int sScale;
        public int ableMask;
    }
    public static DialogPopManager Show(string csvPath, Action endcb = null, Action<int> playcb = null, Action<int> stopcb = null)
	{
        // Show is the entry point: initListData sets _csvPath right after Instantiate, before
        // Start parses the file.
        GameObject go = Instantiate(ResourcesLoader.loadResources("DialogPop")) as GameObject;
        go.transform.GetComponent<Canvas>().worldCamera = Camera.main;
        DialogPopManager popManager = go.GetComponent<DialogPopManager>();
        popManager.initListData(csvPath, endcb, playcb, stopcb);
        return popManager;
	}

    public void setNextBtnEnable(bool enable)
	{
        // _skip is assigned in OnEnable, so this needs the object to have been enabled. Enabling
        // also registers btnTouchListener on the pushOut button again.
        _skip.gameObject.SetActive(enable);
        if (enable)
        {
            _pushOut.GetComponentInChildren<UIButtonDown>().AddListener(btnTouchListener);
        }
	}

    //停止当前声音，以免变成全局音效
	public IEnumerator stopDialogDestory()
    {              
		// Must be started with StartCoroutine. It waits for the end of the frame, cancels both
		// pending waits so no later entry starts, and then closes.
		yield return new WaitForEndOfFrame ();
		AudioManager.Instance.StopAll(false);
        if(m_hideCoroutine != null) StopCoroutine(m_hideCoroutine);
        m_hideCoroutine = null;
        if(m_againCoroutine != null) StopCoroutine(m_againCoroutine);
        m_againCoroutine = null;
        Close ();
    }

    public void initListData(string csvPath, Action endscb, Action<int> playcb, Action<int> stopcb)
    {
        _csvPath = csvPath;
        _endcb = endscb;
        _playcb = playcb;
        _stopcb = stopcb;
    }

    protected override void Awake()
	{
        base.Awake();
		_pushOut = _transform.Find ("pushOut");
        var temPos = _pushOut.localPosition;
        // The bubble starts collapsed at scale (0,0,1); showDialog grows it to 1.
        _pushOut.localScale = new Vector3(0,0,1);
		_textBg = _pushOut.Find ("Mask/TextBg");
        // _bgMask is the Image on TextBg's parent node; each entry switches it on or off.
        _bgMask = _textBg.parent.GetComponent<Image>();
		_talkText = _pushOut.Find ("TalkText");
	}
	
	protected override void Start () {
		base.Start ();
        // The dictionary must exist before loadCsvData fills it.
        _talkData = new Dictionary<int, DataDialog>();

        loadCsvData();
        StartCoroutine(StartShow());
    	}

    protected override void OnEnable()
	{
        _skip = _pushOut.GetComponentInChildren<UIButtonDown>().transform;
        // The listener is added on each enable and removed in OnDisable.
        _pushOut.GetComponentInChildren<UIButtonDown>().AddListener(btnTouchListener);
	}

    protected override void OnDisable()
    {
        UIButtonDown buttonDown = _pushOut.GetComponentInChildren<UIButtonDown>();
        if (buttonDown != null) buttonDown.RemoveListener(btnTouchListener);
    }

    bool _isBtnNextCan = true;
    private void btnTouchListener(GameObject obj)
    {
        // This flag is false from entry setup until the scale-in finishes, so taps during the 0.5
        // s grow are ignored.
        if (_isBtnNextCan)
        {
            AudioManager.Instance.StopAll(false);
            // Both waits are cancelled before hiding. Otherwise the pending auto-hide or
            // next-entry wait would also run and advance _talkDataIndex twice.
            if(m_hideCoroutine != null) StopCoroutine(m_hideCoroutine);
            m_hideCoroutine = null;

            if(m_againCoroutine != null) StopCoroutine(m_againCoroutine);
            m_againCoroutine = null;
            hideDialog();

            AudioManager.Instance.PlaySoundEffect("Tools/button36");
        }
    }

    private IEnumerator StartShow()
    {
        yield return new WaitForSeconds(0.3f);
        setDialogData();
    }

    private void setDialogData()
    {
        // Passing the last entry ends the dialogue: with 3 entries, index 4 goes to Close.
        if (_talkDataIndex <= _talkData.Count)
        {
            var obj = _talkData[_talkDataIndex];
            _talkText.GetComponent<Text>().text = obj.talkWords;
            // The leftOrRight value becomes TextBg's x scale, so -1 mirrors the background.
            _textBg.localScale = new Vector3(obj.sScale, 1, 1);
            AudioClip dialogAudio = Resources.Load<AudioClip>(obj.musicpath);
            AudioManager.Instance.PlaySoundEffect(dialogAudio, 1, 0.5f);
            _delayTime = dialogAudio.length + 0.5f;


            RectTransform pushOutRect = _pushOut.GetComponent<RectTransform>();
            // A value of 1 puts the pivot on the right edge at x=170. Any other value puts it on
            // the left edge at x=-170. The scale tween grows the bubble from that edge.
            if(obj.sScale == 1)
            {
                pushOutRect.pivot = new Vector2(1, 0.5f);
                _pushOut.localPosition = new Vector3(170, -260, 0);
            }
            else
            {
                pushOutRect.pivot = new Vector2(0, 0.5f);
                _pushOut.localPosition = new Vector3(-170, -260, 0);
            }

            // 0, which is also the default when the enableMask cell is empty, turns the mask image
            // off; any other value turns it on.
            if(obj.ableMask == 0)
            {
                _bgMask.enabled = false;
            }
            else
            {
                _bgMask.enabled = true;
            }

            showDialog();
            // Cleared after showDialog starts; the scale-in completion handler sets it back to
            // true.
            _isBtnNextCan = false;
        }
        else
        {
            Close();
        }
    }
    public void showDialog()
    {
            _pushOut.DOScale(new Vector3 (1, 1, 1), 0.5f).OnComplete(()=>
            {
                _isBtnNextCan = true;
                
                // The play callback gets the 1-based index once the bubble is fully visible.
                if(_playcb != null) _playcb(_talkDataIndex);
            });

        // The hide wait starts together with the scale-in, so _delayTime includes the 0.5 s grow.
        m_hideCoroutine = StartCoroutine(delayHideDialog());

    }

    private IEnumerator delayHideDialog()
    {
        yield return new WaitForSeconds(_delayTime);
        hideDialog();
    }
    public void hideDialog()
    {
        // The stop callback receives the index of the entry being hidden, before againShow
        // increments it.
        if(_stopcb != null) _stopcb(_talkDataIndex);
       
        _pushOut.DOScale(new Vector3(0, 0,1), 0.5f);
        // The 0.7 s wait in againShow covers the 0.5 s shrink plus a 0.2 s gap before the next
        // entry.
        m_againCoroutine = StartCoroutine(againShow());
    }

    private IEnumerator againShow()
    {
        yield return new WaitForSeconds(0.7f);
        _talkDataIndex++;
        setDialogData();
    }

    protected virtual void Close()
	{
        AudioManager.Instance.PlaySoundEffect("UI/pop_up_close", 1, 0);
        // The end callback and Destroy run only after the shrink tween completes.
        _pushOut.DOScale(new Vector3(0, 0, 1), 0.5f).OnComplete(()=>
        {
            if (_endcb!= null) _endcb();
            Destroy(gameObject);
        });
    }

    //===解析csv
    private void loadCsvData(Action endcbl = null)
    {
        TextAsset characterData = Resources.Load(_csvPath) as TextAsset;
        var textData = MyDecode(characterData.ToString());
        // The first decoded row holds the column names; each name decides which field a cell
        // fills, and unknown names are ignored.
        List<string> firstTextData = textData[0];
        int pageLen = textData.Count;
        int attrLen = textData[0].Count;

        for (int i = 1; i < pageLen; i++)
        {

            // item data line
            List<string> lineList = textData[i];
            DataDialog data;
            data = new DataDialog();

            // page and ableMask stay 0 when their cells are empty.
            int page = 0;
            data.ableMask = 0;
            for (int j = 0; j < attrLen; j++)
            {
                // no data
                string attrValue = lineList[j];
                if (string.IsNullOrEmpty(attrValue))
                    continue;

                string attrKey = firstTextData[j];

                switch (attrKey.ToString())
                {
                    case "page":
                        page = int.Parse(attrValue);
                        break;
                    case "words":
                        data.talkWords = attrValue;
                        break;
                    case "voPath":
                        data.musicpath = attrValue;
                        break;
                    case "voTime":
                        data.time = int.Parse(attrValue);
                        break;
                    case "leftOrRight":
                        data.sScale = int.Parse(attrValue);
                        break;
                    case "enableMask":
                        data.ableMask = int.Parse(attrValue);
                        break;
                }
            }
            _talkData.Add(page, data);
        }

        // Optional completion callback; Start calls this without one.
        if (endcbl != null)
        {
            endcbl();
        }
    }

    public List<List<string>> MyDecode(string text)
    {
        if (text == null)
            return null;

        List<List<string>> csv = new List<List<string>>();
        List<string> row = new List<string>();
        string field = string.Empty;
        bool inQuotes = false;
        bool fieldStart = true;

        for (int i = 0; i < text.Length; i++)
        {
            char chr = text[i];

            if (inQuotes)
            {
                if (chr == '"')
                {
                    if (i < text.Length - 1 && text[i + 1] == '"')
                    {
                        field += '"';
                        i++;
                    }
                    else
                    {
                        inQuotes = false;
                    }
                }
                else
                {
                    field += chr;
                }
            }
            else if (chr == '@')
            {
                row.Add(field);
                field = string.Empty;
                fieldStart = true;
            }
            else if (chr == '"')
            {
                // A quote opens quoting only at the start of a field; anywhere else it is kept as
                // a literal character.
                if (fieldStart)
                {
                    inQuotes = true;
                }
                else
                {
                    field += chr;
                }
            }
            else if (chr == '\r' || chr == '\n')
            {
                // Because fieldStart is true after '@', a trailing empty field is still added:
                // "a@" gives [a, ""]. A blank line yields a row with one empty field.
                if (field.Length > 0 || fieldStart)
                {
                    row.Add(field);
                    field = string.Empty;
                }
                csv.Add(row);
                row = new List<string>();
                fieldStart = true;

                // Skips the \n of a \r\n pair so it doesn't produce an empty row.
                if (i < text.Length - 1 && text[i + 1] == '\n')
                    i++;
            }
            else
            {
                fieldStart = false;
                field += chr;
            }
        }

        // Text that doesn't end in a line break still flushes its last field and row. After a
        // trailing break, row is empty, so no extra row is added.
        if (field.Length > 0 || fieldStart && row.Count > 0)
        {
            row.Add(field);
        }

        if (row.Count > 0)
        {
            csv.Add(row);
        }

        return csv;
    }
}
