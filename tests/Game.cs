using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Player;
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
			// A GUID-named folder under the temp path gives every test its own empty save. Sharing
			// it is why parallel runs are disabled for the whole assembly: the variable and the
			// statics below are process-wide.
			string dir = Path.Combine(Path.GetTempPath(), "mermaid-tests", Guid.NewGuid().ToString("N"));
			Environment.SetEnvironmentVariable("MERMAID_DATA_PATH", dir);
			// The path is set before the restart, so the prefs reload and the three loads below
			// all use the new folder.
			Restart();
			GameData.Instance.loadDatas();
			UnlockManager.instance.loadData();
			DressData.Instance.initData(true);
		}

		/// <summary>A new start of the game on the same save: new engine, prefs read again, no event listeners, a new GameData (its MayNext and rate-us count live in memory).</summary>
		public static void Restart()
		{
			Engine.Reset();
			Application.QuitRequested = false;
			AudioListener.volume = 1;
			PlayerPrefs.Reload();
			// Clearing the static instance makes the next GameData.Instance a new object, so
			// in-memory state such as MayNext is not carried over.
			typeof(GameData).GetField("m_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
			((System.Collections.IDictionary)typeof(Messenger).GetField("m_listeners", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
		}

		/// <summary>A fresh start at a scene, as the player's command line does: setUp (choices of earlier levels) first, then the scene runs until idle or for at most run seconds.</summary>
		public static void Boot(string scene, float run = 20, Action setUp = null)
		{
			FreshStart();
			if (setUp != null) setUp();
			// Echo is on whenever the variable exists, whatever its value.
			Runner.Echo = Environment.GetEnvironmentVariable("MERMAID_ECHO") != null;
			Runner.Boot(scene, run);
		}

		/// <summary>The test's own purchase: the billing stand-in reports it paid, as the store would after a real payment.</summary>
		public static void Buy(string iapId)
		{
			PluginManager.Instance.TestCompletePurchase(iapId);
			Runner.RunUntilIdle();
		}

		public static bool Logged(string text) { return Runner.Log.Any(l => l.Contains(text)); }

		/// <summary>No script threw while the test ran.</summary>
		public static void NoErrors()
		{
			// Only lines that begin with these prefixes count as errors.
			Assert.DoesNotContain(Runner.Log, l => l.StartsWith("Exception:") || l.StartsWith("Error:"));
		}
	}
}
