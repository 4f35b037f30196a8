/*
 * Represents one clickable level on a map. A click is forwarded to the owning Map and plays a
 * squash-and-stretch bounce, and a child named "mask" is shown while the level is locked. The
 * _isPlaying flag blocks new clicks until the X-axis bounce finishes.
 */
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;

public class MapLevel : MonoBehaviour
{

    public Map _map;
    public int levelId;
    public bool Locked
    {
        get { return m_locked; }
    }

    /// <summary>
    /// Starts true, so a level counts as locked until showLocked(false) is called.
    /// </summary>
    bool m_locked = true;
    GameObject _mask;
    bool _isPlaying = false;

    void Start()
    {
        gameObject.GetComponent<UIButtonDown>().AddListener(OnSpriteClick);
        _mask = transform.Find("mask").gameObject;
    }

    

    /// <summary>
    /// This can run before Start has cached _mask, so it looks the child up itself while the field
    /// is still null.
    /// </summary>
    public void showLocked(bool islock)
    {
        m_locked = islock;
        if (_mask == null)
        {
            _mask = transform.Find("mask").gameObject;
        }
        if (m_locked) {
    		
    	}
        _mask.SetActive(m_locked);
    }



    public void showPosition()
    {

    }



    void OnSpriteClick(GameObject obj)
    {
        if (!_isPlaying)
        {
            // Set before the click is forwarded so repeated taps during the bounce are ignored.
            // Only the X sequence's OnComplete clears it.
            _isPlaying = true;
            _map.OnClickButton(gameObject);

            //跳动效果

            Sequence mySequence1 = DOTween.Sequence();
            // Each target is taken from the scale at click time. With x = 1 the X scale goes 0.7,
            // 1.25, 0.9 and back to 1 over 0.35 s, while Y runs the opposite pattern alongside.
            mySequence1.Append(transform.DOScaleX(transform.localScale.x * 0.7f, 0.1f));
            mySequence1.Append(transform.DOScaleX(transform.localScale.x * 1.25f, 0.1f));
            mySequence1.Append(transform.DOScaleX(transform.localScale.x * 0.9f, 0.1f));
            mySequence1.Append(transform.DOScaleX(transform.localScale.x * 1f, 0.05f));
            mySequence1.Play().OnComplete(delegate
            {
                _isPlaying = false;
            });

            Sequence mySequence2 = DOTween.Sequence();
            mySequence2.Append(transform.DOScaleY(transform.localScale.y * 1.25f, 0.1f));
            mySequence2.Append(transform.DOScaleY(transform.localScale.y * 0.7f, 0.1f));
            mySequence2.Append(transform.DOScaleY(transform.localScale.y * 1.1f, 0.1f));
            mySequence2.Append(transform.DOScaleY(transform.localScale.y * 1f, 0.05f));
            mySequence2.Play();
        }
    }


}
