/*
 * Plays level 1 (L1Clean) through text commands. It sorts the bag mini game by Order, then uses
 * the cleaning tools, and checks that the level ends on the Map with level 2 reachable. It also
 * checks that an item dropped on the wrong container neither moves nor counts.
 */
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class L1CleanTests
	{
		/// <summary>
		/// Each entry is the text after "drag " for one mini-game move, item onto its own
		/// container; all nine together finish the mini game.
		/// </summary>
		static readonly string[] Order = { "makeupBag_lipstick to makeupBag", "schoolNote to school", "school_book to school", "makeupBag_mirror to makeupBag",
			"makeupBag_comb to makeupBag", "school_pencil to school", "makeupBag_powder to makeupBag", "school_ruler to school", "makeupBag_perfume to makeupBag" };

		[Fact]
		public void LevelPlayedThroughEndsOnMapWithLevel2Reachable()
		{
			Game.Boot("L1Clean");
			foreach (string move in Order) Assert.True(Runner.Command("drag " + move));
			Assert.Null(Runner.Find("MiniGame"));
			Assert.True(Game.Logged("lv1_4"));
			// tools 4 and 5 stay locked until the first three are done
			Runner.Command("scrub tool4 on clothDirt1");
			Assert.Equal(1f, Runner.Find("clothDirt1").GetComponent<SpriteRenderer>().color.a);
			for (int i = 1; i <= 3; i++) Runner.Command("drag tool1 to rubbish" + i + " to Plate");
			Bones2D.Armature em = Runner.Find("em").GetComponent<Bones2D.Armature>();
			// Each scrub of hair1 with tool2 swaps one hair slot: the first scrub gives
			// hair_hair_1 its 1_1 art, the second gives hair_hair_2 its 2_2 art.
			Runner.Command("scrub tool2 on hair1");
			Assert.Equal("L1Cl/1_1.png", em.GetTexture("hair_hair_1").name);
			Runner.Command("scrub tool2 on hair1");
			Assert.Equal("L1Cl/2_2.png", em.GetTexture("hair_hair_2").name);
			Runner.Command("scrub tool3 on faceDirt");
			Assert.Equal("L1Clean", Runner.Scene);
			foreach (string dirt in new[] { "tool4 on clothDirt1", "tool4 on clothDirt2", "tool5 on tailDirt1" }) Runner.Command("scrub " + dirt);
			Assert.Equal("Map", Runner.Scene);
			Assert.Equal(2, GameData.Instance.MaxCompleteLevel);
			// Errors that name 'Map' are tolerated; any other exception or error fails the test.
			Assert.DoesNotContain(Runner.Log, l => (l.StartsWith("Exception:") || l.StartsWith("Error:")) && !l.Contains("'Map'"));
		}

		[Fact]
		public void MiniGameItemOnWrongTargetReturnsAndDoesNotCount()
		{
			Game.Boot("L1Clean");
			GameObject lipstick = Runner.Find("makeupBag_lipstick");
			Vector3 home = lipstick.transform.position;
			MiniGameDrag item = lipstick.GetComponent<MiniGameDrag>();
			int starts = 0, ends = 0;
			item.onToolStart.AddListener(() => starts++);
			item.onToolEnd.AddListener(() => ends++);
			Runner.Drag("makeupBag_lipstick", "school");
			// The wrong drop sends the lipstick back to its start and fires onToolStart once and
			// onToolEnd never.
			Assert.Equal(home, lipstick.transform.position);
			Assert.False(item.realHover);
			Assert.Equal(new[] { 1, 0 }, new[] { starts, ends });
			// Every other move is done, so the lipstick alone decides whether the mini game closes
			// and lv1_3 is logged.
			foreach (string move in Order.Skip(1)) Runner.Command("drag " + move);
			Assert.NotNull(Runner.Find("MiniGame"));
			Assert.False(Game.Logged("lv1_3"));
			Runner.Drag("makeupBag_lipstick", "makeupBag");
			Assert.Null(Runner.Find("MiniGame"));
			Assert.True(Game.Logged("lv1_3"));
		}
	}
}
