/*
 * Plays level 7 (L7Ceremony) with a dress and hair set in setUp. Crown, coat and necklace are
 * picked from their strips and stored, and Next leads to EndingStory. EndingStory then plays its
 * pages through to the Map.
 */
using Bones2D;
using Player;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class L7CeremonyTests
	{
		// Boots the level with a dress and hair chosen earlier and a purchase that removes the scene lock; plays the dialog through.
		static void Begin(string iapId)
		{
			Game.Boot("L7Ceremony", setUp: () =>
			{
				DressData.Instance.setData("dress", 3);
				DressData.Instance.setData("hairStyle", 2);
			});
			Game.Buy(iapId);
			while (Runner.Find("DialogPop(Clone)") != null) Runner.Tap("next");
		}

		static Armature Model() { return Runner.Find("model").GetComponent<Armature>(); }

		[Fact]
		public void CrownTwoIsStoredAndNextReachesEndingStory()
		{
			Begin(AppConfigs.Iapid_Full);
			// dress 3 and hairStyle 2 from setUp show on the model's slots.
			Assert.Equal("L4Dress/dress/3_1.png", Model().GetTexture("dress_dress_1").name);
			Assert.Equal("L5Hair/Hair_1/2_0.png", Model().GetTexture("hair_hair_1").name);
			Runner.Drag("tool1", "crownZone_col");
			Assert.Equal(1, DressData.Instance.getdata("crown"));
			Runner.Tap("crown1");
			// Tapping crown1 stores 2, and the Crown sprite shows the matching 2.png art.
			Assert.Equal(2, DressData.Instance.getdata("crown"));
			Assert.Equal("L7Ceremony/Crown/2.png", Runner.Find("Crown").GetComponent<SpriteRenderer>().sprite.name);
			Runner.Tap("done");
			Assert.True(Runner.Find("tool1").GetComponent<BaseTool>().toolFinished);
			Game.NoErrors();

			Runner.Tap("btn_next");
			Runner.Wait(6);
			Assert.Equal("EndingStory", Runner.Scene);
			Assert.False(GameData.Instance.isFirstRun());
			Assert.Equal(1, GameData.Instance.MayNext);
			Game.NoErrors();
		}

		[Fact]
		public void CoatIsPutOnItsSlotsAndPlaysItsVoiceWhenDone()
		{
			Begin(AppConfigs.Iapid_Full);
			// The coat slot starts as emptyskin. coat2 stores 3 and fills the coat slots with 3_n
			// art, and the voice line is logged once done is tapped.
			Assert.Equal("emptyskin", Model().GetTexture("ceremony_coat_1").name);
			Runner.Drag("tool5", "coatZone_col");
			Runner.Tap("coat2");
			Assert.Equal(3, DressData.Instance.getdata("coat"));
			Assert.Equal("L7Ceremony/Coat/3_2.png", Model().GetTexture("ceremony_coat_2").name);
			Runner.Tap("done");
			Assert.True(Game.Logged("[audio] Level_7/you're the real princess now"));
			Assert.True(Runner.Find("tool5").GetComponent<BaseTool>().toolFinished);
		}

		[Fact]
		public void LockedOddItemAsksForTheAdAndIsPickedOnceWatched()
		{
			Begin(AppConfigs.Iapid_Levels);
			Runner.Drag("tool2", "necklaceZone_col");
			Runner.Tap("necklace1");
			Assert.True(Game.Logged("unlock show=====level7_2nd_necklace1"));
			Assert.Equal(1, DressData.Instance.getdata("necklace"));
			PluginManager.Instance.TestRewardNextAd(true);
			// After the ad is set to be watched, two taps move necklace from 1 to 2.
			Runner.Tap("necklace1");
			Runner.Tap("necklace1");
			Assert.Equal(2, DressData.Instance.getdata("necklace"));
			Game.NoErrors();
		}

		[Fact]
		public void EndingStoryTurnsAPageOnTapAndItsLastPageLeadsToMap()
		{
			// The boot runs for at most 1 second, so later progress happens only through the
			// test's own Wait calls.
			Game.Boot("EndingStory", 1);
			Assert.True(Game.Logged("[audio] Story/1_1"));
			Runner.Tap("nextStoryBtn");
			// A tap reaches page 2 within 1.5 seconds; after a further 40 seconds page 4 has
			// played and the scene is Map.
			Runner.Wait(1.5f);
			Assert.True(Game.Logged("[audio] Story/1_2"));
			Runner.Wait(40);
			Assert.True(Game.Logged("[audio] Story/1_4"));
			Assert.Equal("Map", Runner.Scene);
		}
	}
}
