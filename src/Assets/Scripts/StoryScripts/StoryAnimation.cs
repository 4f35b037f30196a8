/*
 * Plays a paged story on a Spine skeleton. Each page's textures are streamed from StreamingAssets
 * into two atlas materials, the attachments are swapped, and a narration clip plays. The looping
 * "animation" is held at TimeScale 0. Advancing sets it to 1, and its Complete event freezes it
 * again and calls showStory for the next index. A page advances either from a button press, once
 * loading has set m_playEnbale, or from the OnStoryEnd timer after the narration length. The final
 * page raises OnPlayEnd.
 */
using System;
using System.Collections;
using DG.Tweening;
using Spine;
using Spine.Unity;
using UnityEngine;

public class StoryAnimation : MonoBehaviour
{

    public AtlasAsset story1AtlasAsset;
    public AtlasAsset story2AtlasAsset;
    public AtlasAsset storyBAtlasAsset;

    public GameObject nextStoryBtn;

    private SkeletonAnimation m_skeletonAnimation;

    /// <summary>
    /// Indexed by page number minus one in showStory.
    /// </summary>
    private string[] StorySoundPaths = new[] { "Story/1_1", "Story/1_2", "Story/1_3", "Story/1_4", "Story/5_1", "Story/5_2", "story/5_3" };

    /// <summary>
    /// Wait in seconds for each page, indexed by page minus one. OnStoryEnd adds half a second.
    /// </summary>
    private float[] StorySoundTimes = new[] {10f, 8f, 10f, 11f, 5f};

    public int storyCount = 4;

    private int m_loadedTextureCount;
    private int m_toloadCount;

    private int m_storyIndex = 0;

    private string m_storySoundId = string.Empty;

    /// <summary>
    /// Set only once the current page's textures are applied, so clickNextStory cannot advance
    /// mid-load.
    /// </summary>
    private bool m_playEnbale = false;

    private Coroutine m_storyCoroutine;

    public event Action OnPlayEnd;

    void Start()
    {

        var eventTriggerListener = EventTriggerListener.Get(nextStoryBtn);
        eventTriggerListener.OnDown += (go, eventData) => { clickNextStory(); };
        m_skeletonAnimation = GetComponent<SkeletonAnimation>();
        // Each finished loop freezes playback and moves to the next page, so one playStroy call
        // advances exactly one page.
        m_skeletonAnimation.state.Complete += (trackEntry) =>
        {
            m_skeletonAnimation.state.TimeScale = 0;
            showStory(m_storyIndex+1);
            
        };

        m_skeletonAnimation.state.SetAnimation(0, "animation", true);
        m_skeletonAnimation.state.TimeScale = 0;

        // The cover texture loads first. Its callback applies it and shows page 1.
        StartCoroutine( loadTexture(storyBAtlasAsset.materials[0], "Story/albumstory_1.png", "albumstory_1", onStoryBLoad));
    }

    private void onStoryBLoad()
    {
        SpineUtil.changeAttachment(m_skeletonAnimation.skeleton, "albumstory_1", "albumstory_1", storyBAtlasAsset, "albumstory_1");
        
        showStory(1);

        m_skeletonAnimation.transform.DOLocalMoveY(0f , 0.5f);

        UIButtonShow.ShowUIButton();
    }

    /// <summary>
    /// Stops the current narration and cancels the pending timer so OnStoryEnd does not also
    /// advance. On the last page it raises OnPlayEnd instead of playing on.
    /// </summary>
    void clickNextStory()
    {
        if (!m_playEnbale)
        {
            return;
        }
        AudioManager.Instance.PlaySoundEffect("UI/button_common");

        m_playEnbale = false;
        if (!m_storySoundId.Equals(string.Empty))
        {
            AudioManager.Instance.StopMusicByGUID(m_storySoundId);
            m_storySoundId = string.Empty;
        }

        if (m_storyCoroutine != null)
        {
            StopCoroutine(m_storyCoroutine);
            m_storyCoroutine = null;
        }

        if (m_storyIndex == storyCount)
        {
            if (OnPlayEnd != null)
            {
                OnPlayEnd();
            }
            return;
        }

        playStroy();
        

    }

    private void playStroy()
    {
        AudioManager.Instance.PlaySoundEffect("Story/book");
        m_skeletonAnimation.state.TimeScale = 1;
    }

    /// <summary>
    /// Ignores a repeat of the current page and any index past storyCount. With storyCount 4, pages
    /// 1 to 3 go through setAnimation and page 4 through setLastAnimation.
    /// </summary>
    void showStory( int index)
    {
        if (m_storyIndex == index || index > storyCount)
        {
            return;
        }

        m_storyIndex = index;
        if (index < storyCount)
        {
            setAnimation(index);
        }
        else
        {
            setLastAnimation();
        }

        m_storySoundId = AudioManager.Instance.PlayMusic(StorySoundPaths[index - 1]);

        // The handle is kept so a click can cancel this timer.
        m_storyCoroutine = StartCoroutine(OnStoryEnd(index));

    }


    IEnumerator OnStoryEnd(int index)
    {
        yield return new WaitForSeconds(StorySoundTimes[index - 1] + 0.5f);

        if (index == storyCount)
        {
            if (OnPlayEnd != null)
            {
                OnPlayEnd();
            }
        }
        else
        {
            playStroy();
        }
    }

    /// <summary>
    /// Page n puts story n in the first slot and story n+1 in the second. If the second material
    /// still holds the previous page's texture, it moves to slot one after the old slot-one texture
    /// is destroyed, leaving only story n+1 to load. m_toloadCount records how many loads are
    /// pending.
    /// </summary>
    private void setAnimation(int index)
    {
        string story1 = "Story/story" + (index) + ".png";
        string story2 = "Story/story" + (index + 1) + ".png";
        m_loadedTextureCount = 0;
        m_toloadCount = 0;
        if (story1AtlasAsset.materials[0].mainTexture!=null)
        {
            DestroyImmediate(story1AtlasAsset.materials[0].mainTexture, false);
        }

        Texture nextStory = story2AtlasAsset.materials[0].mainTexture;
        if (nextStory!=null)
        {
            nextStory.name = "story_1";
            story1AtlasAsset.materials[0].SetTexture("_MainTex", nextStory);
        }
        else
        {
            StartCoroutine(loadTexture(story1AtlasAsset.materials[0], story1, "story_1", onTextureLoad));
            m_toloadCount ++;
        }

        
        StartCoroutine(loadTexture(story2AtlasAsset.materials[0], story2, "story_2", onTextureLoad));
        m_toloadCount++;
    }

    /// <summary>
    /// Moves the texture already in the second material into the first. No loading is needed, so
    /// playback is enabled at once.
    /// </summary>
    private void setLastAnimation()
    {
        if (story1AtlasAsset.materials[0].mainTexture!=null)
        {
            DestroyImmediate(story1AtlasAsset.materials[0].mainTexture, false);
        }

        Texture nextStory = story2AtlasAsset.materials[0].mainTexture;
        nextStory.name = "story_1";
        story1AtlasAsset.materials[0].SetTexture("_MainTex", nextStory);

        SpineUtil.changeAttachment(m_skeletonAnimation.skeleton, "story_1", "story_1", story1AtlasAsset, "story_1");
        m_playEnbale = true;
    }

    /// <summary>
    /// Runs after each load. Attachments swap only when the count reaches m_toloadCount: 1 of 1
    /// after a reuse, or 2 of 2 on a fresh page.
    /// </summary>
    private void onTextureLoad()
    {
        m_loadedTextureCount++;
        if (m_loadedTextureCount == m_toloadCount)
        {
            doSetAnimation();
            m_playEnbale = true;
        }
    }

    private void doSetAnimation()
    {//关键
        SpineUtil.changeAttachment(m_skeletonAnimation.skeleton, "story_1", "story_1", story1AtlasAsset, "story_1");
        SpineUtil.changeAttachment(m_skeletonAnimation.skeleton, "story_2", "story_2", story2AtlasAsset, "story_2");
    }

    /// <summary>
    /// Fetches a file under the streaming path, names it and sets it as the material's main
    /// texture. The callback runs after the request either way, so the load counter still advances.
    /// </summary>
    IEnumerator loadTexture(Material material, string url, string textureName, Action callBack = null)
    {
        WWW www = new WWW(ResourcesLoader.STREAMING_ASSET_PATH + url); //Loading the texture from the StreamingAssets Folder
        yield return www;
        if (www.isDone)
        {
            Texture2D texture = www.textureNonReadable;
            texture.name = textureName;
            material.SetTexture("_MainTex", texture);
        }
        if (callBack != null)
        {
            callBack();
        }
        www.Dispose();
    }

}
