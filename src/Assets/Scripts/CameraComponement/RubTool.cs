/*
 * Counts how many times the tool has rubbed each collider, keyed by name, and raises events as it
 * goes. Each hover rubs the first enabled collider. Below rubCount, it increments that collider's
 * count, raises OnRubEvent and plays a short rub sound. After that, it removes the collider's
 * indicator and raises OnRubSuccessEvent on every further hover. Counts are cleared by ResetStatus
 * and, with resetOnStart, at each drag start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class RubTool : CollisionTriggerTool
{
    public bool resetOnStart = false;

    /// <summary>
    /// 搓碎所需擦拭次数
    /// </summary>

    public int rubCount = 100;
    /// <summary>
    /// Keyed by collider name, so colliders that share a name share one count.
    /// </summary>
    private Dictionary<string, int> rubedCountDic;

    #region 音效
    [Header("sound")]
    public string rubSoundpath = string.Empty;
    private string m_rubSoundId = string.Empty;

    public event System.Action<RubTool> OnRubEvent;
    public event System.Action<RubTool> OnRubSuccessEvent;
    #endregion

    protected override void Start()
    {
        base.Start();

        rubedCountDic = new Dictionary<string, int>();
    }

    protected override void OnToolHover(Collider2D[] hoverObjs)
    {
        foreach (var col in hoverObjs)
        {
            if (col.enabled == true)
            {
                rub(col);
                break;
            }
        }
    }

    protected override void OnDragToolBegin(UGUIDrag drag, PointerEventData eventData)
    {
        updateContainer();
        base.OnDragToolBegin(drag, eventData);
        if (this.resetOnStart)
        {
            this.rubedCountDic.Clear();
        }
    }

    protected int getCount(string colName)
    {
        if (!this.rubedCountDic.ContainsKey(colName))
        {
            this.rubedCountDic[colName] = 0;
            return 0;
        }
        return this.rubedCountDic[colName];
    }

    protected void setCount(string colName, int count)
    {
        this.rubedCountDic[colName] = count;
    }

    protected void rub(Collider2D col)
    {
        // Example with rubCount 3: hovers one to three raise the count to 1, 2 and 3, each raising
        // OnRubEvent. The fourth and later hovers take the success branch.
        int rubedCount = this.getCount(col.name);
        if (rubedCount < this.rubCount)
        {
            this.setCount(col.name, rubedCount + 1);

            this.OnRub(col);
            this.playRubSound();
        }
        else
        {
            this.removeIndicator(col.gameObject.name);
            this.OnRubEnd(col);
        }
    }

    protected virtual void OnRub(Collider2D col)
    {
        if (OnRubEvent != null)
        {
            OnRubEvent(this);
        }
    }

    /// <summary>
    /// 使用完成调用
    /// </summary>
    /// <param name="col"></param>
    protected virtual void OnRubEnd(Collider2D col)
    {
        if (OnRubSuccessEvent != null)
        {
            OnRubSuccessEvent(this);
        }
    }

    private void playRubSound()
    {
        // A new sound starts only when no id is held. clearRubSound stops it and clears the id 0.5
        // s later, so steady rubbing restarts the sound about every half second.
        if (string.IsNullOrEmpty(m_rubSoundId) && !string.IsNullOrEmpty(this.rubSoundpath))
        {
            m_rubSoundId = AudioManager.Instance.PlayMusic(this.rubSoundpath);
            StartCoroutine(clearRubSound());
        }
    }

    private IEnumerator clearRubSound()
    {
        yield return new WaitForSeconds(0.5f);
        if (!m_rubSoundId.Equals(string.Empty))
        {
            AudioManager.Instance.StopMusicByGUID(m_rubSoundId);
            m_rubSoundId = string.Empty;
        }
    }
    public override void ResetStatus()
    {
        base.ResetStatus();
        rubedCountDic.Clear();
    }
}
