/*
 * Plays background music and loads the Map scene when the story animation reports its end.
 */
using UnityEngine;
using DG.Tweening;

public class StoryUIController : MonoBehaviour
{

    public AudioClip bgMusic;


    public StoryAnimation storyAnimation;

    private bool m_changeScene;

    void Start()
    {
        AudioManager.Instance.PlayBgMusic(bgMusic,true);
        storyAnimation.OnPlayEnd += OnPlayEnd;
    }

    
    void OnPlayEnd()
    {
        gotoMap();
    }

    void gotoMap()
    {
        // A second OnPlayEnd returns here, so only one scene change starts.
        if (m_changeScene)
        {
            return;
        }
        m_changeScene = true;
        MySceneManager.Instance.replaceSceneNoAds("Map", true, 1f);
    }
}
