/*
 * Fills a grid of item images from Resources and shows a "done" button on request. Clicking that
 * button raises OnSelectItem. Start wires the button and loads the images. showSelectBtn later
 * grows the button from zero scale.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;


public class ToolsImageLoader : MonoBehaviour
{

    public string imagePrefix = string.Empty;

    public Transform content;

    public Action OnSelectItem;

    private Transform doneBtn;

    void Start()
    {
        doneBtn = transform.Find("done");
        if (doneBtn != null)
        {
            // The button starts at zero scale, so it stays invisible until showSelectBtn scales it
            // up.
            doneBtn.localScale = Vector3.zero;
            EventTriggerListener.Get(doneBtn.gameObject).OnDown += (go, eventData) => {
                OnClickDone();
            };
        }

        loadImage();
    }

    private void OnClickDone()
    {
        // With no handler attached, a click plays no sound and does nothing.
        if (OnSelectItem != null)
        {
            AudioManager.Instance.PlaySoundEffect("UI/button_common", 1f, 0f);
            OnSelectItem();
        }
    }

    void loadImage()
    {
        if (!imagePrefix.Equals(string.Empty))
        {
            int childCount = content.childCount;
            for (int i = 0; i < childCount; i++)
            {
                // Each child of content must have its own child carrying an Image. Names are
                // numbered from 1, so with prefix "tool_" the third item loads "tool_3".
                Transform item = content.GetChild(i).GetChild(0);
                item.GetComponent<Image>().sprite = Resources.Load<Sprite>(imagePrefix + (i + 1));
            }
        }
    }
    /// <summary>
    /// 显示选择按钮
    /// </summary>
    public void showSelectBtn()
    {
        if (doneBtn != null)
        {
            doneBtn.DOScale(Vector3.one, 0.5f);
        }
    }
}
