/*
 * Checks the services the levels share, each test booting its own scene. They cover the home
 * button with its confirm and interstitial, random sounds, the photo box and its download, and
 * rewarded-ad locks with their 24-hour window. They also cover the decoration, levels, no-ads and
 * restore purchases. Locked treats an item as locked only when its drag is off and it has a
 * lockImg child.
 */
using System;
using System.IO;
using Player;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	/// <summary>What every level offers: home, the photo box, the tool locks, purchases and restore.</summary>
	public class LevelServicesTests
	{
		/// <summary>
		/// This PlayerPrefs key holds the unlock time of eyeshadow1 as DateTime ticks in a string.
		/// </summary>
		const string ShadowLock = "level3_second_eyeshadow1";

		static bool Locked(string item) { return !Runner.Find(item).GetComponent<UGUIDrag>().enabled && Runner.Find(item + "/lockImg"); }

		[Fact]
		public void HomeAsksThenConfirmGoesToMapWithAnInterstitial()
		{
			Game.Boot("L1Clean");
			Runner.Tap("btn_home");
			Runner.Tap("Cancel");
			Assert.Equal("L1Clean", Runner.Scene);
			Runner.Tap("btn_home");
			Runner.Tap("Confirm");
			Runner.Wait(5);
			Assert.Equal("Map", Runner.Scene);
			// Confirming home sets ShowAdsInMH, and the map screen requests an interstitial.
			Assert.True(GameData.Instance.ShowAdsInMH);
			Assert.True(Game.Logged("screen salon2.0_map, interstitial requested"));
			Game.NoErrors();
		}

		[Fact]
		public void RandomSoundsFromAOneSoundListPlayItAgainWithoutHanging()
		{
			Game.Boot("L1Clean");
			GamePageManager page = GamePageManager.gamePageInstance;
			page.SetSounds(new[] { "common 1" });
			// With one sound, a random pick can only repeat it. The calls run on a task, so a call
			// that never returns fails the 3-second wait instead of hanging the test run.
			var play = System.Threading.Tasks.Task.Run(() => { page.PlayRandomSoundImmediately(); page.PlayRandomSoundImmediately(); page.PlayRandomSound(); });
			Assert.True(play.Wait(3000));
		}

		[Fact]
		public void PhotoOfTheSceneIsShownAndDownloadWritesAnImageFile()
		{
			Game.Boot("L1Clean");
			Runner.Tap("btn_camera");
			Texture photo = Runner.Find("photo").GetComponent<RawImage>().texture;
			Assert.Equal(Screen.width, photo.width);
			// The main camera's culling mask is -1, all layers, once the photo has been taken.
			Assert.Equal(-1, Camera.main.cullingMask);
			Runner.Tap("Download");
			string file = Path.Combine(Application.persistentDataPath, "Mermaid High School", "photo_1.jpg");
			byte[] bytes = File.ReadAllBytes(file);
			// The file must be over 1000 bytes and start with the JPEG start-of-image marker.
			Assert.True(bytes.Length > 1000 && bytes[0] == 0xFF && bytes[1] == 0xD8);
			Assert.True(Game.Logged("[dialog] Photo saved in album."));
			Runner.Tap("Close");
			Assert.Null(Runner.Find("photoBox(Clone)"));
			Game.NoErrors();
		}

		[Fact]
		public void LockedItemOpensOnlyForAWatchedAdAndForTwentyFourHours()
		{
			Game.Boot("L3MakeUp");
			Game.Buy(AppConfigs.Iapid_Levels);
			Runner.Drag("tool1", "eyeshadowclose", scrub: true);
			Runner.Drag("eyeshadow1", "eyeshadowclose");
			// Tapping the lock without a watched ad keeps the item locked and shows the connection
			// dialog.
			Runner.Tap("eyeshadow1/lockImg");
			Assert.True(Locked("eyeshadow1") && Game.Logged("[dialog] Unlocking requires an internet connection"));
			Assert.Equal(255, DressData.Instance.getdata("eyeshadow"));

			PluginManager.Instance.TestRewardNextAd(true);
			Runner.Tap("eyeshadow1");
			Assert.False(Locked("eyeshadow1"));
			Assert.NotNull(Runner.Find("particles_dress1(Clone)"));
			long saved = long.Parse(PlayerPrefs.GetString(ShadowLock, "0"));
			Assert.InRange(DateTime.Now.Ticks - saved, 0, TimeSpan.TicksPerMinute);

			// A time 23 hours ago still counts as unlocked; 25 hours ago, once saved and read back
			// after a restart, locks the item again.
			PlayerPrefs.SetString(ShadowLock, DateTime.Now.AddHours(-23).Ticks.ToString());
			Assert.False(UnlockManager.instance.Islocked(UnlockManager.UnLockTime.UnLockInTime, ShadowLock, StoreManager.MiniStoreType.DECORATION));
			PlayerPrefs.SetString(ShadowLock, DateTime.Now.AddHours(-25).Ticks.ToString());
			PlayerPrefs.Save();
			Game.Restart();
			UnlockManager.instance.loadData();
			// Runner.Boot is used because Game.Boot would switch to a new data folder and lose the
			// saved time; Restart does not reload UnlockManager, hence the loadData call.
			Runner.Boot("L3MakeUp");
			Runner.Drag("tool1", "eyeshadowclose", scrub: true);
			Assert.True(Locked("eyeshadow1"));
			Game.NoErrors();
		}

		[Fact]
		public void DecorationPurchaseOpensTheItemsButNotTheLevel()
		{
			Game.Boot("L3MakeUp");
			Game.Buy(AppConfigs.Iapid_Decoration);
			// The decoration purchase opens the items but not the scene lock, which goes only
			// after a watched ad on btn_free.
			Assert.True(UnlockManager.instance.isDecorationUnlocked);
			Assert.False(UnlockManager.instance.isLevelsUnlocked);
			Assert.Null(Runner.Find("Store(Clone)"));
			Assert.NotNull(Runner.Find("lockBtn"));

			Runner.Tap("lockBtn");
			PluginManager.Instance.TestRewardNextAd(true);
			Runner.Tap("btn_free");
			Assert.Null(Runner.Find("lockBtn"));
			Runner.Drag("tool1", "eyeshadowclose", scrub: true);
			Assert.False(Locked("eyeshadow1"));
			Game.NoErrors();
		}

		[Fact]
		public void PurchaseEventsOpenOnlyTheLockIconsOfTheirKind()
		{
			Game.Boot("L1Clean");
			// The icons are built by hand so each event's effect is seen alone: the decoration
			// event opens only the decoration icon, and the levels event opens the tool icon.
			LockIcon deco = Icon(StoreManager.MiniStoreType.DECORATION), tool = Icon(StoreManager.MiniStoreType.LEVEL_TOOL);
			Messenger.DispatchEvent(UnlockManager.EVENT_UNLOCK_DECORATION);
			Assert.True(!deco.isLocked && tool.isLocked);
			Messenger.DispatchEvent(UnlockManager.EVENT_UNLOCK_LEVELS);
			Assert.False(tool.isLocked);
		}

		static LockIcon Icon(StoreManager.MiniStoreType type)
		{
			LockIcon icon = new GameObject("icon", typeof(RectTransform)).AddComponent<LockIcon>();
			icon.isLocked = true;
			icon.shopType = type;
			return icon;
		}

		[Fact]
		public void RestoreFindsNothingThenUnlocksTheBoughtIdsAndTheStoreGreysThem()
		{
			Game.Boot("Home");
			Runner.Tap("btn_store");
			// With nothing restorable, restore logs so and unlocks nothing; once the levels id is
			// restorable, it unlocks levels and closes the store.
			Runner.Tap("btn_restore");
			Assert.True(Game.Logged("restore: nothing bought"));
			Assert.False(UnlockManager.instance.isLevelsUnlocked);
			PluginManager.Instance.TestSetRestorableIds(AppConfigs.Iapid_Levels);
			Runner.Tap("btn_restore");
			Assert.True(UnlockManager.instance.isLevelsUnlocked);
			Assert.Null(Runner.Find("Store(Clone)"));
			Runner.Tap("btn_store");
			// The bought levels button is greyed to red 0.5, while decoration, not bought, stays
			// at 1.
			Assert.Equal(0.5f, Runner.Find("btn_level").GetComponent<Image>().color.r);
			Assert.Equal(1f, Runner.Find("btn_decoration").GetComponent<Image>().color.r);

			// Runner.Boot keeps the restored unlock, so L2Spa opens with no lockBtn.
			Runner.Boot("L2Spa");
			Assert.Null(Runner.Find("lockBtn"));
			Game.NoErrors();
		}

		[Fact]
		public void APurchaseAskedWhileTheLastOnesMaskLingersLeavesNoMaskBehind()
		{
			Game.Boot("Home");
			Runner.Tap("btn_store");
			for (int i = 0; i < 2; i++)
			{
				// Two purchases a second apart keep the mask up, and 3 seconds later it is gone.
				PluginManager.Instance.PurchaseById(AppConfigs.Iapid_Full, Qarth.SkuType.INAPP);
				Runner.Wait(1);
			}
			Assert.NotNull(Runner.Find("LoadingMask(Clone)"));
			Runner.Wait(3);
			Assert.Null(Runner.Find("LoadingMask(Clone)"));
		}

		[Fact]
		public void NoAdsPackRemovesTheInterstitialOnlyNotTheLocks()
		{
			Game.Boot("Home");
			Runner.Tap("btn_store");
			Game.Buy(AppConfigs.Iapid_Ads);
			Assert.True(PluginManager.Instance.IsAdRemovedByIAP && UnlockManager.instance.isAdsUnlocked);
			// No-ads leaves the level lock and still shows the map screen, but no interstitial is
			// requested.
			Runner.Boot("L2Spa");
			Assert.NotNull(Runner.Find("lockBtn"));
			Runner.Boot("L1Clean");
			Runner.Tap("btn_home");
			Runner.Tap("Confirm");
			Runner.Wait(5);
			Assert.Equal("Map", Runner.Scene);
			Assert.True(Game.Logged("screen salon2.0_map") && !Game.Logged("interstitial requested"));
		}
	}
}
