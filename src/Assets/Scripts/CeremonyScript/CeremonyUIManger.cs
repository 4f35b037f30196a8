/*
 * Registers the BaseTool components found under the tools plate at Start and lets callers find a
 * tool by name. For a tool whose lock id UnlockManager still reports as locked, lockTool marks the
 * tool locked and attaches a LockIcon that uses this object's lock sprite and the given shop type.
 * When that icon unlocks, a particle effect and a sound play at the icon and the tool is marked
 * unlocked. Lock ids are built by adding a first or second prefix to the tool name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CeremonyUIManger : UIManager {

    public ToolsPlate toolsPlate;

    public Sprite lockSprite;

    /// <summary>
    /// Each entry holds the tools gathered in one pass, and getTool searches the entries in
    /// insertion order.
    /// </summary>
    private List<BaseTool[]> m_toolsList = new List<BaseTool[]>();

	void Start ()
	{
	    // Without a plate, no tools are registered and getTool returns null for every name.
	    if (toolsPlate != null)
	    {
	        initTools();
	    }
	    
	}

    private void initTools()
    {
        BaseTool[] tools = toolsPlate.GetComponentsInChildren<BaseTool>();
        AddTools(tools);
    }

    private void AddTools(BaseTool[] tools)
    {
        m_toolsList.Add(tools);
    }

    /// <summary>
    /// Returns the first tool whose toolName equals the argument using String.Equals, which is
    /// ordinal and case-sensitive, or null when no tool matches.
    /// </summary>
    public BaseTool getTool(string toolName)
    {
        foreach (var roleTools in m_toolsList)
        {
            foreach (BaseTool t in roleTools)
            {
                if (t.toolName.Equals(toolName))
                {
                    return t;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// For a tool named X this gives "level7_1st_X". The second variant differs only in its prefix,
    /// so one tool can have two separate lock ids.
    /// </summary>
    public string getToolLockId(BaseTool tool)
    {
        return "level7_1st_" + tool.toolName;
    }

    public string getSecondToolLockId(BaseTool tool)
    {
        return "level7_2nd_" + tool.toolName;
    }


    /// <summary>
    /// Acts only when the id is locked for in-time unlocking; otherwise the tool is left as it is.
    /// When the icon fires UnlockedAction, the effect plays first and the tool is then restored.
    /// </summary>
    public void lockTool(BaseTool tool,string toolLockId,StoreManager.MiniStoreType shopType)
    {
        UnlockManager.UnLockTime unlockTime = UnlockManager.UnLockTime.UnLockInTime;
        if (UnlockManager.instance.Islocked(unlockTime, toolLockId, shopType))
        {
            tool.SetLocked();
            LockIcon lockIcon = tool.gameObject.AddComponent<LockIcon>();
            lockIcon.unlockTime = unlockTime;
            lockIcon.lockSprite = lockSprite;
            lockIcon.id = toolLockId;
            lockIcon.isLocked = true;
            lockIcon.lockImgPos = new Vector2(30f,-30f);
            lockIcon.shopType = shopType;
            lockIcon.UnlockedAction += (LockIcon icon) => { Unlocked(icon); tool.SetUnlocked(); };
        }
    }

    private void Unlocked(LockIcon lockIcon)
    {
        GameObject pn = GameObject.Instantiate((GameObject)Resources.Load("particles_dress1"));
        pn.transform.SetParent(GameObject.Find ("/Content").transform,false);
        pn.transform.position = lockIcon.transform.position;
        AudioManager.Instance.PlaySoundEffect("UI/shiny");
    }



}
