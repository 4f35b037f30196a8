/*
 * A static Show/Remove wrapper around one instance of the LoadingMask prefab, with an optional
 * delay before removal.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoadingMask : MonoBehaviour 
{
	private static LoadingMask _instance;

	public static void Show()
	{
		_instance = Instantiate(Resources.Load<LoadingMask>("LoadingMask"));
	}

	public static void Remove(float delay = 0)
	{
		if (_instance)
		{
			_instance.StartCoroutine(_instance.Dispose(delay));
		}
	}

	private IEnumerator Dispose(float delay)
	{
		yield return new WaitForSeconds(delay);
		Destroy(gameObject);
		// The field is cleared only if no later Show replaced it during the delay, so a newer mask
		// stays reachable by Remove.
		if (_instance == this) _instance = null;
	}
}
