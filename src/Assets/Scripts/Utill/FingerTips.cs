/*
 * Tutorial pointer. Create loads the "fingerTips" prefab from Resources, parents it to the given
 * canvas or to the root object named Canvas, and returns its FingerTips component. showTips slides
 * it between two points and showScale pulses its size; both hide the object when their tween
 * completes.
 */
using UnityEngine;
using DG.Tweening;

using UnityEngine.EventSystems;

/// <summary>
/// 引导指示
/// </summary>
public class FingerTips : MonoBehaviour
{

    public static FingerTips Create(Canvas par = null)
    {

        // The prefab must carry a FingerTips component, or Create returns null.
        GameObject fp = GameObject.Instantiate(Resources.Load<GameObject>("fingerTips"));


        if (par != null)
        {
            // Passing false keeps the prefab's local position, rotation and scale under the new
            // parent.
            fp.transform.SetParent(par.transform, false);

        }
        else
        {
			fp.transform.SetParent(GameObject.Find("/Canvas").transform,false);
        }

        return fp.GetComponent<FingerTips>();
    }

    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// 显示提示
    /// </summary>
    public void showTips(Vector3 startPos, Vector3 toPos, float tweenTime, int loopCount = -1)
    {
        transform.position = startPos;

        // With the default loopCount of -1 DOTween loops forever, so OnComplete never runs and the
        // pointer stays visible.
        transform.DOMove(toPos, tweenTime).SetEase(Ease.OutCubic).SetLoops(loopCount).OnComplete(
            () =>
            {
                gameObject.SetActive(false);
            }
        );
    }

    /// <summary>
    /// 显示缩放
    /// </summary>
    /// <param name="pos">Position.</param>
    /// <param name="startScale">Start scale.</param>
    /// <param name="toScale">To scale.</param>
    /// <param name="tweenTime">Tween time.</param>
    public void showScale(Vector3 pos, Vector3 startScale, Vector3 toScale, float tweenTime, int loopCount)
    {
        // Stops earlier tweens on this transform so they do not fight the new scale tween.
        transform.DOKill();
        transform.position = pos;
        transform.localScale = startScale;

        // Yoyo loops play back and forth; with loopCount 2 the pointer grows to toScale, shrinks
        // back to startScale, then hides.
        transform.DOScale(toScale, tweenTime).SetLoops(loopCount, LoopType.Yoyo).OnComplete(
            () =>
            {
                gameObject.SetActive(false);
            }
        );
    }
}
