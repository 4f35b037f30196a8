/*
 * Drives the Home scene through Game.Boot. Launching reaches Home and requests an interstitial,
 * and Play leads to the story. The rate-us popup remembers only a confirm, store buttons pressed
 * without a payment unlock nothing, and Escape quits only after a confirm. Each test boots into a
 * fresh data folder, so no choice carries over from one test to the next.
 */
using Player;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class HomeTests
	{
		[Fact]
		public void LaunchPageGoesHomeAndPlayStartsTheStory()
		{
			Game.Boot("LanchPage");
			Assert.Equal("Home", Runner.Scene);
			Assert.True(Game.Logged("[ads] screen salon2.0_home, interstitial requested"));
			Runner.Tap("btn_play");
			Runner.Wait(6);
			Assert.Equal("StoryPage", Runner.Scene);
		}

		[Fact]
		public void RateUsConfirmIsRemembered()
		{
			Game.Boot("Home");
			Runner.Tap("btn_RateUs");
			Runner.Tap("Confirm");
			Assert.Null(Runner.Find("RateUs(Clone)"));
			// Prefs and GameData are reloaded here, so touchedRateUs must come from the save, not
			// from the live object.
			PlayerPrefs.Reload();
			GameData.Instance.loadDatas();
			Assert.True(GameData.Instance.touchedRateUs);
			Game.NoErrors();
		}

		[Fact]
		public void RateUsCancelTwiceCloses()
		{
			Game.Boot("Home");
			Runner.Tap("btn_RateUs");
			// The first Cancel leaves the popup open, and only the second one closes it.
			Runner.Tap("Cancel");
			Assert.NotNull(Runner.Find("RateUs(Clone)"));
			Runner.Tap("Cancel");
			Assert.Null(Runner.Find("RateUs(Clone)"));
			Assert.False(GameData.Instance.touchedRateUs);
		}

		[Fact]
		public void StoreBuyIsNotPaidAndUnlocksNothing()
		{
			Game.Boot("Home");
			Runner.Tap("btn_store");
			foreach (string b in new[] { "btn_fullVersion", "btn_level", "btn_decoration", "btn_noads" }) Runner.Tap(b);
			Assert.True(Game.Logged("not paid"));
			Assert.Null(Runner.Find("LoadingMask(Clone)"));
			UnlockManager u = UnlockManager.instance;
			Assert.False(u.isFullUnlocked || u.isLevelsUnlocked || u.isDecorationUnlocked || u.isAdsUnlocked);
			Game.NoErrors();
		}

		[Fact]
		public void EscapeAsksBeforeQuitting()
		{
			Game.Boot("Home");
			Runner.Key("escape");
			Runner.Tap("Cancel");
			Assert.False(Application.QuitRequested);
			Runner.Key("escape");
			Runner.Tap("Confirm");
			Assert.True(Application.QuitRequested);
		}
	}
}
