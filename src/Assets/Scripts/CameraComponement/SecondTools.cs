/*
 * A tool panel that slides in and out along local x with DOTween and raises an event when each
 * slide finishes. It can also load a secondary panel from Resources as a child, and that panel is
 * destroyed when the tool panel hides.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class SecondTools : MonoBehaviour
{
    public event Action OnPopTools;
    public event Action OnHideTools;

    GameObject _childToolsPanel;
    GameObject _loadToolsPanel;

    void Start()
    {
        // The start offset of -200 matches the x that hideTools tweens to, so a panel placed at x
        // 0 starts in its hidden spot.
        this.transform.localPosition += new Vector3(-200, 0, 0);
        if (_loadToolsPanel == null)
        {
            Transform loadTool = this.transform.Find("Load");
            if (loadTool != null)
            {
                _loadToolsPanel = loadTool.gameObject;
            }
        }
    }

    public void popTools()
    {
        // Waits one second, slides to x 0 over one second with an overshoot ease, then raises
        // OnPopTools.
        this.transform.DOLocalMoveX(0, 1)
            .SetEase(Ease.OutBack)
            .SetDelay(1)
            .OnComplete(()=> {             
                if (OnPopTools!=null)
                {
                    OnPopTools();
                }
            });
    }
    
    public void hideTools(float delay = 0)
    { 
      
        this.transform.DOLocalMoveX(-200, 1.0f)
          .SetDelay(delay)
          .OnComplete(()=> {
              if (this.transform.childCount > 0)
              {
                  if (_childToolsPanel!=null)
                  {
                      // Only the most recently loaded secondary panel is tracked, so an earlier
                      // one replaced in _childToolsPanel is not destroyed here.
                      DestroyImmediate(_childToolsPanel);
                      _childToolsPanel = null;
                  }
                  if (_loadToolsPanel!=null&& _loadToolsPanel.active)
                  {
                      _loadToolsPanel.SetActive(false);
                  }
              }
              if (OnHideTools!=null)
              {
                OnHideTools();
              }
          });
    }

    /// <summary>
    /// 在工具layer上加载二级组件
    /// </summary>
    /// <param name="url">资源地址</param>
    /// <returns></returns>
    public Transform loadSecondTools(string url)
    {
        Transform secondToolPrefab = Resources.Load<Transform>(url);
        Transform iconTool = GameObject.Instantiate<Transform>(secondToolPrefab);
        _childToolsPanel = iconTool.gameObject;
        // Passing false keeps the prefab's local layout under this panel instead of its world
        // position.
        iconTool.SetParent(this.transform, false);
        return iconTool;
    }
}
