/*
 * Tests of the map scene, covering which level buttons open on a fresh save and after level 1 is
 * recorded, the scene lock that holds its callback until the levels purchase, and the interstitial
 * request logged when the lock is left by the map button. They also cover the rate-us popup after
 * the third completed level and the home confirmation and music setting across a restart. Each
 * test boots through Game, drives the scene with Runner taps, then checks Runner's scene name,
 * found objects and log lines.
 */
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class MapTests
	{
		// A level's page manager (not started) over the booted scene, to ask for its scene lock.
		static GamePageManager Page()
		{
			// Unity calls no Awake for a component added to an inactive object, so the
			// LevelManager only serves as the object that ShowSceneLock is called on.
			GameObject go = new GameObject("page");
			go.SetActive(false);
			return go.AddComponent<LevelManager>();
		}

		/// <summary>
		/// Counts every matching log line since boot, so repeated calls give a running total, not
		/// the count for one step.
		/// </summary>
		static int Count(string text) { return Runner.Log.Count(l => l.Contains(text)); }

		[Fact]
		public void LevelOneOpensOnAFreshSaveAndLevelTwoAfterTheFirstIsDone()
		{
			Game.Boot("Map");
			Runner.Tap("level2");
			Assert.Equal("Map", Runner.Scene);
			Assert.NotNull(Runner.Find("level2/mask"));
			Assert.Null(Runner.Find("level1/mask"));
			Game.NoErrors();
			Runner.Tap("level1");
			Assert.Equal(1, GameData.Instance.CurrentLevelId);
			Assert.Equal("L1Clean", Runner.Scene);

			// Recording level 1 as done and booting the map again makes the level 2 button read
			// the new progress instead of showing its mask.
			GameData.Instance.setCharacterPosition(1);
			Runner.Boot("Map");
			Runner.Tap("level2");
			Assert.Equal(2, GameData.Instance.CurrentLevelId);
			Assert.Equal("L2Spa", Runner.Scene);
		}

		[Fact]
		public void SceneLockStaysUntilTheTestPaysThenTheLevelBegins()
		{
			Game.Boot("Map");
			bool began = false;
			Page().ShowSceneLock(2, () => began = true);
			Runner.RunUntilIdle();
			Assert.NotNull(Runner.Find("miniStore"));
			// Tapping the free and other store buttons without a payment only logs refusals, and
			// the callback stays uncalled.
			Runner.Tap("btn_free");
			Runner.Tap("btn_thing");
			Assert.True(Game.Logged("rewarded video: not watched") && Game.Logged("levels: not paid"));
			Assert.False(began);
			Assert.NotNull(Runner.Find("lockBtn"));

			// The purchase completes at once inside Buy, so the callback has run and the lock
			// button is gone before the next assert.
			Game.Buy(AppConfigs.Iapid_Levels);
			Assert.True(began);
			Assert.Null(Runner.Find("lockBtn"));
			bool next = false;
			// With the levels already paid, a new lock runs its callback inside ShowSceneLock,
			// with no RunUntilIdle needed.
			Page().ShowSceneLock(3, () => next = true);
			Assert.True(next);
			Game.NoErrors();
		}

		[Fact]
		public void MapButtonLeavesTheLockWithAnInterstitialOnlyAfterALevelWithoutNoAds()
		{
			Game.Boot("Map");
			// Round 0 is a fresh save, round 1 has level 1 done, and round 2 also has ads
			// unlocked. Since Count is cumulative, the expected 0, 1, 1 means a request was logged
			// only in round 1.
			for (int i = 0; i < 3; i++)
			{
				if (i == 1) GameData.Instance.setCharacterPosition(1);
				if (i == 2) UnlockManager.instance.isAdsUnlocked = true;
				Page().ShowSceneLock(2, null);
				Runner.RunUntilIdle();
				Runner.Tap("miniStore/Close");
				Runner.Tap("btn_map");
				Assert.Equal("Map", Runner.Scene);
				Assert.Equal(i == 0 ? 0 : 1, Count("screen salon2.0_map, interstitial requested"));
			}
			// the locks left by the map button no longer listen: a purchase opens the one shown now
			bool began = false;
			Page().ShowSceneLock(2, () => began = true);
			Runner.RunUntilIdle();
			Game.Buy(AppConfigs.Iapid_Levels);
			Assert.True(began);
			Game.NoErrors();
		}

		[Fact]
		public void RateUsShowsOnMapAfterTheThirdCompletedLevel()
		{
			Game.Boot("Map");
			// Two recorded levels are not enough for the rate-us popup, and the third one shows it
			// on the next map boot.
			GameData.Instance.setCharacterPosition(1);
			GameData.Instance.setCharacterPosition(2);
			Runner.Boot("Map");
			Assert.Null(Runner.Find("RateUs(Clone)"));
			GameData.Instance.setCharacterPosition(3);
			Runner.Boot("Map");
			Runner.Tap("Confirm");
			Assert.True(Game.Logged("rate us: store page asked") && GameData.Instance.touchedRateUs);
			Game.NoErrors();
		}

		[Fact]
		public void HomeAsksFirstAndMusicOffSurvivesARestart()
		{
			Game.Boot("Map");
			Runner.Tap("btn_home");
			// Cancel on the home question keeps the map scene open.
			Runner.Tap("Cancel");
			Assert.Equal("Map", Runner.Scene);
			Runner.Tap("btn_music");
			Assert.Equal(0f, AudioListener.volume);
			Assert.NotNull(Runner.Find("music_off"));
			Runner.Tap("btn_home");
			Runner.Tap("Confirm");
			Assert.Equal("Home", Runner.Scene);
			Game.NoErrors();

			// a restart on the same save
			Game.Restart();
			Runner.Boot("LanchPage");
			Assert.Equal(0f, AudioListener.volume);
			Runner.Boot("Map");
			Assert.NotNull(Runner.Find("music_off"));
			Assert.Null(Runner.Find("music_on"));
			// Tapping music again sets the volume back to 1 and saves AudioOn as true.
			Runner.Tap("btn_music");
			Assert.Equal(1f, AudioListener.volume);
			Assert.True(GameData.Instance.AudioOn);
		}
	}
}
