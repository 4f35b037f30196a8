/*
 * Controls a seaweed piece that fades in, waits, then becomes draggable and pulses a child "shine"
 * sprite. Start turns off both drag components. delayShineSlef fades the sprite in, and 2.2
 * seconds later nowShineSelf enables the collider and the drag components and starts shining.
 * Update runs one 0.8-second fade-in/fade-out pulse at a time while shining is on.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SeaWeed : MonoBehaviour
{
    private bool _shineSelf = false;
    private bool _shinePer = false;
    private SpriteRenderer _shineSprite;

    private void Start()
    {
        // Dragging stays off until nowShineSelf turns it back on.
        transform.GetComponent<SpriteDrag>().enabled = false;
        _shineSprite = transform.Find("shine").GetComponent<SpriteRenderer>();
        transform.GetComponent<SeaWeedDragT>().enabled = false;
    }

    public void delayShineSlef()
    {
        transform.GetComponent<SpriteRenderer>().DOFade(1, 0.3f);
        StartCoroutine(delayshine());
    }

    IEnumerator delayshine()
    {
        yield return new WaitForSeconds(2.2f);
        nowShineSelf();
    }

    public void nowShineSelf()
    {
        _shineSelf = true;
        transform.GetComponent<BoxCollider2D>().enabled = true;
        transform.GetComponent<SpriteDrag>().enabled = true;
        transform.GetComponent<SeaWeedDragT>().enabled = true;
    }
    public void noShine()
    {
        _shineSelf = false;
    }

    private void Update()
    {
        // _shinePer blocks a new sequence until the current one completes; noShine stops further
        // pulses but lets the running one finish.
        if (_shineSelf&&!_shinePer)
        {
            _shinePer = true;
            Sequence tween;
            tween = DOTween.Sequence();
            tween.Append(_shineSprite.DOFade(1, 0.4f));
            tween.Append(_shineSprite.DOFade(0, 0.4f));
            tween.OnComplete(() =>
            {
                _shinePer = false;
            });
        }
    }
}
