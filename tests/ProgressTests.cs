using UnityEngine;
using Xunit;

namespace Tests
{
	public class ProgressTests
	{
		[Fact]
		public void CompletedLevelIsSavedAndReloaded()
		{
			Game.FreshStart();
			Assert.Equal(1, GameData.Instance.MaxCompleteLevel);
			GameData.Instance.setCharacterPosition(3);
			PlayerPrefs.Reload();
			GameData.Instance.loadDatas();
			Assert.Equal(4, GameData.Instance.MaxCompleteLevel);
			Assert.Equal(3, GameData.Instance.CharacterSitLevelId);
		}
	}
}
