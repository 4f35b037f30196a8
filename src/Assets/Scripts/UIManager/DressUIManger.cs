/*
 * Gathers the BaseTool components under the tools plate at start and lets callers look up a tool
 * by name. Start runs initTools, which hands one array to AddTools to fill m_toolsList, and
 * getTool searches that list. For a given tool, lockTool asks UnlockManager whether its lock id is
 * still locked, builds the lock icon for it, and lifts the lock with an effect and a sound once
 * the icon reports it unlocked.
 */
using UnityEngine;
using System.Collections.Generic;

public class DressUIManger : UIManager
{

    public Sprite lockSprite;

    public ToolsPlate toolsPlate;

    /// <summary>
    /// getTool scans these arrays in the order they were added and returns the first name match.
    /// </summary>
    private List<BaseTool[]> m_toolsList = new List<BaseTool[]>();

    void Start()
    {
        // With no plate assigned the list stays empty, so getTool returns null for every name.
        if (toolsPlate != null)
        {
            initTools();
        }
    }

    /// <summary>
    /// 初始化工具
    /// </summary>
    void initTools()
    {
        BaseTool[] tools = toolsPlate.GetComponentsInChildren<BaseTool>();

        AddTools(tools);

    }

    /// <summary>
    /// 注册工具
    /// </summary>
    /// <param name="tools">Tools.</param>
    void AddTools(BaseTool[] tools)
    {
        m_toolsList.Add(tools);
    }

    /// <summary>
    /// 获取特定工具
    /// </summary>
    /// <returns>The tool.</returns>
    /// <param name="toolName">Tool name.</param>
    public BaseTool getTool(string toolName)
    {
        foreach (BaseTool[] tools in m_toolsList)
        {

            foreach (BaseTool item in tools)
            {
                
                if (item.toolName.Equals(toolName))
                {
                    return item;
                }
            }

        }
        return null;
    }

    /// <summary>
    /// Gets the tool lock identifier.
    /// </summary>
    /// <returns>The tool lock identifier.</returns>
    /// <param name="tool">Tool.</param>
    public string getToolLockId(BaseTool tool)
    {
        // A tool named "hat" gives "level4_1st_hat".
        string lockId = "level4_1st_" + tool.toolName;

        return lockId;
    }

    public string getSecondToolLockId(BaseTool tool)
    {
        string lockId = "level4_2nd_" + tool.toolName;
        
        return lockId;
    }

    public void lockTool(BaseTool tool,string toolLockId,StoreManager.MiniStoreType shopType)
    {
        UnlockManager.UnLockTime unLockTime = UnlockManager.UnLockTime.UnLockInTime;

        // The tool is locked and gets an icon only when UnlockManager reports this id as locked;
        // otherwise it is left as it is.
        if (UnlockManager.instance.Islocked(unLockTime,toolLockId,shopType))
        {
            tool.SetLocked();
            LockIcon lockIcon = tool.gameObject.AddComponent<LockIcon>();

            lockIcon.unlockTime = unLockTime;
            lockIcon.lockSprite = lockSprite;
            lockIcon.id = toolLockId;

            lockIcon.isLocked = true;
            lockIcon.lockImgPos = new Vector3(30, -30, 0);

            lockIcon.shopType = shopType;

            // On unlock, the effect runs first and then the tool is re-enabled.
            lockIcon.UnlockedAction += (LockIcon icon) =>
            {
                Unlocked(icon);
                tool.SetUnlocked();
            };


        
        }
    }
    


    /// <summary>
    /// 特效
    /// </summary>
    /// <param name="lockIcon">Lock icon.</param>
    private void Unlocked(LockIcon lockIcon)
    {

        GameObject particle = Instantiate(Resources.Load<GameObject>("particles_dress1")) as GameObject;

        // Passing false keeps the prefab's local transform under "/Content", and the next line
        // then moves it onto the icon.
        particle.transform.SetParent(GameObject.Find("/Content").transform, false);

        particle.transform.position = lockIcon.transform.position;

        AudioManager.Instance.PlaySoundEffect("UI/shiny", 1f, 0f);

        
    }


}
