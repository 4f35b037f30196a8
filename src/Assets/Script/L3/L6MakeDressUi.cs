/*
 * Groups the BaseTool components found under up to two plates, finds a tool by name, finishes a
 * tool after a delay, and locks a tool behind an unlock check. lockTool asks UnlockManager whether
 * an id is locked. If it is, lockTool marks the tool locked and attaches a LockIcon whose unlock
 * callback spawns a particle effect, plays a sound and unlocks the tool. Lookups find nothing
 * until Start has filled the groups.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class L6MakeDressUi : UIManager
{
	public Sprite lockSprite;

	public ToolsPlate toolsPlate;

	public ToolsPlate toolsPlate2;

	/// <summary>
	/// Holds one array per plate. The first plate's tools are added before the second's, so they
	/// win a name clash in getTool.
	/// </summary>
	List<BaseTool[]> m_toolsList = new List<BaseTool[]> (); 

	protected override void Start () {
		if (null != toolsPlate) {
			initTools();
		}
		if(null != toolsPlate2){
			BaseTool[] toolsL2=toolsPlate2.GetComponentsInChildren<BaseTool>();		
			AddTools(toolsL2);
		}
	}

	void initTools ()
	{
		BaseTool[] toolsL1 = toolsPlate.GetComponentsInChildren<BaseTool> ();		
		AddTools (toolsL1);
	}

	public string getToolLockId(BaseTool tool){
		return "level3_1st_" + tool.toolName;
	}

	void AddTools(BaseTool[] tools){
		m_toolsList.Add (tools);
	}

	public BaseTool getTool(string toolName){
		foreach (BaseTool[] tools in m_toolsList) {
			foreach (var tool in tools) {
				if (tool.toolName.Equals (toolName)) {
					return tool;
				}			
			}
		}
		return null;
	}

	public void delayFinishTool(string toolName,float time){
		StartCoroutine (delayFinish (toolName,time));
	}

	IEnumerator delayFinish (string toolName, float delay)
	{
		yield return new WaitForSeconds (delay);
		// The lookup runs after the wait, so a name with no match at that moment is skipped
		// without error.
		var tool = getTool (toolName);
		if (null != tool) {
			tool.finishTool ();
		}
	}

	public string getSecondToolLockId(BaseTool tool){
		return "level3_second_" + tool.toolName;
	}

	public void lockTool(BaseTool tool, string toolLockId, StoreManager.MiniStoreType shopType){
		UnlockManager.UnLockTime unlockTime = UnlockManager.UnLockTime.UnLockInTime;
		if (UnlockManager.instance.Islocked (unlockTime, toolLockId, shopType)) {
			tool.SetLocked ();
			var lockIcon = tool.gameObject.AddComponent<LockIcon> ();
			lockIcon.unlockTime = unlockTime;
			lockIcon.lockSprite = lockSprite;
			lockIcon.id = toolLockId;
			lockIcon.isLocked = true;
			lockIcon.lockImgPos = new Vector3 (30, -30, 0);
			lockIcon.shopType = shopType;
			lockIcon.UnlockedAction += (LockIcon icon) => {
				Unlocked (icon);
				tool.SetUnlocked ();
			};
		}
	}

	private void Unlocked (LockIcon lockIcon)
	{
		GameObject img = GameObject.Instantiate (Resources.Load<GameObject>("particles_dress1"));
		// Parents the effect without keeping its world position, then the next line places it on
		// the icon.
		img.transform.SetParent(GameObject.Find("/GameContent").transform,false);
		img.transform.position = lockIcon.transform.position;
		AudioManager.Instance.PlaySoundEffect("UI/shiny", 1f, 0f);
	}
}
