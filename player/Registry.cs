// The player's registry of scenes and prefabs, as the Unity project's scene and prefab files were:
// each builder creates the objects the scripts look up or bind, their field values, and the
// UnityEvent listeners the Inspector would hold. Builders are static methods marked [Scene] or [Prefab].
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Player
{
	[AttributeUsage(AttributeTargets.Method)]
	public class SceneAttribute : Attribute
	{
		public string name;
		public SceneAttribute(string name) { this.name = name; }
	}

	[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
	public class PrefabAttribute : Attribute
	{
		public string path;
		public PrefabAttribute(string path) { this.path = path; }
	}

	public static class Registry
	{
		static Dictionary<string, MethodInfo> s_Scenes, s_Prefabs;
		/// <summary>Resources.LoadAll folders: name prefixes and counts of the blank sprites in each.</summary>
		public static readonly Dictionary<string, Dictionary<string, int>> Folders = new Dictionary<string, Dictionary<string, int>>();

		public static void Install()
		{
			if (s_Scenes == null)
			{
				s_Scenes = new Dictionary<string, MethodInfo>();
				s_Prefabs = new Dictionary<string, MethodInfo>();
				foreach (Type t in typeof(Registry).Assembly.GetTypes())
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
					{
						foreach (SceneAttribute a in m.GetCustomAttributes<SceneAttribute>()) s_Scenes[a.name] = m;
						foreach (PrefabAttribute a in m.GetCustomAttributes<PrefabAttribute>()) s_Prefabs[a.path] = m;
					}
			}
			SceneManager.SceneBuilder = name =>
			{
				MethodInfo m;
				if (!s_Scenes.TryGetValue(name, out m)) return false;
				m.Invoke(null, null);
				return true;
			};
			Resources.PrefabBuilder = path =>
			{
				MethodInfo m;
				if (!s_Prefabs.TryGetValue(path, out m)) return null;
				return (GameObject)m.Invoke(null, m.GetParameters().Length == 1 ? new object[] { path } : null);
			};
			Resources.FolderLister = (path, type) =>
			{
				Dictionary<string, int> f;
				if (!Folders.TryGetValue(path, out f)) return new UnityEngine.Object[0];
				List<UnityEngine.Object> l = new List<UnityEngine.Object>();
				foreach (KeyValuePair<string, int> kv in f)
					for (int i = 1; i <= kv.Value; i++) l.Add(Resources.Load(path + "/" + kv.Key + i, typeof(Sprite)));
				return l.Where(o => o != null).ToArray();
			};
		}
	}
}
