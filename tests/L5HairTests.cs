/*
 * Plays level 5 (L5Hair). Hair is washed with tool1 and dried with tool2, which opens the style,
 * colour and wear tools and the Next button. Style and colour are then picked and checked on the
 * front model, on the back view and after the change to the Map. WashAndDry and Pick chain these
 * steps, and Open and NextShown read the lock state from the scene.
 */
using System;
using Player;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class L5HairTests
	{
		static void Begin(string iapId)
		{
			Game.Boot("L5Hair");
			Game.Buy(iapId);
		}

		/// <summary>
		/// A tool counts as open when it has no Mask child and its UGUIDrag is enabled.
		/// </summary>
		static bool Open(string tool) { return !Runner.Find(tool + "/Mask") && Runner.Find(tool).GetComponent<UGUIDrag>().enabled; }
		static bool NextShown() { return Runner.Find("btn_next").transform.localScale.x > 0.9f; }

		static void WashAndDry()
		{
			Runner.Drag("tool1", "hairWash", scrub: true);
			// Drying is repeated at most three times, stopping as soon as Next is shown.
			for (int i = 0; i < 3 && !NextShown(); i++) Runner.Drag("tool2", "hairDry", scrub: true);
		}

		static void Pick(string tool, string zone, string item)
		{
			Runner.Drag(tool, zone);
			Runner.Tap(item);
			Runner.Tap("done");
		}

		[Fact]
		public void WashDryStyleColourThenNextEndsOnMap()
		{
			Begin(AppConfigs.Iapid_Full);
			DressData.Instance.setData("dress", 3);
			DressData.Instance.setData("eyeshadow", 2);
			WashAndDry();
			Pick("tool3", "StyleZone", "hairStyle_1");
			Pick("tool4", "ColorZone", "hairColor_2");
			Assert.Equal(2, DressData.Instance.getdata("hairStyle"));
			Assert.Equal(3, DressData.Instance.getdata("hairColor"));
			// hairColor 3 is applied as a hue value on the back hair's shared material.
			Assert.Equal(272f, Runner.Find("hairBack").GetComponent<SpriteRenderer>().sharedMaterial.GetFloat("_Hue"));
			Bones2D.Armature front = Runner.Find("model").GetComponent<Bones2D.Armature>();
			SpriteRenderer shadow = Runner.Find("eyeshadow1").GetComponent<SpriteRenderer>();
			Texture backSkin = Runner.Find("modelBack").GetComponent<DressChangeSlotTexContral>().getMaterial("hair/hair_3").mainTexture;
			Runner.Tap("btn_next");
			Runner.Wait(12);
			Assert.Equal("Map", Runner.Scene);
			// backSkin, read before Next, is destroyed after the change to Map, while the front
			// model, eyeshadow and dress keep the earlier choices.
			Assert.True(backSkin == null);
			Assert.EndsWith("Hair_1/2_0.png", front.GetTexture("hair_hair_1").name);
			Assert.EndsWith("dress/3_1.png", front.GetTexture("dress_dress_1").name);
			Assert.EndsWith("shadow/o/2.png", shadow.sprite.name);
			Assert.Equal(6, GameData.Instance.MaxCompleteLevel);
			Assert.DoesNotContain(Runner.Log, l => l.StartsWith("Exception:") || (l.StartsWith("Error:") && !l.Contains("'Map'")));
		}

		[Fact]
		public void BackViewWearsTheDressChosenEarlier()
		{
			Game.Boot("L5Hair", setUp: () => DressData.Instance.setData("dress", 3));
			Material dress = Runner.Find("modelBack").GetComponent<DressChangeSlotTexContral>().getMaterial("dress/dress_1");
			Assert.Equal("L4Dress/dress/3_1.png", dress.mainTexture.name);
		}

		[Fact]
		public void StylingOpensOnlyWhenFoamIsFullAndEveryBubbleIsGone()
		{
			Begin(AppConfigs.Iapid_Full);
			Assert.False(Open("tool2"));
			Runner.Drag("tool1", "hairWash", scrub: true);
			Assert.True(Open("tool2"));
			Assert.False(Open("tool3") || NextShown());
			// Washing alone opens only the dryer; the style zone shows no styles yet.
			Runner.Drag("tool3", "StyleZone");
			Assert.Null(Runner.Find("hairStyle_0"));
			// Each drying pass runs only while a bubble is left, and until the last one is gone
			// tool5 and Next stay shut.
			for (int i = 0; i < 3 && Runner.Find("bubble(Clone)"); i++)
			{
				Assert.False(Open("tool5") || NextShown());
				Runner.Drag("tool2", "hairDry", scrub: true);
			}
			Assert.True(Open("tool3") && Open("tool4") && Open("tool5") && NextShown());
		}

		[Fact]
		public void LockedOddItemAsksForTheAdAndOpensWhenWatched()
		{
			Begin(AppConfigs.Iapid_Levels);
			WashAndDry();
			Runner.Drag("tool5", "hairWearZone");
			Runner.Tap("hairWear_1");
			Assert.True(Game.Logged("unlock show=====level5_2nd_hairWear_1"));
			// hairWear stays 255 after the unwatched ad; with a watched ad, the second tap stores
			// 2.
			Assert.Equal(255, DressData.Instance.getdata("hairWear"));
			PluginManager.Instance.TestRewardNextAd(true);
			Runner.Tap("hairWear_1");
			Runner.Tap("hairWear_1");
			Assert.Equal(2, DressData.Instance.getdata("hairWear"));
			Game.NoErrors();
		}

		[Fact]
		public void ColoursAfterTheFifthUseTheirOwnArtWithoutHue()
		{
			Begin(AppConfigs.Iapid_Full);
			WashAndDry();
			Runner.Drag("tool4", "ColorZone");
			Assert.Equal(1, DressData.Instance.getdata("hairColor"));
			Runner.Tap("hairColor_6");
			// hairColor_6 is past the fifth colour: the hue goes to 0 and the sprite switches to
			// its own 0_2 art.
			Runner.Wait(1);
			Assert.Equal(0f, Runner.Find("hairBack").GetComponent<SpriteRenderer>().sharedMaterial.GetFloat("_Hue"));
			Assert.EndsWith("HairBack/0_2.png", Runner.Find("hairBack").GetComponent<SpriteRenderer>().sprite.name);
		}
	}
}
