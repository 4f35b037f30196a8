/*
 * Gathers the BaseTool components under up to two tool plates at Start, then finds them by name to
 * finish them after a delay or to lock them. lockTool asks UnlockManager whether an id is locked;
 * if it is, the tool is marked locked and gets a LockIcon whose unlock callback plays a particle
 * burst and a sound, then unlocks the tool.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class L6NailUi : UIManager {
	public Sprite lockSprite;
	public ToolsPlate toolsPlate;
	public ToolsPlate toolsPlate2;
	/// <summary>
	/// One array per plate, in the order added; getTool searches them in that order, so on a
	/// duplicate name the first plate's tool wins.
	/// </summary>
	List<BaseTool[]> m_toolsList = new List<BaseTool[]>();
	
	protected override void Start()
	{
		if (toolsPlate != null) {
			initTools();
		}
		if (toolsPlate2 != null) {
			BaseTool[] tools = toolsPlate2.GetComponentsInChildren<BaseTool>();
			AddTools(tools);
		}
	}
	
	private void initTools()
	{
		BaseTool[] tools = toolsPlate.GetComponentsInChildren<BaseTool>();
		AddTools(tools);	
	}
	
	public string getToolLockId(BaseTool tool)
	{
		return "level6_1st_"+tool.toolName;
	}
	
	private void AddTools(BaseTool[] tools)
	{
		m_toolsList.Add(tools);
	}
	
	public BaseTool getTool(string toolName) 
	{
		foreach (var tools in m_toolsList) {
			foreach (var tool in tools) {
				if (tool.toolName.Equals(toolName)) {
					return tool;
				}
			}
		}
		return null;
	}
	
	public void delayFinishTool(string toolName, float time)
	{
		StartCoroutine(delayFinish(toolName, time));
	}
	
	/// <summary>
	/// The lookup runs only after the wait; if no tool has that name, nothing happens.
	/// </summary>
	IEnumerator delayFinish(string toolName, float delay)
	{
		yield return new WaitForSeconds(delay);
		BaseTool tool = getTool(toolName);
		if(tool != null)
		{
			tool.finishTool();
		}
	}
	
	public string getSecondToolLockId(BaseTool tool)
	{
		return "level6_second_"+tool.toolName;
	}
	
	public void lockTool(BaseTool tool, string toolLockId, StoreManager.MiniStoreType shopType) {
		
		UnlockManager.UnLockTime unlockTime = UnlockManager.UnLockTime.UnLockInTime;

		if (UnlockManager.instance.Islocked(unlockTime, toolLockId, shopType)) {
			tool.SetLocked();
			LockIcon lockIcon = tool.gameObject.AddComponent<LockIcon>();
			lockIcon.unlockTime = unlockTime;
			lockIcon.lockSprite = lockSprite;
			lockIcon.id = toolLockId;
			lockIcon.isLocked = true;
			lockIcon.lockImgPos = new Vector3(30,-30,0);
			lockIcon.shopType = shopType;
			// The lambda captures this tool, so unlocking the icon also unlocks it.
			lockIcon.UnlockedAction += 
				(LockIcon icon) => {
					Unlocked(icon);
					tool.SetUnlocked();
			};
		}
	}
	
	private void Unlocked(LockIcon lockIcon) {
		GameObject partc = (GameObject)Instantiate(Resources.Load<GameObject>("particles_dress1"));
		// Parented under the root GameContent object without keeping world position, then moved
		// onto the icon.
		partc.transform.SetParent(GameObject.Find("/GameContent").transform, false);
		partc.transform.position = lockIcon.transform.position;
		AudioManager.Instance.PlaySoundEffect("UI/shiny", 1.0f, 0);
	}
}
