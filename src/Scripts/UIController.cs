/*
 * Base controller for a level built from tools: at Start it collects the BaseTool children of
 * toolsPlate and counts them. Each "event_tool_done" message then records a distinct tool name,
 * and once every tool has reported, levelDone runs after 2.5 seconds. levelDone plays the finish
 * sounds, notifies every tool and spawns a named finish particle. The static setLevelDone triggers
 * the same completion through the messenger, and replay clears the flags, the counter and the
 * recorded names, resets each tool and removes that particle. The class also pauses time during
 * rewarded ads, plays timed start voices, hides overlay objects for screenshots and attaches lock
 * icons to tools.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;
using System.Collections.Generic;

public class UIController : ScreenShotUI
{
	public ToolsPlate toolsPlate;

	/// <summary>
	/// Each entry is one batch of tools passed to AddTools; initTools adds a single batch, and
	/// every loop over tools walks all batches.
	/// </summary>
	private List<BaseTool[]> m_toolsList = new List<BaseTool[]>();
	private int m_toolsFinishedCount;
	private int m_toolsTotalCount;

	/// <summary>
	/// Keyed by tool name, so a repeated done event for the same name is ignored rather than
	/// counted twice.
	/// </summary>
	private Dictionary<string, bool> m_toolsFinishedDic = new Dictionary<string, bool>();

	private bool m_isLevelDone;
	private bool m_isLevelFailed;

	private string[] m_startVoices;
	/// <summary>
	/// Parallel to m_startVoices: entry i is the wait in seconds after voice i starts, so it must
	/// be at least as long as the voice list.
	/// </summary>
	private float[] m_voicesTime = new float[1];
	private Coroutine m_levelVoiceCoroutine;
	private Coroutine m_levelDoneCoroutine;


	private const string EVENT_LEVEL_DONE = "event_level_done";
    public Sprite lockSprite;
    /// <summary>
    /// Static, so it counts finished levels across every instance; backToMap restarts it from zero
    /// when it reaches 3.
    /// </summary>
    private static int LevelFinishCount = 0;
    public List<BaseTool[]> toolsList
	{
		get{ return m_toolsList; }
	}

	public int toolsFinishedCount
	{
		get { return m_toolsFinishedCount; }
	}

	public int toolsTotalCount
	{
		get{ return m_toolsTotalCount; }
	}

	public bool isLevelDone
	{
		get { return m_isLevelDone; }
	}

	public bool isLevelFailed
	{
		get { return m_isLevelFailed; }
	}

	public string[] startVoices
	{
		set { m_startVoices = value; }
	}

	public float[] voicesTime
	{
		set { m_voicesTime = value; }
	}

	protected override void OnEnable()
	{
		base.OnEnable();
		Messenger.AddListener<string>("event_tool_done", onToolDone);
		Messenger.AddListener(EVENT_LEVEL_DONE, OnLevelDone);

		// These subscriptions are removed in OnDisable, keeping them paired with the enabled
		// state.
		PluginManager.Instance.OnAdsShowHandler += OnAdsShow;
		PluginManager.Instance.OnAdsRemoveHandler += OnAdsRemove;
	}

	protected override void OnDisable()
	{
		base.OnDisable();

		Messenger.RemoveListener<string>("event_tool_done", onToolDone);
		Messenger.RemoveListener(EVENT_LEVEL_DONE, OnLevelDone);

		PluginManager.Instance.OnAdsShowHandler -= OnAdsShow;
		PluginManager.Instance.OnAdsRemoveHandler -= OnAdsRemove;
	}


	private void OnAdsShow(AdType adType)
	{
		if (adType == AdType.AT_Reward)
		{
			// A timeScale of 0 also freezes WaitForSeconds coroutines such as the level-done
			// delay, until OnAdsRemove sets it back to 1.
			Time.timeScale = 0;
		}
	}

	private void OnAdsRemove(AdType adType)
	{
		if (adType == AdType.AT_Reward)
		{
			Time.timeScale = 1;
		}
	}

	protected virtual void Start()
	{
		// Without a toolsPlate no tools are registered and the total stays 0, so the first done
		// event makes the count 1 and never matches; completion then comes only through
		// setLevelDone or a direct levelDone call.
		if (toolsPlate != null)
		{
			toolsPlate.OnPopTools += OnShowTools;
			initTools();
		}

	}

	protected virtual void quitPage()
	{

	}

	protected virtual void OnShowTools()
	{

	}

	private void initTools()
	{
		//工具初始化
		var tools = toolsPlate.GetComponentsInChildren<BaseTool>();
		AddTools(tools);

		// The total is the number of components, while onToolDone counts distinct reported names
		// against it.
		m_toolsTotalCount = tools.Length;
	}

	private void AddTools(BaseTool[] tools)
	{
		foreach (var tool in tools)
		{
			// Each tool asks checkToolsEnable through this handler; subclasses override it to gate
			// tools, and the base allows all.
			tool.toolEnableCheckHandler += checkToolsEnable;
		}

		m_toolsList.Add(tools);
	}

	/// <summary>
	/// 检查工具是否可用
	/// </summary>
	/// <returns><c>true</c>, if tools enable was checked, <c>false</c> otherwise.</returns>
	/// <param name="tool">Tool.</param>
	public virtual bool checkToolsEnable(BaseTool tool)
	{
		return true;
	}

	public virtual void StartGame()
	{
		if (toolsPlate != null)
			toolsPlate.popTools ();
	}

	public void playVoices()
	{
		if (null == m_startVoices || null == m_voicesTime)
			return;
		// Kept so stopVoices can cancel the sequence partway.
		m_levelVoiceCoroutine = StartCoroutine(doPlayLevelVoices());
	}

	public void stopVoices()
	{
		if (null != m_levelVoiceCoroutine)
		{
			StopCoroutine(m_levelVoiceCoroutine);
			m_levelVoiceCoroutine = null;
		}
		if (null == m_startVoices)
			return;
		// Stops every listed path, whether or not its voice has started yet.
		for (int i = 0; i < m_startVoices.Length; ++i)
		{
			AudioManager.Instance.StopMusicByPath(m_startVoices[i]);
		}
	}

	IEnumerator doPlayLevelVoices()
	{
		for (int i = 0; i < m_startVoices.Length; ++ i)
		{
			AudioManager.Instance.PlayMusic(m_startVoices[i], 1f, false);
			// With voice times {1.5, 2}, the second voice starts 1.5 seconds after the first, and
			// the coroutine ends 2 seconds later.
			yield return new WaitForSeconds(m_voicesTime[i]);
		}
	}

	public static void setLevelDone()
	{
		Messenger.DispatchEvent(EVENT_LEVEL_DONE);
	}

	public virtual void replay()
	{
		m_isLevelFailed = false;
		m_isLevelDone = false;
		// Cancels a pending delayed completion so it cannot finish the restarted level.
		if (null != m_levelDoneCoroutine)
			StopCoroutine(m_levelDoneCoroutine);
		m_toolsFinishedDic.Clear();
		m_toolsFinishedCount = 0;
		foreach (var toolsArray in m_toolsList)
		{
			foreach (var tool in toolsArray)
			{
				tool.ResetStatus();
			}
		}

		// Found by the name levelDone gives the particle it spawns.
		var levelDoneParticle = GameObject.Find("Canvas/particles_finishlevel");
		if (levelDoneParticle != null)
		{
			GameObject.Destroy(levelDoneParticle);
		}
	}

	public override void beforeScreenShot()
	{
		string[] hideArray = new string[]{
			"/Canvas/Left_Anchor",
			"/Canvas/Indicators",
			"/Canvas/public_btn_list",
			"/Canvas/public_btn_skip",
			"/GameLayer/MoreGameButton",
		};
		hideObjects(hideArray);
	}

	public override void afterScreenShot()
	{
		showObjects();
	}

	protected virtual void onToolDone(string toolName)
	{
		if (isToolFinished(toolName))
		{
			return;
		}

		Debug.Log("toolDone-------------------->" + toolName);
		m_toolsFinishedDic[toolName] = true;
		m_toolsFinishedCount++;
		// Equality means completion is scheduled once, by the event that brings the count to the
		// total; with 4 tools, the fourth distinct name starts the 2.5 second delay.
		if (m_toolsFinishedCount == m_toolsTotalCount)
		{
			delayLevelDone(2.5f);
		}
	}

	protected void showToolParticles(Vector3 pos)
	{
		var ob = GameObject.Instantiate(Resources.Load<GameObject>("1toolstar"));
		ob.transform.SetParent(GameObject.Find("/Canvas").transform, false);
		ob.transform.position = pos;
		AudioManager.Instance.PlaySoundEffect("UI/shiny");
	}

	public bool isToolFinished(string toolName)
	{
		if (m_toolsFinishedDic.ContainsKey(toolName) && m_toolsFinishedDic[toolName])
		{
			return true;
		}
		return false;
	}



	/// <summary>
	///  事件处理：类似关卡完成并显示过关动画
	/// </summary>
	private void OnLevelDone()
	{
		levelDone();
	}

	public void delayLevelDone(float delay)
	{
		m_levelDoneCoroutine = StartCoroutine(doDelayLevelDone(delay));
	}

	IEnumerator doDelayLevelDone(float delay)
	{
		// StartCoroutine runs up to the first yield, so a delay under 0.001 seconds finishes the
		// level inside the delayLevelDone call.
		if (delay < 0.001f)
		{
			levelDone();
		}
		else
		{
			yield return new WaitForSeconds(delay);
			levelDone();
		}
	}

	public virtual void levelDone()
	{
		// The flag makes later calls from the delayed path or the messenger event do nothing until
		// replay clears it.
		if (!m_isLevelDone)
		{
			AudioManager.Instance.PlaySoundEffect("UI/magicfinish", 1f, 1f);
			AudioManager.Instance.PlaySoundEffect("UI/heart", 1f, 1f);
			m_isLevelDone = true;

			ToolsOnLevelDone();
			var levelDonePaticle = GameObject.Instantiate(Resources.Load<GameObject>("particles_finishlevel"));
			levelDonePaticle.transform.SetParent(GameObject.Find("/Canvas").transform, false);
			levelDonePaticle.name = "particles_finishlevel";

			LevelFinishCount++;
			showLevelPhoto ();
		}
	}

	/// <summary>
	/// 获取当前关卡获得的星星数量
	/// </summary>
	/// <returns></returns>
	protected virtual int getLevelStar()
	{
		return 0;
	}
   void showLevelPhoto()
   {
   }
	protected void showStarView()
	{
	}
	public void backToMap(bool goNext = false)
	{
		if (goNext)
		{
		}
		// On every third finished level counted by the static counter, the counter is reset and
		// showRateUS starts.
		if (LevelFinishCount == 3)
		{
			LevelFinishCount = 0;
			StartCoroutine(showRateUS());
		}
	}

	public virtual void levelFailed()
	{
		if (!m_isLevelFailed)
		{
			AudioManager.Instance.PlaySoundEffect("UI/Menu_FailError09");
			m_isLevelFailed = true;
		}
	}

	public void ToolsOnLevelDone()
	{
		foreach (var toolsArray in m_toolsList)
		{
			foreach (var tool in toolsArray)
			{
				tool.OnLevelDone();
			}
		}
	}

	public BaseTool getTool(string toolName)
	{
		foreach (var toolArray in m_toolsList)
		{
			foreach (var tool in toolArray)
			{
				// Returns the first match in batch order, or null when no tool has that name.
				if (tool.toolName.Equals(toolName))
				{
					return tool;
				}
			}
		}
		return null;
	}
	IEnumerator showRateUS()
	{
		yield return new WaitForSeconds(2f);
	}


	protected void showBook(int levelId, string bookSound, float soundTime, float delay)
	{
	}

	IEnumerator doShowBook(int levelId, string bookSound, float soundTime, float delay)
	{
		yield return new WaitForSeconds(delay);
	}

	private void gotoMap(float delay)
	{
		enabled = false;
	}

	protected string getMainToolLockId(BaseTool tool)
	{
		// For level 3 and a tool named "brush" this gives "level3_brush", and getSecondToolLockId
		// gives "level3_second_brush".
		return "level" + GameData.Instance.CurrentLevelId + "_" + tool.toolName;
	}

	protected string getSecondToolLockId(BaseTool tool)
	{
		return "level"+GameData.Instance.CurrentLevelId+"_second_"+tool.toolName;
	}
	public void lockTool(BaseTool tool, string toolLockId, StoreManager.MiniStoreType shopType)
	{
		UnlockManager.UnLockTime unLockTime = UnlockManager.UnLockTime.UnLockInTime;
		// Only a locked tool receives the icon; an unlocked tool is left unchanged.
		if (UnlockManager.instance.Islocked(unLockTime, toolLockId, shopType))
		{
			tool.SetLocked();
			var lockIcon = tool.gameObject.AddComponent<LockIcon>();
			lockIcon.unlockTime = unLockTime;
			lockIcon.lockSprite = lockSprite;
			lockIcon.id = toolLockId;
			lockIcon.isLocked = true;
			lockIcon.lockImgPos = new Vector3(30f, -30f, 0);
			lockIcon.shopType = shopType;
			// The closure captures this tool, so unlocking plays the effect at the icon's position
			// and then calls SetUnlocked on the same tool.
			lockIcon.UnlockedAction += (LockIcon icon) => 
			{
				Unlocked(icon);
				tool.SetUnlocked();
			};

		}
	}


	private void Unlocked(LockIcon lockIcon)
	{
		var unlockParticle = GameObject.Instantiate(Resources.Load<GameObject>("particles_dress1")) as GameObject;
		unlockParticle.transform.SetParent(GameObject.Find("/GameLayer").transform, false);
		unlockParticle.transform.position = lockIcon.transform.position;
		AudioManager.Instance.PlaySoundEffect("UI/shiny");
	}
}
