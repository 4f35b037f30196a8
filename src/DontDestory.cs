/*
 * Keeps one persistent object across scene loads: each new instance destroys the object stored in
 * DressData, takes its place there and marks itself to survive loads.
 */
using UnityEngine;

public class DontDestroy : MonoBehaviour
{
	void Awake ()
	{
		if(DressData._DontDestoryObj != null)
		{
			DestroyImmediate(DressData._DontDestoryObj);
		}
		
		DressData._DontDestoryObj = this.gameObject;
		DontDestroyOnLoad(this.gameObject);
	}

	void Start ()
	{
	}
}
