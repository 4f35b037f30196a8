/*
 * Plays level 6 (L6Nail) from the nail designer. Begin boots with the full purchase, taps through
 * every dialog and returns the NailMakeContral, whose tools and finished texture the tests read.
 * The tests check that a design made in the three popup steps goes onto all five nails and is
 * photographed, and that answering no limits it to the dropped nail. They also check that the
 * question popup calls only its own callbacks.
 */
using System.IO;
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class L6NailTests
	{
		static NailMakeContral Begin()
		{
			Game.Boot("L6Nail");
			Game.Buy(AppConfigs.Iapid_Full);
			while (Runner.Find("DialogPop(Clone)") != null) Runner.Tap("next");
			return Runner.Find("NailMakePop").GetComponent<NailMakeContral>();
		}

		static SpriteRenderer[] Nails()
		{
			// Returns nail1 to nail5 in order, so index 1 is nail2.
			return Enumerable.Range(1, 5).Select(i => Runner.Find("nail" + i).GetComponent<SpriteRenderer>()).ToArray();
		}

		static string SpriteName(string name) { return Runner.Find(name).GetComponent<SpriteRenderer>().sprite.name; }

		[Fact]
		public void CareDesignNailsForAllAddRingThenNextEndsOnMap()
		{
			NailMakeContral pop = Begin();
			Runner.Drag("tool1", "cream");
			Runner.Drag("tool2", "oldPolish", scrub: true);
			Runner.Drag("tool3", "handpaint");
			Runner.Tap("handpaint_2");
			Runner.Tap("done");
			Assert.True(pop._l6UI.getTool("tool1").toolFinished && pop._l6UI.getTool("tool2").toolFinished);
			Assert.Contains("Handpaint/3", SpriteName("handPaint"));

			string shot = Application.dataPath.Substring(0, Application.dataPath.Length - 6) + "/screenshot.png";
			// The screenshot file is deleted first, so the later File.Exists check proves this run
			// wrote it.
			File.Delete(shot);
			Runner.Drag("tool4", "nail3");
			Runner.Tap("popTool1");
			Runner.Tap("fingerNail2");
			Runner.Drag("paintTool", "nailZone", scrub: true);
			Assert.True(pop._paintNail.coverage > 0.5f);
			Runner.Tap("Next");
			// Picking fingerNail2 gives the colour tool the NailMask/3 texture.
			Assert.Contains("NailMask/3", ((PopNailColorTool)pop._tools[1])._maskTex.name);
			Runner.Tap("popTool2");
			Runner.Tap("colorNail2");
			Runner.Drag("colorTool", "nailZone", scrub: true);
			Runner.Tap("Next");
			Runner.Tap("popTool3");
			Runner.Tap("stoneNail2");
			Runner.Drag("Stone_3", "markpoint_1");
			Runner.Tap("Confirm");
			// The second Confirm answers the question with yes, so FinishTex lands on all five
			// nails.
			Runner.Tap("Confirm");
			Assert.All(Nails(), n => Assert.Same(pop.FinishTex, n.sprite.texture));
			Assert.True(File.Exists(shot));

			Runner.Drag("tool5", "ringFinger");
			Runner.Tap("ring_0");
			Runner.Tap("done");
			Assert.Contains("Ring/1", SpriteName("ring"));
			Game.NoErrors();
			Runner.Tap("btn_next");
			Runner.Wait(5);
			Assert.Equal("Map", Runner.Scene);
			Assert.Equal(6, GameData.Instance.CharacterSitLevelId);
		}

		[Fact]
		public void AnsweringNoChangesOnlyTheDroppedNailAndConfirmTakesOnePicture()
		{
			NailMakeContral pop = Begin();
			Sprite[] before = Nails().Select(n => n.sprite).ToArray();
			Runner.Drag("tool4", "nail2");
			Runner.Tap("Next");
			Runner.Tap("Next");
			Runner.Tap("Confirm");
			Texture2D photo = pop.FinishTex;
			// a second press on the designer's Confirm (its handler, as the question's mask now covers the button)
			Runner.Find("NailMakePop/PopUp/Confirm").GetComponent<UIButtonDown>().OnPointerDown(new UnityEngine.EventSystems.PointerEventData());
			Runner.RunUntilIdle();
			// The second press must not replace FinishTex.
			Assert.Same(photo, pop.FinishTex);
			Runner.Tap("Cancel");
			SpriteRenderer[] nails = Nails();
			// Cancel puts the photo only on nail2, where tool4 was dropped, and the other nails
			// keep their sprites.
			Assert.Same(photo, nails[1].sprite.texture);
			Assert.All(new[] { 0, 2, 3, 4 }, i => Assert.Same(before[i], nails[i].sprite));
			Game.NoErrors();
		}

		[Fact]
		public void AskAnswersCallOnlyTheirOwnCallbackOnce()
		{
			Begin();
			int yes = 0, no = 0;
			foreach (string answer in new[] { "Confirm", "Cancel", "Close" })
			{
				// Each round asks question 4 with new callbacks: Confirm counts one yes, and
				// Cancel and Close each count one no.
				PopCommManager_C.Show(4, () => yes++, () => no++);
				Runner.RunUntilIdle();
				Runner.Tap(answer);
			}
			Assert.Equal(1, yes);
			Assert.Equal(2, no);
			// a question asked without callbacks calls none of the earlier ones
			PopCommManager_C.Show(4);
			Runner.RunUntilIdle();
			Runner.Tap("Confirm");
			Assert.Equal(1, yes);
		}
	}
}
