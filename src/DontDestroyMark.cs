/*
 * Registers this game object in DressData.unDestroyData under its parent's name, replacing any
 * earlier object stored under that name; the object must have a parent.
 */
using UnityEngine;

public class DontDestroyMark : MonoBehaviour
{
	void Awake ()
	{
		string name = this.transform.parent.name;
		if(DressData.unDestroyData.ContainsKey(name))
		{
			DressData.unDestroyData[name] = this.gameObject;
		}
		else
		{
			DressData.unDestroyData.Add(name,this.gameObject);
		}
	}

	void Start ()
	{
	}
}
