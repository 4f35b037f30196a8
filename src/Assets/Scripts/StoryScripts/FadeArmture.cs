/*
 * Fades a Bones2D Armature's alpha in or out by a fixed step each frame in Update. doFadeHide and
 * doFadeShow set the direction and the step size. Start must have found the Armature before a fade
 * runs.
 */
using UnityEngine;

public class FadeArmture : MonoBehaviour {

     Bones2D.Armature _Armtrue;

    bool _beganFade = false;
    float _deltafade = 0f;
    bool _isfadeHide = true;
    // Use this for initialization
    void Start () {
        _Armtrue = transform.GetComponent<Bones2D.Armature>();
        _beganFade = false;
    }

    public void doFadeHide(float time)
    {
        _beganFade = true;
        _isfadeHide = true;
        // The step assumes 60 frames per second. A time of 0.5 gives 1/30, about 0.033 per frame,
        // so a full fade takes about 30 frames whatever the real frame rate is.
        _deltafade = 1f/(time*60f);
    }
    public void doFadeShow(float time)
    {
        _beganFade = true;
        _isfadeHide = false;
        _deltafade = 1f/(time*60f);
    }
    void Update () {
	    if (_beganFade)
        {
            if (_isfadeHide)
            {
                // The fade stops once less than one step remains, so alpha ends between 0 and one
                // step instead of going below 0.
                if (_Armtrue.color.a >= _deltafade)
                {
                    _Armtrue.color.a -= _deltafade;
                }else
                {
                    _deltafade = 0f;
                    _beganFade = false;
                }
            }else
            {
                // The fade continues until alpha has passed 1 and ends on the next frame.
                if (_Armtrue.color.a <= 1f)
                {
                    _Armtrue.color.a += _deltafade;
                }
                else
                {
                    _deltafade = 0f;
                    _beganFade = false;
                }
            }
        }
	}
}
