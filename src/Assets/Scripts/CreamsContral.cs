/*
 * Tracks how much cream has been wiped off this object's child sprites, using their alpha to drive
 * a progress bar and fade a sibling "wrinkles" sprite. Start caches the bar and the sprites,
 * showProgress resets the bar to zero, and addToProgress updates it. Each perfinish call counts
 * one finished piece and spawns a star effect; once the count reaches the sprite count, it hides
 * the bar and invokes _finishAction.
 */
using DG.Tweening;
using UnityEngine;

public class CreamsContral : MonoBehaviour
{
    private ProgressBar _proBar;
    private SpriteRenderer[] _creamsprite;
    public System.Action _finishAction;
    private UnityEngine.SpriteRenderer _wrinkles;
    /// <summary>
    /// Never reset, so every call after the count is reached hides the bar and invokes
    /// _finishAction again.
    /// </summary>
    private int finishnum = 0;

    private void Start()
    {
        _proBar = ProgressBar.AddBarToScene();
        _creamsprite = GetComponentsInChildren<SpriteRenderer>();
        Transform wrinkles = transform.parent.Find("wrinkles");
        if (wrinkles != null)
        {
            _wrinkles = wrinkles.GetComponentInChildren<SpriteRenderer>();
        }
    }

    public void showProgress()
    {
        if (_proBar != null)
        {
            _proBar.showProgress();
            _proBar.SetPersent(0);
        }
    }

    public void perfinish()
    {
        finishnum++;
        if (finishnum >= _creamsprite.Length)
        {
            _proBar.hideProgress();
            if (_finishAction != null)
            {
                _finishAction();
            }
        }
        showToolParticles(transform.position);
    }

    public void addToProgress()
    {
        float clearedAmount = 0;
        float creamLeft = 0;
        foreach (SpriteRenderer spr in _creamsprite)
        {
            clearedAmount += 1 - spr.color.a;
            creamLeft+= spr.color.a;
        }
        // Sums cleared alpha, treating three sprites as full; alphas 0.5, 0 and 1 give 1.5
        // cleared, so 50%.
        _proBar.SetPersent(clearedAmount * 100 / 3f);
        _wrinkles.DOFade(creamLeft / 3f, 0.01f);
    }

    protected void showToolParticles(Vector3 pos)
    {
        GameObject toolStars = GameObject.Instantiate(Resources.Load<GameObject>("1toolstar"));
        // Parented without keeping world position, then placed at the world position passed in.
        toolStars.transform.SetParent(GameObject.Find("/Canvas").transform, false);
        toolStars.transform.position = pos;
        AudioManager.Instance.PlaySoundEffect("UI/shiny");
    }
}
