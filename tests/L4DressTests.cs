/*
 * Plays level 4 (L4Dress) with make-up already set in DressData by setUp. It checks that the L3
 * choices show on the face and that a dress picked from the strip is worn on both dress slots and
 * kept. It also checks that a strip item hovers only over its own zone, and that a locked item
 * needs a watched ad.
 */
using Bones2D;
using Player;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class L4DressTests
	{
		static Armature Model() { return Runner.Find("model").GetComponent<Armature>(); }

		// Boots the level with make-up chosen in L3 and a purchase that removes the scene lock.
		static void Play(string iapId)
		{
			Game.Boot("L4Dress", setUp: () =>
			{
				DressData.Instance.setData("eyeshadow", 3);
				DressData.Instance.setData("lipstick", 2);
			});
			Game.Buy(iapId);
		}

		[Fact]
		public void DressThreeIsWornAndNextEndsOnMap()
		{
			Play(AppConfigs.Iapid_Full);
			// eyeshadow 3 and lipstick 2 from setUp select these sprites; eyeliner, never set, has
			// no sprite, and the dress slot shows emptyskin.
			Assert.Equal("L3Makeup/shadow/o/3.png", Runner.Find("eyeshadow1").GetComponent<SpriteRenderer>().sprite.name);
			Assert.Equal("L3Makeup/lipstick/6/2.png", Runner.Find("lipstick6").GetComponent<SpriteRenderer>().sprite.name);
			Assert.Null(Runner.Find("eyeliner1").GetComponent<SpriteRenderer>().sprite);
			Assert.Equal("emptyskin", Model().GetTexture("dress_dress_1").name);

			Runner.Drag("tool2", "dressZone_col");
			// Opening the strip already stores dress 1, and here item3 stores 3 with no shift from
			// a zero-based count.
			Assert.Equal(1, DressData.Instance.getdata("dress"));
			Runner.Tap("item3");
			Assert.Equal(3, DressData.Instance.getdata("dress"));
			Assert.Equal("L4Dress/dress/3_1.png", Model().GetTexture("dress_dress_1").name);
			Assert.Equal("L4Dress/dress/3_2.png", Model().GetTexture("dress_dress_2").name);
			Runner.Tap("done");
			Assert.True(Runner.Find("tool2").GetComponent<BaseTool>().toolFinished);
			Assert.Null(Runner.Find("Dress(Clone)"));
			Game.NoErrors();

			GameObject model = Runner.Find("model");
			Runner.Tap("btn_next");
			Runner.Wait(6);
			Assert.Equal("Map", Runner.Scene);
			Assert.Equal(5, GameData.Instance.MaxCompleteLevel);
			// The model object is moved under DontDestory, so the reference taken before Next is
			// still alive on the Map.
			Assert.True(model != null);
			Assert.Equal("DontDestory", model.transform.parent.name);
		}

		[Fact]
		public void StripItemHoverFiresOverItsOwnZoneOnly()
		{
			Play(AppConfigs.Iapid_Full);
			Runner.Drag("tool2", "dressZone_col");
			int hovers = 0;
			Runner.Find("item1").GetComponent<CollisionClickTool>().onHoverCollisionsEvt.AddListener(() => hovers++);
			// Dragging item1 over the top zone must not raise its hover event.
			Runner.Drag("item1", "topZone_col");
			Assert.Equal(0, hovers);
			Runner.Drag("item1", "dressZone_col");
			Assert.NotEqual(0, hovers);
			Game.NoErrors();
		}

		[Fact]
		public void LockedItemAsksForTheAdAndIsPickedOnceWatched()
		{
			Play(AppConfigs.Iapid_Levels);
			Runner.Drag("tool1", "topZone_col");
			Assert.Equal(1, DressData.Instance.getdata("top"));
			Runner.Tap("item2");
			Assert.True(Game.Logged("unlock show=====level4_2nd_item2"));
			Assert.Equal(1, DressData.Instance.getdata("top"));
			PluginManager.Instance.TestRewardNextAd(true);
			// After the ad is set to be watched, two taps move top from 1 to 2, and the top sprite
			// follows.
			Runner.Tap("item2");
			Runner.Tap("item2");
			Assert.Equal(2, DressData.Instance.getdata("top"));
			Assert.Equal("L4Dress/top/2.png", Runner.Find("top").GetComponent<SpriteRenderer>().sprite.name);
			Game.NoErrors();
		}
	}
}
