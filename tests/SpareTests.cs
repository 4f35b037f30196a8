/*
 * Tests two scenes outside the main flow: the dating page, which shows dress choices set before
 * boot and then moves to the map, and the template level, which counts as done only after every
 * tool has finished.
 */
using Player;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class SpareTests
	{
		[Fact]
		public void DatingPageShowsTheChoicesThenGoesToMap()
		{
			// The callback sets coat 2 and crown 3 before the page loads, which is why the texture
			// names read 2_1 and 3.
			Game.Boot("L6Dating", 1, () =>
			{
				DressData.Instance.setData("coat", 2);
				DressData.Instance.setData("crown", 3);
			});
			Bones2D.Armature model = Runner.Find("model").GetComponent<Bones2D.Armature>();
			Assert.Equal("L7Ceremony/Coat/2_1.png", model.GetTexture("ceremony_coat_1").name);
			Assert.Equal("L7Ceremony/Crown/3.png", Runner.Find("crown").GetComponent<SpriteRenderer>().sprite.name);
			Assert.NotNull(Runner.Find("tool3").GetComponent<LockIcon>());
			Runner.Wait(15);
			Assert.Equal("Map", Runner.Scene);
		}

		[Fact]
		public void TemplateLevelIsDoneWhenEveryToolIsFinished()
		{
			Game.Boot("LevelTemplate");
			Assert.Equal(0, Runner.Find("ToolsPlate").transform.localPosition.x, 1);
			UIController ui = Object.FindObjectOfType<UIController>();
			Runner.Drag("tool1", "DropZone_col");
			Runner.Drag("tool2", "PlaceZone_col");
			// Scrubbing only the first rubbish piece leaves the level unfinished; the second piece
			// plus four seconds completes it.
			Runner.Drag("tool3", "rubbish1", scrub: true);
			Assert.False(ui.isLevelDone);
			Runner.Drag("tool3", "rubbish2", scrub: true);
			Runner.Wait(4);
			Assert.True(ui.isLevelDone);
			Assert.NotNull(Runner.Find("particles_finishlevel"));
			Assert.True(Game.Logged("[audio] UI/magicfinish"));
		}
	}
}
