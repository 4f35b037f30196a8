/*
 * A base MonoBehaviour that caches its gameObject and transform in Awake and ties listener setup
 * to enable and disable, so subclasses override addListener and removeListener rather than the
 * Unity callbacks.
 */
using UnityEngine;

public class ScenesManager : MonoBehaviour
{
	protected GameObject _gameObject;
	protected Transform _transform;

	protected virtual void Awake ()
	{
		_gameObject = gameObject;
		_transform = transform;
	}
	
	protected virtual void Start ()
	{

	}
	
	protected virtual void OnEnable ()
	{
		addListener ();
	}
	
	protected virtual void OnDisable ()
	{
		removeListener ();
	}
	
	protected virtual void addListener ()
	{
		
	}
	
	protected virtual void removeListener ()
	{
		
	}
}
