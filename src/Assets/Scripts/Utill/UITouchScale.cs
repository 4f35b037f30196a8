/*
 * Press feedback: pointer down tweens the scale to baseScale*(1+scale), 1.1 with the defaults,
 * over during seconds; pointer up or disabling tweens it back to baseScale.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

[DisallowMultipleComponent]
public class UITouchScale : MonoBehaviour, IPointerDownHandler,IPointerUpHandler {

    public Vector3 baseScale = Vector3.one;

    public float scale = 0.1f;
    
    public float during =0.15f;

    public void OnPointerDown(PointerEventData eventData)
    {
        if (this.enabled)
            transform.DOScale(baseScale * (1 + scale), during);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (this.enabled)
            transform.DOScale(baseScale, during);
    }
    
    /// <summary>
    /// Restores baseScale so a press cut short by disabling does not leave the object enlarged.
    /// </summary>
    void OnDisable()
    {
        transform.DOScale(baseScale, during);
    }
}
