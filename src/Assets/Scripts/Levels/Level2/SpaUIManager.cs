/*
 * Collects the tools under the tools plate at start and looks them up by tool name. For a tool
 * whose lock id is still locked, it marks the tool locked and attaches a configured lock icon.
 * That icon's unlock callback spawns a particle effect and plays a sound, then unlocks the tool.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SpaUIManager : UIManager
{
    public ToolsPlate toolsPlate;
    /// <summary>
    /// Each entry is one batch of tools, and getTool searches the batches in order, returning the
    /// first name match.
    /// </summary>
    private List<BaseTool[]> m_toolsList = new List<BaseTool[]>();

    public Sprite lockSprite;

    override protected void Start()
    {
        if (toolsPlate != null)
        {
            initTools();
        }

    }

    private void initTools()
    {
        BaseTool[] contentTools = toolsPlate.GetComponentsInChildren<BaseTool>();
        AddTools(contentTools);
    }

    /// <summary>
    /// Second-tier ids use the GameObject name, while getToolLockId uses toolName, so the two ids
    /// can differ for the same tool.
    /// </summary>
    public string get2ndToolLockId(BaseTool obj)
    {
        return "level2_2nd_" + obj.name;
    }

    public string getToolLockId(BaseTool tool)
    {
        return "level2_1st_" + tool.toolName;
    }

    private void AddTools(BaseTool[] tools)
    {
        m_toolsList.Add(tools);
    }

    public BaseTool getTool(string toolName)
    {
        foreach (BaseTool[] btools in m_toolsList)
        {
            foreach (BaseTool tool in btools)
            {
                if (tool.toolName.Equals(toolName))
                {
                    return tool;
                }
            }
        }
        return null;
    }


    public void lockTool(BaseTool tool, string toolLockId, StoreManager.MiniStoreType shopType)
    {
        var unlockLabel = UnlockManager.UnLockTime.UnLockInTime;
        // When the id is not locked, nothing happens: the tool keeps its current state and gets no
        // icon.
        if (UnlockManager.instance.Islocked(unlockLabel, toolLockId, shopType))
        {
            tool.SetLocked();
            LockIcon ic = tool.gameObject.AddComponent<LockIcon>();
            ic.unlockTime = unlockLabel;
            ic.lockSprite = lockSprite;
            ic.id = toolLockId;
            ic.isLocked = true;
            ic.lockImgPos = new Vector3(30f, -30f, 0);
            ic.shopType = shopType;
            // On unlock, the particle and sound effect runs first, and then the tool is set
            // unlocked.
            ic.UnlockedAction += delegate(LockIcon icon)
            {
                Unlocked(icon);
                tool.SetUnlocked();
            };           
        }
    }

    private void Unlocked(LockIcon lockIcon)
    {
        GameObject fly = Instantiate(Resources.Load<GameObject>("particles_dress1")) as GameObject;
        fly.transform.SetParent(GameObject.Find("/Content").transform, false);
        fly.transform.position = lockIcon.transform.position;
        AudioManager.Instance.PlaySoundEffect("UI/shiny", 1f, 0f);
    }
}
