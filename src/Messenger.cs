// Replacement for the game's own Messenger (missing), doing the real work: a static event bus keeping
// listeners by event name; a dispatch calls, in order, those still listening when their turn comes.
using System;
using System.Collections.Generic;

/// <summary>
/// Both AddListener and RemoveListener overloads feed one shared dictionary, and each DispatchEvent
/// walks a snapshot of the event's list. Before each call it checks that the listener is still in
/// the list, so a listener removed during a dispatch is skipped, while one added during it waits
/// for the next dispatch.
/// </summary>
public static class Messenger
{
	/// <summary>
	/// A list is made on first Add and is never dropped, so an emptied event keeps an empty list. A
	/// delegate added twice sits there twice and is called twice per dispatch.
	/// </summary>
	private static Dictionary<string, List<Delegate>> m_listeners = new Dictionary<string, List<Delegate>>();

	public static void AddListener(string eventType, Action listener)
	{
		Add(eventType, listener);
	}

	public static void AddListener<T>(string eventType, Action<T> listener)
	{
		Add(eventType, listener);
	}

	public static void RemoveListener(string eventType, Action listener)
	{
		Remove(eventType, listener);
	}

	public static void RemoveListener<T>(string eventType, Action<T> listener)
	{
		Remove(eventType, listener);
	}

	public static void DispatchEvent(string eventType)
	{
		foreach (Delegate listener in Listening(eventType))
		{
			Action action = listener as Action;
			if (action != null && IsListening(eventType, listener))
			{
				action();
			}
		}
	}

	public static void DispatchEvent<T>(string eventType, T arg)
	{
		foreach (Delegate listener in Listening(eventType))
		{
			Action<T> action = listener as Action<T>;
			// The cast skips listeners of another signature; for example, an Action<int> under "x"
			// is passed over by DispatchEvent<string>("x", s).
			if (action != null && IsListening(eventType, listener))
			{
				action(arg);
			}
		}
	}

	private static void Add(string eventType, Delegate listener)
	{
		List<Delegate> list;
		if (!m_listeners.TryGetValue(eventType, out list))
		{
			list = new List<Delegate>();
			m_listeners[eventType] = list;
		}
		list.Add(listener);
	}

	private static void Remove(string eventType, Delegate listener)
	{
		List<Delegate> list;
		if (m_listeners.TryGetValue(eventType, out list))
		{
			// List.Remove drops only the first equal delegate, so a listener added twice needs two
			// removals; an unknown event or listener is ignored.
			list.Remove(listener);
		}
	}

	private static Delegate[] Listening(string eventType)
	{
		List<Delegate> list;
		// Copying the list lets listeners add or remove during a dispatch without breaking the
		// loop; an unknown event gives an empty array.
		return m_listeners.TryGetValue(eventType, out list) ? list.ToArray() : new Delegate[0];
	}

	private static bool IsListening(string eventType, Delegate listener)
	{
		List<Delegate> list;
		return m_listeners.TryGetValue(eventType, out list) && list.Contains(listener);
	}
}
