/*
 * Plays a story book: a Spine page-turn animation whose page slots are re-skinned with textures
 * from streaming assets, with a voice clip narrating each page. ShowNote applies the first page
 * textures and starts beganNote, which slides the notebook in, shows page 1 and enables the next
 * button. Each completed animation cycle pauses the skeleton and calls showStory for the next
 * index, which swaps textures, plays that page's clip and schedules a turn for the clip's length
 * plus 0.5 s. The next button skips ahead by stopping the clip and the timer. After page
 * storyCount, OnPlayEnd is raised and then cleared.
 */
using DG.Tweening;
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StoryNoteContral : MonoBehaviour
{
    /// <summary>
    /// One entry per page: each names both the texture StoryNote/&lt;name&gt;.png and the clip
    /// StoryNoteVO/&lt;name&gt;, and page n uses entry n-1.
    /// </summary>
    public string[] StorySoundPaths;
    private SkeletonAnimation m_skeletonAnimation;
    private int m_loadedTextureCount;
    private int m_toloadCount;
    public DressChangeSlotTexContral _noteSkeChange;
    private int m_storyIndex;
    /// <summary>
    /// Gates the next button: each accepted click clears it, and it is set again when a page's
    /// second texture loads or the last page is shown.
    /// </summary>
    private bool m_playEnbale;
    private Coroutine m_storyCoroutine;
    private Transform _SkipBtn;
    private bool _isPlayClick;
    private bool _isShowStory_1;
    public int storyCount = 1;
    private string m_storySoundId = string.Empty;

    public event System.Action OnPlayEnd;

    public void ShowNote()
    {
        transform.Find("story_bg").DOScale(Vector3.one, 0.4f).SetDelay(0.5f);
        ResourcesLoader.Instance.loadStreamingAssets<Texture2D>("StoryNote/albumstory_1.png", (obj) =>
        {
            _noteSkeChange.changeSlotSkin("albumstory_1", obj as Texture2D);
        });
        string secondPage;
        // With a single entry, the second slot reuses the first page's texture.
        if (StorySoundPaths.Length > 1)
        {
            secondPage = StorySoundPaths[1];
        }
        else
        {
            secondPage = StorySoundPaths[0];
        }
        ResourcesLoader.Instance.loadStreamingAssets<Texture2D>("StoryNote/" + secondPage + ".png", (obj) =>
        {
            _noteSkeChange.changeSlotSkin("story_2", obj as Texture2D);
        });
        ResourcesLoader.Instance.loadStreamingAssets<Texture2D>("StoryNote/" + StorySoundPaths[0] + ".png", (obj) =>
        {
            _noteSkeChange.changeSlotSkin("story_1", obj as Texture2D);
        });
        StartCoroutine(beganNote());
    }

    private void showNotebook()
    {
        transform.Find("Note").DOLocalMoveY(0, 0.4f).SetEase(Ease.OutBack);
    }

    /// <summary>
    /// Timeline: the notebook slides in at 1.2 s, page 1 narrates from 2.4 s, and the button is
    /// enabled at 3.4 s through onTextureLoad.
    /// </summary>
    IEnumerator beganNote()
    {
        yield return new WaitForSeconds(1.2f);
        showNotebook();
        yield return new WaitForSeconds(1.2f);
        showStory(1);
        AudioManager.Instance.PlayBgMusic("BGM/story", true);
        yield return new WaitForSeconds(1f);
        onTextureLoad();
    }

    private void Start()
    {
        m_skeletonAnimation = transform.Find("Note/storyNote").GetComponent<SkeletonAnimation>();
        _noteSkeChange = m_skeletonAnimation.GetComponent<DressChangeSlotTexContral>();
        _SkipBtn = transform.Find("Note/skip");
        _SkipBtn.GetComponent<SpriteTouch>().onClick.AddListener(onNextBtnClick);
        // The animation loops, but each completed cycle pauses it and advances the page, so each
        // resume by playStroy plays one turn.
        m_skeletonAnimation.state.Complete += (trackEntry) =>
        {
            m_skeletonAnimation.state.TimeScale = 0;
            showStory(m_storyIndex + 1);
        };
        // Starts paused; pages turn only when playStroy sets TimeScale back to 1.
        m_skeletonAnimation.state.SetAnimation(0, "animation", true);
        m_skeletonAnimation.state.TimeScale = 0;
    }

    private void onNextBtnClick()
    {
        // _isPlayClick ignores clicks during the 0.4 s press animation.
        if (!_isPlayClick)
        {
            _isPlayClick = true;
            clickNextStory();
            Sequence tween = DOTween.Sequence();
            tween.Append(_SkipBtn.DOScale(new Vector3(0.8f, 0.8f, 1), 0.2f));
            tween.Append(_SkipBtn.DOScale(Vector3.one, 0.2f));
            tween.OnComplete(() =>
            {
                _isPlayClick = false;
            });
        }
    }

    private void clickNextStory()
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
        // On the last page, a click ends the story instead of turning; the handler is cleared so
        // it runs once.
        if (m_storyIndex == storyCount)
        {
            if (OnPlayEnd != null)
            {
                OnPlayEnd();
                OnPlayEnd = null;
            }
            return;
        }
        // Stopping the pending OnStoryEnd keeps it from firing a second turn after this manual
        // one.
        if (m_storyCoroutine != null)
        {
            StopCoroutine(m_storyCoroutine);
            m_storyCoroutine = null;
        }
        playStroy();
    }

    private void playStroy()
    {
        AudioManager.Instance.PlaySoundEffect("Story/book");
        m_skeletonAnimation.state.TimeScale = 1;
    }

    private void showStory(int index)
    {
        // Ignores repeats of the current page and indices past storyCount, so the Complete
        // callback after the last page does nothing.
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
        // Example: with storyCount 3, showStory(2) loads the textures for entries 1 and 2, plays
        // clip StorySoundPaths[1] and schedules the turn for clip length + 0.5 s.
        AudioClip clip = Resources.Load<AudioClip>("StoryNoteVO/" + StorySoundPaths[index - 1]);
        m_storySoundId = AudioManager.Instance.PlayMusic(clip, 1f, false, false);
        m_storyCoroutine = StartCoroutine(OnStoryEnd(clip.length, index));
    }

    IEnumerator OnStoryEnd(float delayTimes, int index)
    {
        // The extra 0.5 s leaves a pause after narration before turning or finishing.
        yield return new WaitForSeconds(delayTimes + 0.5f);
        if (index == storyCount)
        {
            if (OnPlayEnd != null)
            {
                OnPlayEnd();
                OnPlayEnd = null;
            }
        }
        else
        {
            playStroy();
        }
    }

    private void setAnimation(int index)
    {
        string firstPath = "StoryNote/" + StorySoundPaths[index - 1] + ".png";
        string secondPath = "StoryNote/" + StorySoundPaths[index] + ".png";
        m_loadedTextureCount = 0;
        m_toloadCount = 0;
        // ShowNote already applied page 1's textures, so only later pages load here; story_1 is
        // hidden first and faded in by Update once its texture arrives.
        if (index != 1)
        {
            showStory_1();
            ResourcesLoader.Instance.loadStreamingAssets<Texture2D>(firstPath, (obj) =>
            {
                _noteSkeChange.changeSlotSkin("story_1", obj as Texture2D);
                _isShowStory_1 = true;
            });
            ResourcesLoader.Instance.loadStreamingAssets<Texture2D>(secondPath, (obj) =>
            {
                _noteSkeChange.changeSlotSkin("story_2", obj as Texture2D);
                // Only the arrival of the second texture re-enables the button.
                onTextureLoad();
            });
        }
        m_toloadCount++;
    }

    private void showStory_1()
    {
        m_skeletonAnimation.skeleton.FindSlot("story_1").a = 0;
    }

    private void Update()
    {
        if (_isShowStory_1)
        {
            Spine.Slot slot = m_skeletonAnimation.skeleton.FindSlot("story_1");
            // Adds 0.2 alpha per frame, so the fade takes about five frames whatever the frame
            // rate.
            slot.a += 0.2f;
            if (slot.a >= 0.99f)
            {
                _isShowStory_1 = false;
                slot.a = 1;
            }
        }
    }

    /// <summary>
    /// No texture is loaded for the last page: the texture already in story_2 is moved onto
    /// story_1, and the button is enabled at once.
    /// </summary>
    private void setLastAnimation()
    {
        Material material = _noteSkeChange.getMaterial("story_2");
        if (material != null)
        {
            Texture texture = material.mainTexture;
            texture.name = "story_1";
            _noteSkeChange.changeSlotSkin("story_1", texture as Texture2D);
        }
        m_playEnbale = true;
    }

    private void onTextureLoad()
    {
        m_loadedTextureCount++;
        m_playEnbale = true;
    }
}
