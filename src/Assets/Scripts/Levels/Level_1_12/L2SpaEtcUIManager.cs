/*
 * Gathers the BaseTool components under the tool plate at Start and lets other scripts find them
 * by toolName. lockTool attaches a LockIcon when UnlockManager reports the id as locked, and
 * unlocking plays particles and unlocks the tool. Lock ids are a fixed prefix plus the object or
 * tool name.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using UnityEngine.UI;

public class L2SpaEtcUIManager : UIManager 
{
    /// <summary>
    /// 工具箱
    /// </summary>
	public ToolsPlate toolsPlate;
	public Sprite lockSprite;
	
	private List<BaseTool[]> m_toolsList = new List<BaseTool[]>();
	
	// Use this for initialization
	protected override void Start () 
	{
		// Without a toolsPlate, the list stays empty and getTool returns null for every name.
		if(toolsPlate != null)
			initTools();
	}
	
	private void initTools()
    {
        BaseTool[] isnt_tools = toolsPlate.GetComponentsInChildren<BaseTool>();
        AddTools(isnt_tools);
	}
	
	public string get2ndToolLockId(GameObject obj)
	{
		return "level1_2nd_"+obj.name;
	}
	
	public string getToolLockId(BaseTool tool)
	{
		return "level1_1st_"+tool.toolName;
	}
	
	private void AddTools(BaseTool[] tools)
	{
		m_toolsList.Add(tools);
	}
	
	/// <summary>
	/// Searches arrays in the order they were added and returns the first case-sensitive match, so
	/// of two tools with the same name, the earlier one wins.
	/// </summary>
	public BaseTool getTool(string toolName)
	{
		foreach(BaseTool[] listTools in m_toolsList)
		{
			foreach(BaseTool tool in listTools)
			{
				if(tool.toolName.Equals(toolName))
				{
					return tool;
				}
			}
		}
		return null;
	}
	
	public void lockTool(BaseTool tool,string toolLockId,StoreManager.MiniStoreType shopType)
	{
        UnlockManager.UnLockTime unLockTime = UnlockManager.UnLockTime.UnLockInTime;
        // Nothing is added for a tool that is not locked.
        if (UnlockManager.instance.Islocked(unLockTime, toolLockId, shopType))
        {
            tool.SetLocked();
            LockIcon lockIcon = tool.gameObject.AddComponent<LockIcon>();
            lockIcon.unlockTime = unLockTime;
            lockIcon.lockSprite = lockSprite;
            lockIcon.id = toolLockId;
            lockIcon.isLocked = true;
            // The lock image sits 30 units right of and 30 below the tool's centre.
            lockIcon.lockImgPos = new Vector3(30, -30, 0);
            lockIcon.shopType = shopType;

            lockIcon.UnlockedAction += (LockIcon icon) =>
            {
                Unlocked(icon);
                tool.SetUnlocked();
            };
        }
	}
	
	private void Unlocked(LockIcon lockIcon)
    {
        GameObject particle = (GameObject)GameObject.Instantiate(Resources.Load<GameObject>("particles_dress1"));
        // Particles go under the root object named Content, at the lock icon's world position.
        particle.transform.SetParent(GameObject.Find("/Content").transform, false);
        particle.transform.position = lockIcon.transform.position;
        AudioManager.Instance.PlaySoundEffect("UI/shiny", 1, 0);
	}
}
