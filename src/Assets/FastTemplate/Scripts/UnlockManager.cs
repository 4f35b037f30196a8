/*
 * Keeps one shared set of four purchase flags and mirrors them in PlayerPrefs under the AppConfigs
 * keys. The constructor leaves every flag false, so loadData must run before the getters reflect
 * saved purchases. Each setter writes and saves at once. Islocked checks the full unlock first,
 * then the unlock for the item's category, then a per-item record that SaveUnlock writes under
 * lockId. That record is a 1 for UnLockOnce, or a tick timestamp for UnLockInTime that counts as
 * unlocked for 24 hours.
 */
using System;
using UnityEngine;

public class UnlockManager
{
	//购买解锁
	public const string EVENT_UNLOCK_DECORATION = "event_unlock_decoration";
	public const string EVENT_UNLOCK_LEVELS = "event_unlock_levels";
	public const string EVENT_UNLOCK_ADS = "event_unlock_ads";
	public const string EVENT_UNLOCK_FULL = "event_unlock_full";

	private bool m_isFullUnlocked;
	private bool m_isDecorationUnlocked;
	private bool m_isLevelsUnlocked;
	private bool m_isAdsUnlocked;
	public enum UnLockTime
	{
		None,
		UnLockOnce,
		UnLockInTime,
	}

	/// <summary>
	/// Created lazily on first access to instance; the private constructor blocks any other
	/// instance.
	/// </summary>
	private static UnlockManager m_instance;

	public static UnlockManager instance
	{
		get{
			if (m_instance == null)
			{
				m_instance = new UnlockManager();
			}
			return m_instance;
		}
	}

	public bool isFullUnlocked
	{
		get { return m_isFullUnlocked; }
		set {
			m_isFullUnlocked = value;
			if (m_isFullUnlocked)
				PlayerPrefs.SetInt(AppConfigs.Iapid_Full, 1);
			else
				PlayerPrefs.SetInt(AppConfigs.Iapid_Full, 0);
			PlayerPrefs.Save();
		}
	}

	public bool isDecorationUnlocked
	{
		get { return m_isDecorationUnlocked; }
		set {
			m_isDecorationUnlocked = value;
			if (m_isDecorationUnlocked)
				PlayerPrefs.SetInt(AppConfigs.Iapid_Decoration, 1);
			else
				PlayerPrefs.SetInt(AppConfigs.Iapid_Decoration, 0);
			PlayerPrefs.Save();
		}
	}

	public bool isLevelsUnlocked
	{
		get { return m_isLevelsUnlocked; }
		set {
			m_isLevelsUnlocked = value;
			if (m_isLevelsUnlocked)
				PlayerPrefs.SetInt(AppConfigs.Iapid_Levels, 1);
			else
				PlayerPrefs.SetInt(AppConfigs.Iapid_Levels, 0);
			PlayerPrefs.Save();
		}
	}
	public bool isAdsUnlocked
	{
		get { return m_isAdsUnlocked; }
		set {
			m_isAdsUnlocked = value;
			if (m_isAdsUnlocked)
				PlayerPrefs.SetInt(AppConfigs.Iapid_Ads, 1);
			else
				PlayerPrefs.SetInt(AppConfigs.Iapid_Ads, 0);
			PlayerPrefs.Save();
		}
	}

	private UnlockManager()
	{

	}

	public void loadData()
	{
		// Only a stored 1 reads as unlocked; a missing key or any other number reads as locked.
		m_isFullUnlocked = PlayerPrefs.GetInt(AppConfigs.Iapid_Full, 0) == 1 ? true : false;
		m_isDecorationUnlocked = PlayerPrefs.GetInt(AppConfigs.Iapid_Decoration, 0) == 1 ? true : false;
		m_isLevelsUnlocked = PlayerPrefs.GetInt(AppConfigs.Iapid_Levels, 0) == 1 ? true : false;
		m_isAdsUnlocked = PlayerPrefs.GetInt(AppConfigs.Iapid_Ads, 0) == 1 ? true : false;
	}

	public bool Islocked(UnLockTime unlockTime, string lockId, StoreManager.MiniStoreType shopType)
	{
		if (m_isFullUnlocked)
		{
			return false;
		}

		// Level scenes and level tools both depend on the same levels flag.
		if(shopType == StoreManager.MiniStoreType.LEVEL_SCENE && m_isLevelsUnlocked || shopType == StoreManager.MiniStoreType.LEVEL_TOOL && m_isLevelsUnlocked)
		{
			return false;
		}
		if (shopType == StoreManager.MiniStoreType.DECORATION && m_isDecorationUnlocked)
		{
			return false;
		}

		// An item with no id is never locked.
		if (string.IsNullOrEmpty(lockId))
		{
			return false;
		}

		if (unlockTime == UnLockTime.UnLockOnce)
		{
			if (PlayerPrefs.GetInt(lockId, 0) == 1)
			{
				return false;
			}

		}
		else if (unlockTime == UnLockTime.UnLockInTime)
		{
			// A default of "0" means the timed unlock was never started, so the item stays locked.
			var startTimeStr = PlayerPrefs.GetString(lockId, "0");
			var startTime = Int64.Parse(startTimeStr);
			if (startTime != 0)
			{
				var elapsedTics = DateTime.Now.Ticks - startTime;
				// Ticks are 100 ns, so multiplying by 1e-7 gives seconds and dividing by 3600
				// gives hours; 36,000,000,000 ticks gives 3600 s, which is 1 hour.
				var hours = elapsedTics * 1e-7f / (60*60);
				if (hours < 24f)
				{
					return false;
				}
			}
		}
		// UnLockTime.None ends here, so it is locked unless a full or category unlock applied.
		return true;
	}

	public void SaveUnlock(UnLockTime unlockTime, string lockId)
	{
		if (string.IsNullOrEmpty(lockId)) return;
		if (unlockTime == UnLockTime.UnLockOnce)
		{
			PlayerPrefs.SetInt(lockId, 1);
			PlayerPrefs.Save();
		}
		else if (unlockTime == UnLockTime.UnLockInTime)
		{
			// The tick count is stored as a string because it is far beyond the range of
			// PlayerPrefs.SetInt's int.
			PlayerPrefs.SetString(lockId, DateTime.Now.Ticks.ToString());
			PlayerPrefs.Save();
		}
	}
}
