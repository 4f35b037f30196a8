/*
 * Destroys the object delay seconds after Start or Reset; an attached particle system is stopped
 * first and given half its duration.
 */
using UnityEngine;

public class AutoDestroy: MonoBehaviour
{
	public float delay;
	private void Start()
	{
		
		Invoke("DestroyThis", delay);
	}

	private void DestroyThis()
	{
		var ps = GetComponent<ParticleSystem>();
		if (ps)
		{
			ps.Stop();
			Destroy(gameObject, ps.duration*0.5f);
		}
		else
		{
			Destroy(gameObject);
		}
	}
	public void Reset()
	{
		CancelInvoke();
		Invoke("DestroyThis", delay);
	}
}
