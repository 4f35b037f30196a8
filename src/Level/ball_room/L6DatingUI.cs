/*
 * Runs the level's tool bar. On start it collects every BaseTool under toolsPlate and locks tool3
 * behind an unlock check keyed by a level id. A locked tool gets a LockIcon, whose unlock event
 * re-enables the tool, spawns particles and plays a sound. Tools can also be finished by name
 * after a delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class L6DatingUI : UIManager
{
    public Sprite lockSprite;

    public ToolsPlate toolsPlate;//工具栏

    /// <summary>
    /// Each entry is one batch from AddTools; getTool searches every batch in insertion order.
    /// </summary>
    private List<BaseTool[]> m_toolsList = new List<BaseTool[]>();

    protected override void Start()
    {
        // Without a toolsPlate nothing is collected or locked, and getTool returns null for every
        // name.
        if (toolsPlate != null)
        {
            initTools();
        }
    }

    void initTools()
    {
        BaseTool[] tools = toolsPlate.GetComponentsInChildren<BaseTool>();

        AddTools(tools);

        BaseTool tool=getTool("tool3");

        // For tool3 the lock id becomes "level6_1st_tool3".
        lockTool(tool, getToolLockId(tool), StoreManager.MiniStoreType.LEVEL_TOOL);

    }

    public string getToolLockId(BaseTool tool)
    {
        return "level6_1st_" + tool.toolName;
    }

    void AddTools(BaseTool[] tools)
    {
        m_toolsList.Add(tools);
    }

    /// <summary>
    /// Linear search, so the first tool with a matching name wins.
    /// </summary>
    public BaseTool getTool(string toolName)
    {
        foreach (BaseTool[] tool in m_toolsList)
        {
            foreach(BaseTool tools in tool)
                if (tools.toolName.Equals(toolName)) return tools;
        }
        return null;
    }

    public void delayFinishTool(string toolName,float time)
    {
        StartCoroutine(delayFinish(toolName,time));
    }

    IEnumerator delayFinish(string toolName, float delay)
    {
        yield return new WaitForSeconds(delay);

        BaseTool tool = getTool(toolName);

        // The name is looked up only when the delay ends, and an unknown name is ignored.
        if (tool != null) tool.finishTool();
    }

    public string getSecondToolLockId(BaseTool tool)
    {
        // For example, tool3 gives "level6_second_tool3".
        return "level6_second_" + tool.toolName;
    }

    public void lockTool(BaseTool tool, string toolLockId, StoreManager.MiniStoreType shopType)
    {   
        UnlockManager.UnLockTime unLocktime = UnlockManager.UnLockTime.UnLockInTime;

        // Only a locked tool gets an icon; an unlocked tool is left as it is.
        if (UnlockManager.instance.Islocked(unLocktime, toolLockId, shopType))
        {
            tool.SetLocked();

            LockIcon lockIcon = tool.gameObject.AddComponent<LockIcon>();

            lockIcon.unlockTime = unLocktime;

            lockIcon.lockSprite = lockSprite;

            lockIcon.id = toolLockId;

            lockIcon.isLocked = true;

            lockIcon.lockImgPos = new Vector3(30f, -30f, 0f);

            lockIcon.shopType = shopType;

            // The handler captures this tool, so unlocking the icon re-enables the same tool it
            // was added to.
            lockIcon.UnlockedAction += (LockIcon icon) =>
            {
                tool.SetUnlocked();
                Unlocked(icon);
            };
        }
    }

    void Unlocked(LockIcon lockIcon)
    {
        GameObject particles = (GameObject)Instantiate(Resources.Load("particles_dress1"));
        // Parented under the root "/Content" without keeping world position, then moved onto the
        // icon's world position.
        particles.transform.SetParent(GameObject.Find("/Content").transform, false);
        particles.transform.position = lockIcon.transform.position;
        AudioManager.Instance.PlaySoundEffect("UI/shiny");

        Transform mask = lockIcon.transform.Find("Mask");
        // Dragging is turned off only when the icon has an active "Mask" child, and a UGUIDrag
        // must be on the icon.
        if (mask != null && mask.gameObject.active)
        {
            lockIcon.GetComponent<UGUIDrag>().enabled = false;
        }
    }
}
