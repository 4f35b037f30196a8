// Plain stand-in for UnityEngine.SceneManagement and Resources. A scene change destroys every object
// not kept by DontDestroyOnLoad and asks the player's registry (SceneBuilder) to build the named scene.
// Resources.Load finds prefabs in the same registry (PrefabBuilder), text files under
// Assets/Resources copied beside the game, and gives a blank placeholder for art that is not there.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		public bool allowSceneActivation = true;
		public int priority;
	}

	public static class Resources
	{
		/// <summary>The player's registry of prefabs by path: builds the prefab (inside Engine.BuildAsset) or returns null.</summary>
		public static Func<string, GameObject> PrefabBuilder;
		/// <summary>Gives the art objects (sprites, textures, clips) named by Resources paths; set by the rendering stand-in.</summary>
		public static Func<string, Type, Object> ArtMaker;
		/// <summary>LoadAll for a folder: the player's list of asset names in it.</summary>
		public static Func<string, Type, Object[]> FolderLister;
		static Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();
		static Dictionary<string, Object> s_Art = new Dictionary<string, Object>();

		static Resources() { if (ArtMaker == null) ArtMaker = Art.Make; }

		public static string ResourcesFolder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type type)
		{
			if (type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				GameObject prefab = LoadPrefab(path);
				if (prefab != null)
					return typeof(Component).IsAssignableFrom(type) ? prefab.GetComponent(type) : prefab;
				if (type != typeof(Object)) return null;
			}
			if (type == typeof(Object) || type == typeof(TextAsset))
			{
				string file = Path.Combine(ResourcesFolder, path + ".txt");
				if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
				if (type == typeof(TextAsset)) return null;
			}
			string key = type.FullName + ":" + path;
			Object art;
			if (!s_Art.TryGetValue(key, out art) && ArtMaker != null)
			{
				art = ArtMaker(path, type);
				if (art != null) s_Art[key] = art;
			}
			return art;
		}
		static GameObject LoadPrefab(string path)
		{
			GameObject p;
			if (s_Prefabs.TryGetValue(path, out p) && p != null) return p;
			if (PrefabBuilder == null) return null;
			p = Engine.BuildAsset(() => PrefabBuilder(path));
			if (p != null) { p.name = Path.GetFileName(path); s_Prefabs[path] = p; }
			return p;
		}
		public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
		public static T[] LoadAll<T>(string path) where T : Object
		{
			Object[] all = LoadAll(path, typeof(T));
			List<T> l = new List<T>();
			foreach (Object o in all) if (o is T) l.Add((T)o);
			return l.ToArray();
		}
		public static Object[] LoadAll(string path, Type type) { return FolderLister == null ? new Object[0] : FolderLister(path, type); }
		public static void UnloadAsset(Object o) { }
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1 }; }
		internal static void Reset() { s_Prefabs.Clear(); s_Art.Clear(); }
	}

	public class TextAsset : Object
	{
		string m_Text;
		public TextAsset() { m_Text = ""; }
		public TextAsset(string text) { m_Text = text; }
		public string text { get { return m_Text; } }
		public byte[] bytes { get { return System.Text.Encoding.UTF8.GetBytes(m_Text); } }
		public override string ToString() { return m_Text; }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
		public bool IsValid() { return name != null; }
	}

	public enum LoadSceneMode { Single, Additive }

	public static class SceneManager
	{
		/// <summary>The player's registry of scenes: builds the named scene's objects; false when it has no such scene.</summary>
		public static Func<string, bool> SceneBuilder;
		/// <summary>Called after each scene change with the new scene's name.</summary>
		public static event Action<string> SceneChanged;
		static string s_Active = "";
		static AsyncOperation s_Pending;
		static string s_PendingName;

		static SceneManager()
		{
			Engine.EndOfFrame += () =>
			{
				if (s_Pending == null) return;
				AsyncOperation op = s_Pending;
				string name = s_PendingName;
				s_Pending = null;
				LoadScene(name);
				op.progress = 1;
				op.isDone = true;
			};
			Engine.ResetHandlers += () => { s_Pending = null; s_Active = ""; Resources.Reset(); };
		}

		public static Scene GetActiveScene() { return new Scene { name = s_Active }; }
		public static void LoadScene(string name)
		{
			Engine.ClearScene();
			s_Active = name;
			Debug.Output("[scene] " + name);
			bool found = false;
			Engine.Build(() => found = SceneBuilder != null && SceneBuilder(name));
			if (!found) Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
			if (SceneChanged != null) SceneChanged(name);
		}
		public static void LoadScene(int index) { LoadScene(index.ToString()); }
		/// <summary>Loads at the end of the frame; the operation is done from then on.</summary>
		public static AsyncOperation LoadSceneAsync(string name)
		{
			s_Pending = new AsyncOperation { progress = 0.1f };
			s_PendingName = name;
			return s_Pending;
		}
	}
}
