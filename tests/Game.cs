using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>A fresh start of the game for each test: an empty data folder and a new engine.</summary>
	public static class Game
	{
		public static void FreshStart()
		{
			string dir = Path.Combine(Path.GetTempPath(), "mermaid-tests", Guid.NewGuid().ToString("N"));
			Environment.SetEnvironmentVariable("MERMAID_DATA_PATH", dir);
			Engine.Reset();
			PlayerPrefs.Reload();
			GameData.Instance.loadDatas();
		}
	}
}
