// Plain stand-in for the studio's analytics/interstitial SDK (ModuleManager) and its platform bridge
// (AndroidHelper); part of the SDK stand-in that never pays. Screen events are printed; no ad is shown.
using UnityEngine;

public class ModuleManager
{
	static ModuleManager s_Instance;
	public static ModuleManager Instance
	{
		get
		{
			if (s_Instance == null) s_Instance = new ModuleManager();
			return s_Instance;
		}
	}

	public void EnterModule(string screen, bool showAds)
	{
		Debug.Log("[ads] screen " + screen + (showAds ? ", interstitial requested" : ""));
	}
}

public static class AndroidHelper
{
	/// <summary>The store bridge: platformCode 32 is Google Play.</summary>
	public static AndroidJavaObject getIapManagerAndroidObject()
	{
		AndroidJavaObject o = new AndroidJavaObject("com.studio.iap.IapManager");
		o.SetStatic("platformCode", 32);
		return o;
	}
}
