/*
 * Plays level 2 (L2Spa). With the full purchase the foam, rinse, acne, seaweed, mask and cream
 * steps finish and reach the Map, and without a purchase the scene lock stays. With the levels
 * purchase, odd mask items still wait on a rewarded ad.
 */
using System;
using Player;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class L2SpaTests
	{
		static BaseTool Tool(string name) { return Runner.Find(name).GetComponent<BaseTool>(); }

		/// <summary>
		/// Calls act at most six times and stops as soon as done is true, then fails if done is
		/// still false; a tool finished after two drags gets exactly two.
		/// </summary>
		static void Repeat(Func<bool> done, Action act)
		{
			for (int i = 0; i < 6 && !done(); i++) act();
			Assert.True(done());
		}

		[Fact]
		public void PurchasedLevelPlaysThroughToMap()
		{
			Game.Boot("L2Spa");
			Game.Buy(AppConfigs.Iapid_Full);
			BaseTool tool1 = Tool("tool1"), tool1_1 = Tool("tool1_1"), tool4 = Tool("tool4");
			Repeat(() => tool1.toolFinished, () => Runner.Drag("tool1", "Foam", true));
			// each bubble is scattered from where it was made, the later ones in front
			Assert.True(((BubbleTool)tool1).bubbles[1].localPosition.z < ((BubbleTool)tool1).bubbles[0].localPosition.z);
			Repeat(() => tool1_1.toolFinished, () => Runner.Drag("tool1_1", "Rinse", true));
			Assert.Equal(0, Runner.Find("Foam").transform.childCount);
			GameObject acneMark = Runner.Find("Acne4/Acne_d");
			Runner.Drag("tool3", "Seaweed1");
			Assert.True(Runner.Find("Seaweed1").GetComponent<Collider2D>().enabled);
			for (int i = 1; i <= 4; i++) Runner.Drag("tool2", "Acne" + i);
			for (int i = 1; i <= 4; i++) Runner.Drag("tool3", "Seaweed" + i);
			Assert.False(acneMark.activeSelf);
			// Carrying all four seaweed pieces to the Plate is the step after which tool3 must
			// report toolFinished.
			for (int i = 1; i <= 4; i++) Runner.Drag("Seaweed" + i, "Plate");
			Assert.True(Tool("tool3").toolFinished);
			Runner.Drag("tool4", "MaskZone");
			Runner.Tap("item3");
			Runner.Drag("brush", "faceMask", true);
			Runner.Tap("SpaMask(Clone)/done");
			Runner.Drag("tool4_1", "faceMask", true);
			Assert.True(tool4.toolFinished);
			for (int i = 1; i <= 3; i++) Runner.Drag("tool5", "Cream" + i);
			// Each cream is scrubbed on itself, and the scene changes to Map only after the third.
			Runner.Drag("Cream1", "Cream1", true);
			Runner.Drag("Cream2", "Cream2", true);
			Assert.Equal("L2Spa", Runner.Scene);
			Runner.Drag("Cream3", "Cream3", true);
			Assert.Equal("Map", Runner.Scene);
			Assert.Equal(3, GameData.Instance.MaxCompleteLevel);
			Assert.Equal(2, GameData.Instance.CharacterSitLevelId);
			Assert.DoesNotContain(Runner.Log, l => l.StartsWith("Exception:"));
		}

		[Fact]
		public void TwoSpritesPlacedTogetherBothLandLevelAndCallBack()
		{
			Game.Boot("L2Spa");
			Plate dish = Runner.Find("Plate").GetComponent<Plate>();
			// capacy 2 lets both sprites in at once. Both callbacks must run exactly once, which
			// the sum 1 + 10 = 11 proves, and each placed sprite must end with no z rotation.
			dish.showSetSpriteEffect = true;
			dish.capacy = 2;
			int ends = 0;
			dish.setSpriteInPlate(null, () => ends++);
			dish.setSpriteInPlate(null, () => ends += 10);
			Runner.Wait(1);
			Assert.Equal(11, ends);
			foreach (Transform placed in dish.spritesLayer) Assert.Equal(0, placed.localEulerAngles.z);
			Game.NoErrors();
		}

		[Fact]
		public void WithoutPurchaseTheSceneLockStays()
		{
			Game.Boot("L2Spa");
			Runner.Tap("btn_miniFull");
			Runner.Wait(10);
			Assert.NotNull(Runner.Find("lockBtn"));
			Assert.False(Game.Logged("CLASS_2"));
			// The tools plate is still at x -200, so the lock has not let it move.
			Assert.Equal(-200, Runner.Find("ToolsPlate").transform.localPosition.x);
			Game.NoErrors();
		}

		[Fact]
		public void LockedMaskItemCannotBePicked()
		{
			Game.Boot("L2Spa");
			Game.Buy(AppConfigs.Iapid_Levels);
			Runner.Drag("tool4", "MaskZone");
			RenderTexturePainter face = Runner.Find("faceMask").GetComponent<RenderTexturePainter>();
			Texture before = face.sourceTexture;
			Runner.Tap("item2");
			Assert.True(Game.Logged("[ads] rewarded ad: not watched"));
			// The unwatched ad leaves no selection border and the face's source texture unchanged;
			// item3 is free and changes both.
			Assert.Null(Runner.Find("border_"));
			Assert.Same(before, face.sourceTexture);
			Runner.Tap("item3");
			Assert.Equal("item3", Runner.Find("border_").transform.parent.name);
			Assert.NotSame(before, face.sourceTexture);
			Game.NoErrors();
		}
	}
}
