// Replacement for the game's own EventTriggerListener (missing), doing the real work: added to an
// object on demand, it calls its OnDown delegate with the object when the pointer goes down on it.
using UnityEngine;
using UnityEngine.EventSystems;

public class EventTriggerListener : MonoBehaviour, IPointerDownHandler
{
	public delegate void PointerDelegate(GameObject go, PointerEventData eventData);

	public PointerDelegate OnDown;

	public static EventTriggerListener Get(GameObject go)
	{
		EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
		if (listener == null)
		{
			listener = go.AddComponent<EventTriggerListener>();
		}
		return listener;
	}

	public void OnPointerDown(PointerEventData eventData)
	{
		if (OnDown != null)
		{
			OnDown(gameObject, eventData);
		}
	}
}
