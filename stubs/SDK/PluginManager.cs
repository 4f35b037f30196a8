// Plain stand-in for the studio's ad/billing/sharing SDK (PluginManager, AdType, SkuType): it never
// pays. A purchase answers unpaid on the next frame (OnStartIapEvent, then OnEndIapEvent with no
// success event); a restore finds nothing; a rewarded ad answers "not watched"; the network check
// calls back on the next frame. Only a test's own call (the Test* methods) can pay, restore or reward.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Qarth
{
	public enum SkuType { INAPP }
}

public enum AdType { ADSHOW_GOOGLE, AT_Reward, AdTypeVideo, AD_UNLOCK }

public class PluginManager
{
	static PluginManager s_Instance;
	static List<Action> s_Next = new List<Action>();
	static string[] s_TestRestorable = new string[0];
	static bool s_TestRewardNext;

	static PluginManager()
	{
		Engine.Updaters += RunNext;
		Engine.Busy += () => s_Next.Count > 0;
		Engine.ResetHandlers += () => { s_Instance = null; s_Next.Clear(); s_TestRestorable = new string[0]; s_TestRewardNext = false; };
	}

	public static PluginManager Instance
	{
		get
		{
			if (s_Instance == null) s_Instance = new PluginManager();
			return s_Instance;
		}
	}

	// The SDK answers on the next frame, as a store or a network round trip would.
	static void Later(Action a) { s_Next.Add(a); }
	static void RunNext()
	{
		Action[] now = s_Next.ToArray();
		s_Next.Clear();
		foreach (Action a in now) a();
	}

	public readonly InternalSDK internalSDk = new InternalSDK();
	public readonly SharePlugin sharePlugin = new SharePlugin();

	// --- ads ---
	public bool IsAdRemovedByIAP { get; set; }
	public event Action<AdType> OnAdsShowHandler;
	public event Action<AdType> OnAdsRemoveHandler;
	public event Action<AdType> OnAdsFailedHandler;
	public event Action<string, int, bool> OnAdsRewardHandler;

	bool TakeReward(string kind)
	{
		bool watched = s_TestRewardNext;
		s_TestRewardNext = false;
		Debug.Log("[ads] " + kind + ": " + (watched ? "watched" : "not watched"));
		if (watched && OnAdsShowHandler != null) OnAdsShowHandler(AdType.AT_Reward);
		if (watched && OnAdsRemoveHandler != null) OnAdsRemoveHandler(AdType.AT_Reward);
		return watched;
	}
	public void ShowInterstitialRewardAd(Action<bool> callback)
	{
		bool watched = TakeReward("rewarded ad");
		if (callback != null) callback(watched);
	}
	public void ShowRewardAdOrShowCrossIfRewardNotReady(Action<string, int, bool> callback)
	{
		bool watched = TakeReward("rewarded video");
		if (callback != null) callback("reward", watched ? 1 : 0, !watched);
	}

	// --- billing ---
	public bool isIap { get; private set; }
	public event Action<string> OnPurchaseSuccessEvent;
	public event Action<string[]> OnRestoreQuerySuccessEvent;
	public event Action OnStartIapEvent;
	public event Action OnEndIapEvent;

	public void PurchaseById(string id, Qarth.SkuType type)
	{
		isIap = true;
		Debug.Log("[billing] purchase " + id + ": asked");
		if (OnStartIapEvent != null) OnStartIapEvent();
		Later(() =>
		{
			isIap = false;
			Debug.Log("[billing] purchase " + id + ": not paid");
			if (OnEndIapEvent != null) OnEndIapEvent();
		});
	}
	public void RestoreAllPurchases()
	{
		Later(() =>
		{
			string[] ids = (string[])s_TestRestorable.Clone();
			Debug.Log("[billing] restore: " + (ids.Length == 0 ? "nothing bought" : string.Join(", ", ids)));
			if (OnRestoreQuerySuccessEvent != null) OnRestoreQuerySuccessEvent(ids);
		});
	}

	// --- sharing, dialogs, network, quitting ---
	public Action<bool, string> OnPermissionAction;
	public event Action OnImageSaveFailed;
	public event Action OnImageSaveSuccessed;
	internal void ImageSaved(bool ok)
	{
		Action a = ok ? OnImageSaveSuccessed : OnImageSaveFailed;
		if (a != null) a();
	}
	public void RequestPermission()
	{
		if (OnPermissionAction != null) OnPermissionAction(true, "granted");
	}
	public void AddNetworkCheckCallBack(Action<string> callback)
	{
		Later(() => { if (callback != null) callback("connected"); });
	}
	public void QuitGame()
	{
		Debug.Log("[sdk] quit game");
		Application.QuitRequested = true;
	}

	// --- for tests only: nothing in the stand-in or the game calls these ---
	/// <summary>Raises OnPurchaseSuccessEvent(id), as the store would after a real payment.</summary>
	public void TestCompletePurchase(string id)
	{
		Debug.Log("[billing] purchase " + id + ": paid (test)");
		if (OnPurchaseSuccessEvent != null) OnPurchaseSuccessEvent(id);
	}
	/// <summary>The ids the next restores report as bought.</summary>
	public void TestSetRestorableIds(params string[] ids) { s_TestRestorable = ids == null ? new string[0] : (string[])ids.Clone(); }
	/// <summary>Whether the next rewarded ad counts as watched to the end.</summary>
	public void TestRewardNextAd(bool watched) { s_TestRewardNext = watched; }
}

public class InternalSDK
{
	public void popAlertDialog(string message) { Debug.Log("[dialog] " + message); }
	public void rateUs() { Debug.Log("[sdk] rate us: store page asked"); }
}

public class SharePlugin
{
	/// <summary>Writes the picture into Application.persistentDataPath/album and reports success or failure.</summary>
	public void SaveImage(string album, byte[] bytes, int length)
	{
		bool ok;
		try
		{
			string dir = Path.Combine(Application.persistentDataPath, album);
			Directory.CreateDirectory(dir);
			bool png = length > 4 && bytes[0] == 137 && bytes[1] == 80;
			string file;
			int n = 1;
			do file = Path.Combine(dir, "photo_" + n++ + (png ? ".png" : ".jpg")); while (File.Exists(file));
			using (FileStream f = File.Create(file)) f.Write(bytes, 0, Math.Min(length, bytes.Length));
			Debug.Log("[share] image saved: " + file);
			ok = true;
		}
		catch (Exception e)
		{
			if (!(e is IOException) && !(e is UnauthorizedAccessException)) throw;
			Debug.Log("[share] image not saved: " + e.Message);
			ok = false;
		}
		PluginManager.Instance.ImageSaved(ok);
	}
}
