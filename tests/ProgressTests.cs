/*
 * Checks the save state kept by GameData and UnlockManager. A recorded level is read back after a
 * PlayerPrefs reload, each purchase flag opens only its own store kinds, and a timed unlock
 * expires once its saved time is old enough.
 */
using System;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class ProgressTests
	{
		[Fact]
		public void CompletedLevelIsSavedAndReloaded()
		{
			Game.FreshStart();
			Assert.Equal(1, GameData.Instance.MaxCompleteLevel);
			// With position 3 recorded, MaxCompleteLevel reads 4 and the sit level reads 3, one
			// above the other.
			GameData.Instance.setCharacterPosition(3);
			// Reloading PlayerPrefs and then loadDatas reads the values back from storage, which
			// shows they were written and not only held in memory.
			PlayerPrefs.Reload();
			GameData.Instance.loadDatas();
			Assert.Equal(4, GameData.Instance.MaxCompleteLevel);
			Assert.Equal(3, GameData.Instance.CharacterSitLevelId);
		}

		[Fact]
		public void PurchaseFlagsOpenOnlyTheirKinds()
		{
			Game.FreshStart();
			UnlockManager u = UnlockManager.instance;
			u.isDecorationUnlocked = true;
			u.loadData();
			// The decoration flag opens the decoration item while level scenes and tools stay
			// locked; isLevelsUnlocked then opens both of those kinds.
			Assert.False(u.Islocked(UnlockManager.UnLockTime.None, "level4_second_top2", StoreManager.MiniStoreType.DECORATION));
			Assert.True(u.Islocked(UnlockManager.UnLockTime.None, "Level_2", StoreManager.MiniStoreType.LEVEL_SCENE));
			Assert.True(u.Islocked(UnlockManager.UnLockTime.None, "level2_tool3", StoreManager.MiniStoreType.LEVEL_TOOL));
			u.isLevelsUnlocked = true;
			Assert.False(u.Islocked(UnlockManager.UnLockTime.None, "Level_2", StoreManager.MiniStoreType.LEVEL_SCENE));
			Assert.False(u.Islocked(UnlockManager.UnLockTime.None, "level2_tool3", StoreManager.MiniStoreType.LEVEL_TOOL));
		}

		[Fact]
		public void TimedUnlockLastsTwentyFourHours()
		{
			Game.FreshStart();
			UnlockManager u = UnlockManager.instance;
			Assert.True(u.Islocked(UnlockManager.UnLockTime.UnLockInTime, "Level_3", StoreManager.MiniStoreType.LEVEL_SCENE));
			u.SaveUnlock(UnlockManager.UnLockTime.UnLockInTime, "Level_3");
			Assert.False(u.Islocked(UnlockManager.UnLockTime.UnLockInTime, "Level_3", StoreManager.MiniStoreType.LEVEL_SCENE));
			// The timed unlock is read from the item's key as a DateTime ticks string, and a time
			// 25 hours back makes it count as locked again.
			PlayerPrefs.SetString("Level_3", DateTime.Now.AddHours(-25).Ticks.ToString());
			Assert.True(u.Islocked(UnlockManager.UnLockTime.UnLockInTime, "Level_3", StoreManager.MiniStoreType.LEVEL_SCENE));
			// A save made with UnLockOnce does not open the tool when it is checked with
			// UnLockTime.None.
			u.SaveUnlock(UnlockManager.UnLockTime.UnLockOnce, "level1_tool2");
			Assert.True(u.Islocked(UnlockManager.UnLockTime.None, "level1_tool2", StoreManager.MiniStoreType.LEVEL_TOOL));
		}
	}
}
