/*
 * Lets any code announce that a screenshot is about to be taken or has been taken, by sending two
 * events through Messenger. Each instance listens only while enabled and passes the events to two
 * empty virtual hooks that subclasses override. The helpers hideObjects and showObjects share one
 * list: hideObjects turns off the named objects and remembers them, and showObjects turns them
 * back on and empties the list. They are meant to be called as a pair around the capture.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ScreenShotUI : MonoBehaviour
{
	private const string EVENT_SCREENSHOT_BEFORE = "event_screenshot_before";
	private const string EVENT_SCREENSHOT_AFTER = "event_screenshot_after";
	/// <summary>
	/// Holds the objects turned off by hideObjects until showObjects turns them back on, so
	/// repeated hideObjects calls add to the same list.
	/// </summary>
	protected System.Collections.ArrayList screenShotHideObjects = new System.Collections.ArrayList();

	public static void SendScreenShotBeforeEvent()
	{
		Messenger.DispatchEvent(EVENT_SCREENSHOT_BEFORE);
	}

	public static void SendScreenShotAfterEvent()
	{
		Messenger.DispatchEvent(EVENT_SCREENSHOT_AFTER);
	}


	protected virtual void OnEnable()
	{
		Messenger.AddListener(EVENT_SCREENSHOT_BEFORE, beforeScreenShot);
		Messenger.AddListener(EVENT_SCREENSHOT_AFTER, afterScreenShot);
	}

	protected virtual void OnDisable()
	{
		Messenger.RemoveListener(EVENT_SCREENSHOT_BEFORE, beforeScreenShot);
		Messenger.RemoveListener(EVENT_SCREENSHOT_AFTER, afterScreenShot);
	}

	public virtual void beforeScreenShot()
	{
	}

	public virtual void afterScreenShot()
	{
	}

	public void hideObjects(string[] toHideObjects)
	{
		for (int i = 0; i < toHideObjects.Length; ++i)
		{
			// GameObject.Find returns only active objects, so names that are missing or already
			// hidden are skipped and are not recorded.
			var obj = GameObject.Find(toHideObjects[i]);
			if(obj)
			{
				obj.SetActive(false);
				screenShotHideObjects.Add(obj);
			}
		}
	}

	public void showObjects()
	{
		for(int i = 0; i < screenShotHideObjects.Count; ++i)
		{
			var obj = screenShotHideObjects[i] as GameObject;
			obj.SetActive(true);
		}
		screenShotHideObjects.Clear();
	}
}
