/*
 * Slides a tool bar in and out horizontally with DOTween. A touch-blocking layer stays active
 * during each slide, and an event fires once the slide completes.
 */
using UnityEngine;
using DG.Tweening;
using System;

/// <summary>
/// 道具栏
/// </summary>
public class ToolsPlate : MonoBehaviour
{
    /// <summary>
    /// 道具显示将开始执行
    /// </summary>
	public event Action OnPopTools;
    /// <summary>
    /// 道具隐藏将开始执行
    /// </summary>
    public event Action OnHideTools;

    public Transform touchBlockLayer;

    void Start()
    {
        // The bar starts 200 units left of its placed position. popTools moves it to absolute X 0,
        // and the hide methods move it to X -200.
        transform.localPosition += new Vector3(-200, 0);
    }

    /// <summary>
    /// 弹出道具
    /// </summary>
    public void popTools()
    {
        // Input is blocked until the tween finishes, after a 0.5 s delay and a 1 s slide.
        touchBlockLayer.gameObject.SetActive(true);

        transform.DOLocalMoveX(0f, 1f).SetEase(Ease.OutBack).SetDelay(0.5f).OnComplete(() => {
            touchBlockLayer.gameObject.SetActive(false);
            if (OnPopTools != null)
            {
                OnPopTools();
            }
        });
    }

    /// <summary>
    /// 隐藏道具
    /// </summary>
    public void hideTools(float delay = 0)
    {
        touchBlockLayer.gameObject.SetActive(true);

        transform.DOLocalMoveX(-200, 1f).SetDelay(delay).OnComplete(() => {
            touchBlockLayer.gameObject.SetActive(false);
            if (OnHideTools != null)
            {
                OnHideTools();
            }
        });
    }

    /// <summary>
    /// Jumps to the hidden X at once, with no tween, no touch blocking and no OnHideTools.
    /// </summary>
    public void hideImediately(){
        transform.localPosition = new Vector3(-200, transform.localPosition.y, transform.localPosition.z);
    }
}
