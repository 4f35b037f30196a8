/*
 * Gathers the BaseTool components under the tools plate at start and finds them by name. It locks
 * each tool that UnlockManager reports as locked by adding a LockIcon; when that icon unlocks, a
 * sparkle effect and sound play and the tool is unlocked.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
public class HairUIManger : UIManager {
	public Sprite lockSprite;

	/// <summary>
	/// Each entry is one batch of tools; getTool searches the batches in the order they were added
	/// and returns the first match.
	/// </summary>
	private List<BaseTool[]> m_toolsList = new List<BaseTool[]>();

	public ToolsPlate toolsPlate;



	void Start()
	{
		if (toolsPlate != null) {
			initTools();
		}
	}

	void initTools() {
		BaseTool[] tools = toolsPlate.GetComponentsInChildren<BaseTool>();
		AddTools(tools);
	}

	private void AddTools(BaseTool[] tools)
	{
		m_toolsList.Add (tools);
	}

	public BaseTool getTool (String toolName) {
		foreach (BaseTool[] tools in m_toolsList) {
			foreach (BaseTool tool in tools) {
				if (tool.toolName.Equals(toolName)) {
					return tool;
				}
			}
		}
		// Returns null when no tool has that name, including when Start found no tools plate.
		return null;
	}	

	public string getToolLockId (BaseTool tool) {
		return "level5_1st_" + tool.toolName;
	}

	public string getSecondToolLockId (BaseTool tool) {
		return "level5_2nd_" + tool.toolName;
	}

	public void lockTool(BaseTool tool, string toolLockId, StoreManager.MiniStoreType shopType) {
		UnlockManager.UnLockTime unlockTime = UnlockManager.UnLockTime.UnLockInTime;

		if (UnlockManager.instance.Islocked (unlockTime, toolLockId, shopType)) {
			tool.SetLocked ();
			var lockImg = tool.gameObject.AddComponent<LockIcon> ();
			lockImg.unlockTime = unlockTime;
			lockImg.lockSprite = lockSprite;
			lockImg.id = toolLockId;
			lockImg.isLocked = true;
			lockImg.lockImgPos = new Vector3 (30.0f, -30.0f, 0.0f); 
			lockImg.shopType = shopType;
			lockImg.UnlockedAction += (LockIcon icon) => {
				Unlocked (icon);
				tool.SetUnlocked ();
			};
		}
		
	}



	private void Unlocked(LockIcon lockIcon) {
		var shinyEffectObj = (GameObject)GameObject.Instantiate(Resources.Load<GameObject>("particles_dress1"));
		// The effect is parented under the root object "/Content" without keeping its world
		// position, then moved onto the lock icon's position.
		shinyEffectObj.transform.SetParent(GameObject.Find("/Content").transform, false);

		shinyEffectObj.transform.position = lockIcon.transform.position;

		AudioManager.Instance.PlaySoundEffect("UI/shiny");
	}
}
