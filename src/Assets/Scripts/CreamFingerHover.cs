/*
 * Lets the player wipe away a cream sprite by holding the primary mouse button (or one touch) and
 * moving over this object. After setFingerTouchEnable(true), Update reacts only when the pointer
 * has moved, finds the colliders under it, and counts hits on this object. Every fourth hit fades
 * the cream by 0.1 alpha and reports progress, and once it is nearly gone the object finishes and
 * turns itself off. A looping rub sound is shared by all instances through static fields and a
 * reference count, so one sound plays while any instance is being rubbed.
 */
using Spine.Unity;
using UnityEngine;
using UnityEngine.Events;

public class CreamFingerHover : MonoBehaviour
{
    /// <summary>
    /// Defaults to every layer (~0), so the overlap test sees colliders on all layers unless
    /// narrowed.
    /// </summary>
    public LayerMask dropRayCastMask = ~0;
    public CreamsContral _creamcontral;
    private SpriteRenderer _creamSprite;


    /// <summary>
    /// Gates all of Update; stays off until setFingerTouchEnable(true) is called.
    /// </summary>
    private bool _fingerTouchable = false;

    /// <summary>
    /// Shared by every instance: whether the rub sound is playing, how many instances hold it, and
    /// its GUID for stopping it.
    /// </summary>
    private static bool s_isPlaying = false;
    private static int ref_Playing;
    /// <summary>
    /// Per-instance flag so this object adds to ref_Playing at most once per press.
    /// </summary>
    private bool _localplaycontral;
    private static string _moveSoundId = string.Empty;

    [SerializeField]
    private UnityEvent _onTouchBeganEvent = new UnityEvent();
    public ToolTips toolTipsPrefab;
    /// <summary>
    /// Hits on this object since the last fade; reset to 0 at 4.
    /// </summary>
    private int _numhover = 0;

    public UnityEngine.Events.UnityEvent onTouchBeganEvent
    {
        get { return _onTouchBeganEvent; }
    }

    private Vector3 _lastPos = Vector3.zero;

    private void Start()
    {
        _creamSprite = transform.Find("cream").GetComponent<SpriteRenderer>();
    }

    public void setFingerTouchEnable(bool _able = false)
    {
        _fingerTouchable = _able;
        if (_able)
        {
            // The indicator is named after this game object, so removeIndicator(gameObject.name)
            // can remove it when the cream is finished.
            showIndicator(transform.GetComponent<Collider2D>());
        }
    }

    public void showIndicator(Collider2D col)
    {
        Indicators.Instance.showIndicator(col.bounds.center, col.gameObject.name, ToolTips.Direction.FACE_DEFAULT, toolTipsPrefab);
    }
    public void removeIndicator(string indicatorName)
    {
        Indicators.Instance.removeIndicator(indicatorName);
    }

    private void playEffect()
    {
        if (!_localplaycontral)
        {
            _localplaycontral = true;
            if (!s_isPlaying)
            {
                s_isPlaying = true;
                _moveSoundId = AudioManager.Instance.PlayMusic("Tools/bathflower_use", 1f, true, false);
            }
            ref_Playing++;
        }
    }
    /// <summary>
    /// forceShut stops the sound for every instance and zeroes the count; otherwise this instance
    /// drops its share, and the sound stops only when no shares remain.
    /// </summary>
    private void shutEffect(bool forceShut)
    {
        if (s_isPlaying)
        {
            if (forceShut)
            {
                AudioManager.Instance.StopMusicByGUID(_moveSoundId);
                ref_Playing = 0;
                s_isPlaying = false;
            }
            else
            {
                ref_Playing--;
                if (ref_Playing <= 0)
                {
                    AudioManager.Instance.StopMusicByGUID(_moveSoundId);
                    ref_Playing = 0;
                    s_isPlaying = false;
                }
            }
        }
        // Cleared in both cases so the next press can count this instance again.
        _localplaycontral = false;
    }
    private void Update()
    {
        if (_fingerTouchable)
        {
            // Releasing the button or using two or more touches ends the rub and force-stops the
            // shared sound.
            if (Input.touchCount >= 2 || !Input.GetMouseButton(0))
            {
                shutEffect(true);
            }
            else
            {
                playEffect();
                // Hits are counted only when the pointer has moved, so holding still wipes
                // nothing.
                if (!(_lastPos.x == Input.mousePosition.x && _lastPos.y == Input.mousePosition.y))
                {
                    _lastPos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, transform.position.z);

                    var worldPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                    Collider2D[] results =
                    Physics2D.OverlapPointAll(worldPos, dropRayCastMask, -100, 100);

                    foreach (Collider2D col in results)
                    {
                        if (col.gameObject == this.gameObject)
                        {
                            _numhover++;
                            _onTouchBeganEvent.Invoke();
                            // Example: at alpha 1, each fourth hit lowers alpha by 0.1 and adds
                            // progress; once alpha is no longer above 0.1, the next fourth hit
                            // takes the finishing branch.
                            if (_numhover==4)
                            {
                                _numhover = 0;
                                if (_creamSprite.color.a > 0.1f)
                                {
                                    _creamSprite.color -= new Color(0, 0, 0, 0.1f);
                                    _creamcontral.addToProgress();
                                }
                                else
                                {
                                    _creamSprite.color = new Color(0, 0, 0, 0);
                                    // Disabling the collider keeps later overlaps from hitting it,
                                    // and shutEffect(false) leaves the sound playing if other
                                    // instances are still rubbing.
                                    col.enabled = false;
                                    removeIndicator(this.gameObject.name);
                                    _creamcontral.perfinish();
                                    setFingerTouchEnable(false);
                                    shutEffect(false);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
