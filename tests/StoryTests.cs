/*
 * Story page tests: both dialogs played through to the map, a skip during dialog 1, and how
 * DialogPopManager.MyDecode splits a text table. Ordering is checked through Line, the index of
 * the first log line holding a text, which is -1 when none does, so a negative result means
 * something never played.
 */
using System.Collections.Generic;
using Bones2D;
using Player;
using Spine.Unity;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class StoryTests
	{
		// Boots the story page and runs one second: dialog 1 is on its first page.
		static void BootStory()
		{
			Game.Boot("StoryPage", 1);
		}

		static int Line(string text) { return Runner.Log.FindIndex(l => l.Contains(text)); }

		static void ReachesMapWithoutExceptions()
		{
			Runner.RunUntilIdle(60);
			Assert.Equal("Map", Runner.Scene);
			// Any logged exception fails the test, even after the map has been reached.
			Assert.DoesNotContain(Runner.Log, l => l.StartsWith("Exception:"));
		}

		[Fact]
		public void StoryPlaysBothDialogsThenGoesToMap()
		{
			BootStory();
			Armature atina = Runner.Find("Atina").GetComponent<Armature>();
			Armature sit = Runner.Find("AtinaSit").GetComponent<Armature>();
			SkeletonAnimation gigi = Runner.Find("Gigi").GetComponent<SkeletonAnimation>();
			while (Line("story2_1") < 0) Runner.Step();
			Runner.Wait(0.6f);
			Runner.Tap("next");
			ReachesMapWithoutExceptions();
			Assert.True(Line("story1_3") < Line("story2_1"));
			// the next button closed page 1 at once: its sound comes before page 2
			Assert.InRange(Line("Tools/button36"), Line("story2_1"), Line("story2_2"));
			// Exactly one story2_2 line shows that the next tap did not replay page 2.
			Assert.Single(Runner.Log.FindAll(l => l.EndsWith("story2_2")));
			// At the end Atina has faded out while AtinaSit is fully shown.
			Assert.True(atina.color.a < 0.05f && sit.color.a >= 1);
			foreach (string op in new[] { "op1", "op2", "op3", "op4", "op5", "op6", "op7" }) Assert.Contains(op, gigi.state.History);
		}

		[Fact]
		public void SkipDuringDialogOneStillReachesMap()
		{
			BootStory();
			Armature sit = Runner.Find("AtinaSit").GetComponent<Armature>();
			Runner.Tap("_jumpbbtn");
			Assert.Null(Runner.Find("_jumpbbtn"));
			ReachesMapWithoutExceptions();
			Assert.True(Line("story1_2") < 0 && Line("story2_11") > 0);
			Assert.True(sit.color.a >= 1);
		}

		[Fact]
		public void DecodeSplitsRowsAtCrLfOrCrlfAndKeepsQuotedFields()
		{
			Game.FreshStart();
			Registry.Install();
			DialogPopManager pop = Resources.Load<DialogPopManager>("DialogPop");
			// Fields split at @, and rows end at \r\n, a lone \r or a lone \n. A quoted field
			// keeps @, a newline and a doubled quote (read as one quote), while a quote inside an
			// unquoted field stays as it is. The trailing "4@" yields an empty last field and no
			// extra row.
			List<List<string>> rows = pop.MyDecode("page@words\r\n1@\"Hi@there,\n\"\"Gigi\"\"\"\r2@plain\"quote\r\n3@a\n4@");
			Assert.Equal(new[] { "page", "words" }, rows[0]);
			Assert.Equal(new[] { "1", "Hi@there,\n\"Gigi\"" }, rows[1]);
			Assert.Equal(new[] { "2", "plain\"quote" }, rows[2]);
			Assert.Equal(new[] { "3", "a" }, rows[3]);
			Assert.Equal(new[] { "4", "" }, rows[4]);
			Assert.Equal(5, rows.Count);
		}
	}
}
