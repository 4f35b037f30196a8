/*
 * Plays level 3 (L3MakeUp) after booting with a purchase. A tool is scrubbed over its area, a
 * colour is picked from the strip it opens, and the choice is checked in DressData and in the
 * painter's last stamp. Strip items count from zero, so tapping eyeshadow1 stores 2.
 */
using Player;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>Level 3 (L3MakeUp): paint with a make-up tool, pick a colour from its strip, Next to the map.</summary>
	public class L3MakeUpTests
	{
		static void Begin(string iapId)
		{
			Game.Boot("L3MakeUp");
			Game.Buy(iapId);
		}

		static RenderTexturePainter Face(string name) { return Runner.Find(name).GetComponent<RenderTexturePainter>(); }

		[Fact]
		public void EyeShadowColourTwoIsStampedAndStoredThenNextEndsOnMap()
		{
			Begin(AppConfigs.Iapid_Full);
			Animator model = Runner.Find("model").GetComponent<Animator>();
			Runner.Drag("tool1", "eyeshadowclose", scrub: true);
			Assert.NotNull(Runner.Find("eyeshadow1"));
			Assert.Equal("bi", model.currentState);
			// Before a colour is picked, tapping done reports false and tool1 stays unfinished.
			Assert.False(Runner.Tap("Count10(Clone)/done"));
			Assert.True(Runner.Find("eyeshadow1") && !Runner.Find("tool1").GetComponent<PaintOnceTool>().toolFinished);
			Runner.Tap("eyeshadow1");
			Assert.Equal(2, DressData.Instance.getdata("eyeshadow"));
			Assert.Equal("L3Makeup/shadow/c/2.png", Face("eyeshadowclose").lastStampName);
			// One pick stamps both eye states: c/2 on the closed-eye painter at full coverage, and
			// o/2 on the open-eye one.
			Assert.Equal(1f, Face("eyeshadowclose").coverage);
			Assert.Equal("L3Makeup/shadow/o/2.png", Face("eyeshadowopen").lastStampName);
			Runner.Tap("Count10(Clone)/done");
			Assert.Null(Runner.Find("eyeshadow1"));
			Assert.True(Runner.Find("tool1").GetComponent<PaintOnceTool>().toolFinished);
			Assert.Equal("daiji_back", model.currentState);
			Game.NoErrors();
			Runner.Tap("btn_next");
			Runner.Wait(5);
			Assert.Equal("Map", Runner.Scene);
			Assert.Equal(3, GameData.Instance.CharacterSitLevelId);
		}

		[Theory]
		[InlineData("tool2", "eyelineopen", "eyeliner", "eyelineopen", "L3Makeup/eyeline/o/3.png")]
		[InlineData("tool3", "eyelashopen", "eyelash", "eyelashclose", "L3Makeup/eyelash/c/3.png")]
		[InlineData("tool4", "blush", "blush", "blush", "L3Makeup/blush/3.png")]
		[InlineData("tool5", "lips1", "lipstick", "lips6", "L3Makeup/lipstick/6/3.png")]
		public void EachToolStripStampsAndStoresItsOwnMakeUp(string tool, string area, string key, string painter, string stamp)
		{
			Begin(AppConfigs.Iapid_Full);
			Runner.Drag(tool, area, scrub: true);
			Runner.Tap(key + "2");
			Assert.Equal(3, DressData.Instance.getdata(key));
			Assert.Equal(stamp, Face(painter).lastStampName);
			Assert.Equal(255, DressData.Instance.getdata("eyeshadow"));
			Game.NoErrors();
		}

		[Fact]
		public void OddColoursStayLockedUntilTheAdIsWatched()
		{
			Begin(AppConfigs.Iapid_Levels);
			Runner.Drag("tool1", "eyeshadowclose", scrub: true);
			// With only the levels purchase, eyeshadow1 is locked: the unwatched ad leaves the
			// value at 255, while eyeshadow0 is picked at once and stores 1.
			Runner.Tap("eyeshadow1");
			Assert.True(Game.Logged("[ads] rewarded ad: not watched"));
			Assert.Equal(255, DressData.Instance.getdata("eyeshadow"));
			Runner.Tap("eyeshadow0");
			Assert.Equal(1, DressData.Instance.getdata("eyeshadow"));
			PluginManager.Instance.TestRewardNextAd(true);
			// Once the next ad is set to be watched, the test taps twice: once to open the lock,
			// then once to pick.
			Runner.Tap("eyeshadow1");
			Runner.Tap("eyeshadow1");
			Assert.Equal(2, DressData.Instance.getdata("eyeshadow"));
			Game.NoErrors();
		}
	}
}
