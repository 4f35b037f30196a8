/*
 * A base class for UI panels. It caches its GameObject and Transform in Awake, then calls
 * addListener on enable and removeListener on disable, so subclasses register handlers in those
 * hooks. The button helpers attach handlers through a UIButtonDown component, added when missing,
 * and can add or re-enable UITouchScale. The transform helpers add EventTrigger entries or clear
 * them all. CheckPlaySound plays a random common sound on every third call.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using System.Collections.Generic;
using DG.Tweening;
using System.Text;

public class UIManager : MonoBehaviour 
{
	protected GameObject _gameObject;
	protected Transform _transform;
	protected const int SOUND_INTERVAL = 3;
	protected const int SOUND_COUNT = 10;
	protected int _clickTimes;

	protected void onButtonClick(Button button, Action e, string soundPath="")
	{
		if (button == null) return;

		onButtonClick(button.transform, e, soundPath);
	}

	/// <summary>
	/// Existing UIButtonDown and UITouchScale components are reused, so later calls add listeners
	/// to the same component.
	/// </summary>
	protected void onButtonClick(Transform trans, Action e, string soundPath="", bool needUITouchScale=true)
	{
		if (trans == null) return;

		UIButtonDown buttonDown = trans.GetComponent<UIButtonDown>();
		if (buttonDown == null)
		{
			buttonDown = trans.gameObject.AddComponent<UIButtonDown>();
		}

		if (needUITouchScale && trans.GetComponent<UITouchScale>() == null)
		{
			trans.gameObject.AddComponent<UITouchScale>();
		}

		// This re-enables touch scaling that removeButtonClick may have turned off.
		if (needUITouchScale && trans.GetComponent<UITouchScale>() != null)
		{
			trans.GetComponent<UITouchScale>().enabled = true;
		}
		buttonDown.AddListener(e, soundPath);
	}

	protected void removeButtonClick(Button button, Action e)
	{
		if (button == null) return;

		removeButtonClick(button.transform, e);
	}

	protected void removeButtonClick(Transform trans, Action e)
	{
		if (trans == null) return;

		UIButtonDown buttonDown = trans.GetComponent<UIButtonDown>();
		if (buttonDown == null)
		{
			return;
		}

		// Touch scaling is turned off whenever any one listener is removed, whatever other
		// listeners remain.
		if (trans.GetComponent<UITouchScale>() != null)
		{
			trans.gameObject.GetComponent<UITouchScale>().enabled = false;
		}

		buttonDown.RemoveListener(e);
	}

	protected void removeButtonAllClick(Button button)
	{
		if (button == null) return;

		removeButtonAllClick(button.transform);
	}

	protected void removeButtonAllClick(Transform trans)
	{
		if (trans == null) return;

		UIButtonDown buttonDown = trans.GetComponent<UIButtonDown>();
		if (buttonDown == null)
		{
			return;
		}

		// Unlike removeButtonClick, this leaves UITouchScale as it is.
		buttonDown.RemoveAllListener();
	}

	protected void onTransAction(Transform btn, UnityEngine.Events.UnityAction<BaseEventData> action,EventTriggerType type)
	{
		if (btn == null)return;
		EventTrigger et = btn.GetComponent<EventTrigger>();
		if(et == null)
		{
			et = btn.gameObject.AddComponent<EventTrigger>();
		}
		if(et.triggers == null)
			et.triggers = new List<EventTrigger.Entry> (); 

		EventTrigger.Entry entry = new EventTrigger.Entry();
		entry.eventID = type;
		entry.callback = new EventTrigger.TriggerEvent();
		entry.callback.AddListener(action);
		// Each call adds a new entry, so registering the same action twice makes it fire twice.
		et.triggers.Add(entry);
	}

	protected void removeTransAction(Transform btn)
	{
		if (btn == null) return;
		EventTrigger et = btn.GetComponent<EventTrigger>();
		if (et != null) 
		{
			// This removes entries of every event type, including entries not added through
			// onTransAction.
			et.triggers.Clear ();
		}
	}

	protected virtual void Awake()
	{
		_gameObject = gameObject;
		_transform = transform;
	}

	protected virtual void OnEnable()
	{
		addListener();
	}

	protected virtual void Start(){}

	protected virtual void OnDisable()
	{
		removeListener();
	}

	protected virtual void addListener(){}

	protected virtual void removeListener(){}

	protected virtual void CheckPlaySound()
	{
		// _clickTimes cycles 0, 1, 2 because it wraps at SOUND_INTERVAL, so calls 1, 4, 7 and so
		// on play a sound.
		if(_clickTimes == 0)
		{
			StringBuilder path = new StringBuilder();
			path.Append("common/");
			// The integer Random.Range excludes its upper bound, so this picks 1 to 10 and builds
			// a path such as "common/7".
			int sound = UnityEngine.Random.Range(1, SOUND_COUNT+1);
			path.Append(sound);
			AudioManager.Instance.PlaySoundEffect(path.ToString());
		}

		_clickTimes++;
		_clickTimes = _clickTimes == SOUND_INTERVAL ? 0 : _clickTimes;
	}
}
