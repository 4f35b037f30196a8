// Plain stand-in for the Unity player loop: keeps the scene's objects, sends the messages (Awake,
// OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy), runs coroutines and Invoke, clones
// hierarchies for Instantiate and applies Destroy at the end of the frame. The console player and the
// tests step it with Engine.Step.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class Engine
	{
		internal interface IWait { bool IsDone { get; } }

		internal class Invocation
		{
			public string method;
			public float at, rate;
			public Invocation(string method, float delay, float rate) { this.method = method; at = Time.time + delay; this.rate = rate; }
		}

		static List<GameObject> s_Objects = new List<GameObject>();
		static List<Transform> s_Roots = new List<Transform>();
		static List<KeyValuePair<Object, float>> s_DestroyQueue = new List<KeyValuePair<Object, float>>();
		static List<MonoBehaviour> s_PendingAwake;
		static Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();
		public static readonly HashSet<string> Tags = new HashSet<string> { "Untagged", "MainCamera", "Player", "EditorOnly", "Respawn", "Finish", "GameController", "UI" };
		/// <summary>Called after the scripts' Update each frame (DOTween, animations).</summary>
		public static event Action Updaters;
		/// <summary>Called at the end of each frame, after the destroys (scene loads).</summary>
		internal static event Action EndOfFrame;
		/// <summary>Tells whether other stand-ins still have timed work under way.</summary>
		public static event Func<bool> Busy;
		internal static bool BuildingAsset;
		public static int frameCount;

		// --- building scenes and prefabs ---
		/// <summary>Objects created inside build get their Awake/OnEnable only when it returns, as a scene's do after loading.</summary>
		public static void Build(Action build)
		{
			List<MonoBehaviour> outer = s_PendingAwake;
			s_PendingAwake = new List<MonoBehaviour>();
			try { build(); }
			finally
			{
				List<MonoBehaviour> pending = s_PendingAwake;
				s_PendingAwake = outer;
				foreach (MonoBehaviour b in pending) Wake(b);
			}
		}
		/// <summary>Builds a prefab: its objects stay out of the scene and get no messages.</summary>
		public static GameObject BuildAsset(Func<GameObject> build)
		{
			bool was = BuildingAsset;
			BuildingAsset = true;
			try { return build(); }
			finally { BuildingAsset = was; }
		}

		internal static void Register(GameObject go)
		{
			if (go.m_IsAsset) return;
			s_Objects.Add(go);
			s_Roots.Add(go.transform);
		}
		internal static void AddRoot(Transform t) { if (!t.gameObject.m_IsAsset && !t.gameObject.m_Destroyed) s_Roots.Add(t); }
		internal static void RemoveRoot(Transform t) { s_Roots.Remove(t); }
		internal static void SetAsset(Transform t, bool asset)
		{
			t.gameObject.m_IsAsset = asset;
			if (asset) { s_Objects.Remove(t.gameObject); s_Roots.Remove(t); }
			else if (!s_Objects.Contains(t.gameObject)) s_Objects.Add(t.gameObject);
			foreach (Transform c in t.m_Children) SetAsset(c, asset);
		}
		public static IEnumerable<GameObject> AllObjects() { return s_Objects.Where(o => !o.m_Destroyed).ToArray(); }
		public static IEnumerable<Transform> Roots() { return s_Roots.Where(o => !o.m_Destroyed).ToArray(); }

		internal static GameObject Find(string path)
		{
			if (path.StartsWith("/"))
			{
				string[] parts = path.Substring(1).Split(new[] { '/' }, 2);
				foreach (Transform r in Roots())
				{
					if (r.gameObject.name != parts[0] || !r.gameObject.activeInHierarchy) continue;
					Transform t = parts.Length > 1 ? r.Find(parts[1]) : r;
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			string[] p = path.Split(new[] { '/' }, 2);
			foreach (GameObject go in AllObjects())
			{
				if (go.name != p[0] || !go.activeInHierarchy) continue;
				Transform t = p.Length > 1 ? go.transform.Find(p[1]) : go.transform;
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}

		// --- components and messages ---
		internal static Component AddComponent(GameObject go, Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (go.GetComponent(r.m_Type0) == null) AddComponent(go, r.m_Type0);
			if (typeof(Transform).IsAssignableFrom(type))
			{
				if (type.IsInstanceOfType(go.transform)) return go.transform;
				ReplaceTransform(go, (Transform)Activator.CreateInstance(type));
				return go.transform;
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = go;
			go.m_Components.Add(c);
			if (!go.m_IsAsset && c is MonoBehaviour)
			{
				if (s_PendingAwake != null) s_PendingAwake.Add((MonoBehaviour)c);
				else Wake((MonoBehaviour)c);
			}
			return c;
		}
		static void ReplaceTransform(GameObject go, Transform n)
		{
			Transform o = go.transform;
			n.m_GameObject = go;
			n.localPosition = o.localPosition; n.localRotation = o.localRotation; n.localScale = o.localScale;
			n.m_Parent = o.m_Parent;
			if (o.m_Parent != null) o.m_Parent.m_Children[o.m_Parent.m_Children.IndexOf(o)] = n;
			else if (s_Roots.Contains(o)) s_Roots[s_Roots.IndexOf(o)] = n;
			foreach (Transform c in o.m_Children) { c.m_Parent = n; n.m_Children.Add(c); }
			go.m_Components[go.m_Components.IndexOf(o)] = n;
			go.SetTransform(n);
		}

		static void Wake(MonoBehaviour b)
		{
			if (b.m_Destroyed || b.m_Awoken || !b.gameObject.activeInHierarchy) return;
			b.m_Awoken = true;
			Send(b, "Awake");
			if (b.enabled && b.gameObject.activeInHierarchy && !b.m_Destroyed) { b.m_EnabledCalled = true; Send(b, "OnEnable"); }
		}

		internal static void OnActiveChanged(GameObject go, bool active)
		{
			if (go.m_IsAsset) return;
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			CollectChanged(go.transform, list, true);
			foreach (MonoBehaviour b in list)
			{
				if (b.m_Destroyed) continue;
				if (active)
				{
					if (!b.m_Awoken) Wake(b);
					else if (b.enabled && !b.m_EnabledCalled && b.gameObject.activeInHierarchy) { b.m_EnabledCalled = true; Send(b, "OnEnable"); }
				}
				else
				{
					b.StopAllCoroutines();
					if (b.m_EnabledCalled) { b.m_EnabledCalled = false; Send(b, "OnDisable"); }
				}
			}
		}
		static void CollectChanged(Transform t, List<MonoBehaviour> list, bool first)
		{
			if (!first && !t.gameObject.m_ActiveSelf) return;
			foreach (Component c in t.gameObject.m_Components.ToArray()) if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
			foreach (Transform ch in t.m_Children.ToArray()) CollectChanged(ch, list, false);
		}

		internal static void OnEnabledChanged(Behaviour b)
		{
			MonoBehaviour m = b as MonoBehaviour;
			if (m == null || m.m_Destroyed || m.gameObject.m_IsAsset || !m.gameObject.activeInHierarchy) return;
			if (!m.m_Awoken) { if (m.enabled) Wake(m); return; }
			if (m.enabled && !m.m_EnabledCalled) { m.m_EnabledCalled = true; Send(m, "OnEnable"); }
			else if (!m.enabled && m.m_EnabledCalled) { m.m_EnabledCalled = false; Send(m, "OnDisable"); }
		}

		static MethodInfo FindMethod(Type type, string name, int args)
		{
			string key = type.FullName + "|" + name + "|" + args;
			MethodInfo m;
			if (s_Methods.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (mi.Name != name || mi.IsGenericMethod) continue;
					int n = mi.GetParameters().Length;
					if (n == args || (args < 0 && n <= 1)) { m = mi; break; }
				}
				if (m != null) break;
			}
			s_Methods[key] = m;
			return m;
		}

		internal static object Send(MonoBehaviour b, string message)
		{
			MethodInfo m = FindMethod(b.GetType(), message, 0);
			if (m == null) return null;
			object r = Invoke(m, b, null);
			if (r is IEnumerator && b && b.gameObject.activeInHierarchy) b.StartCoroutine((IEnumerator)r);
			return r;
		}

		/// <summary>Calls a method by name with no argument or one (SendMessage, Invoke).</summary>
		internal static object CallMethod(Component c, string method, object arg)
		{
			MethodInfo m = FindMethod(c.GetType(), method, -1);
			if (m == null) return null;
			ParameterInfo[] ps = m.GetParameters();
			if (ps.Length == 1 && arg != null && !ps[0].ParameterType.IsInstanceOfType(arg)) return null;
			return Invoke(m, c, ps.Length == 0 ? null : new[] { arg });
		}

		static object Invoke(MethodInfo m, object target, object[] args)
		{
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
		}

		// --- destroying ---
		internal static void QueueDestroy(Object o, float t) { s_DestroyQueue.Add(new KeyValuePair<Object, float>(o, Time.time + t)); }

		internal static void DestroyGameObject(GameObject go)
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (MonoBehaviour b in go.GetComponentsInChildren<MonoBehaviour>(true)) list.Add(b);
			foreach (MonoBehaviour b in list)
			{
				b.StopAllCoroutines();
				b.CancelInvoke();
				if (b.m_EnabledCalled) { b.m_EnabledCalled = false; Send(b, "OnDisable"); }
			}
			foreach (MonoBehaviour b in list) if (b.m_Awoken) Send(b, "OnDestroy");
			Transform t = go.transform;
			if (t.m_Parent != null) t.m_Parent.m_Children.Remove(t);
			else s_Roots.Remove(t);
			MarkDestroyed(t);
		}
		static void MarkDestroyed(Transform t)
		{
			foreach (Transform c in t.m_Children.ToArray()) MarkDestroyed(c);
			foreach (Component c in t.gameObject.m_Components) c.m_Destroyed = true;
			t.gameObject.m_Destroyed = true;
			s_Objects.Remove(t.gameObject);
		}

		internal static void DestroyComponent(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null)
			{
				b.StopAllCoroutines();
				b.CancelInvoke();
				if (b.m_EnabledCalled) { b.m_EnabledCalled = false; Send(b, "OnDisable"); }
				if (b.m_Awoken) Send(b, "OnDestroy");
			}
			c.m_Destroyed = true;
			c.gameObject.m_Components.Remove(c);
		}

		/// <summary>Destroys every scene object that is not kept by DontDestroyOnLoad (a scene change).</summary>
		public static void ClearScene()
		{
			foreach (Transform r in Roots()) if (!r.gameObject.m_DontDestroy) DestroyGameObject(r.gameObject);
		}

		// --- cloning (Instantiate) ---
		internal static Object Clone(Object original, Transform parent, bool worldPositionStays)
		{
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<MonoBehaviour> pending = new List<MonoBehaviour>();
			bool wasAsset = BuildingAsset;
			BuildingAsset = false;
			GameObject copy;
			try { copy = CloneTree(src.transform, map).gameObject; }
			finally { BuildingAsset = wasAsset; }
			copy.name = src.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> kv in map)
			{
				if (!(kv.Key is Component) || kv.Key is Transform) continue;
				CopyFields(kv.Key, kv.Value, map);
				if (kv.Value is MonoBehaviour) pending.Add((MonoBehaviour)kv.Value);
			}
			if (parent != null) copy.transform.SetParent(parent, worldPositionStays);
			if (BuildingAsset) SetAsset(copy.transform, true);
			else if (s_PendingAwake != null) s_PendingAwake.AddRange(pending);
			else foreach (MonoBehaviour b in pending) Wake(b);
			return original is GameObject ? copy : map[original];
		}

		static Transform CloneTree(Transform src, Dictionary<Object, Object> map)
		{
			GameObject sgo = src.gameObject;
			GameObject go = src is RectTransform ? GameObject.CreateRect(sgo.name) : new GameObject(sgo.name);
			go.m_ActiveSelf = sgo.m_ActiveSelf;
			go.tag = sgo.tag;
			go.layer = sgo.layer;
			map[sgo] = go;
			Transform t = go.transform;
			map[src] = t;
			t.localPosition = src.localPosition; t.localRotation = src.localRotation; t.localScale = src.localScale;
			if (src is RectTransform)
			{
				RectTransform a = (RectTransform)src, b = (RectTransform)t;
				b.sizeDelta = a.sizeDelta; b.pivot = a.pivot; b.anchorMin = a.anchorMin; b.anchorMax = a.anchorMax;
			}
			foreach (Component c in sgo.m_Components)
			{
				if (c is Transform) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.m_GameObject = go;
				go.m_Components.Add(n);
				if (c is Behaviour) ((Behaviour)n).SetEnabledQuiet(((Behaviour)c).enabled);
				map[c] = n;
			}
			foreach (Transform ch in src.m_Children)
			{
				Transform nc = CloneTree(ch, map);
				s_Roots.Remove(nc);
				nc.m_Parent = t;
				t.m_Children.Add(nc);
			}
			return t;
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
			{
				bool engine = t.Assembly == typeof(Engine).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					// Readonly instance fields pass this filter and are copied to the clone;
					// Unity's serializer skips readonly fields, so in Unity the copy keeps the
					// value that its constructor or initializer set.
					if (!engine && !f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
					if (f.Name.Contains("k__BackingField") && !engine) continue;
					f.SetValue(to, CopyValue(f.GetValue(from), map));
				}
			}
		}

		static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			// A null field stays null in the copy; Unity's serializer instead gives a null field
			// of a serializable class, list or array a new empty instance.
			if (v == null) return null;
			Object o = v as Object;
			if (o != null) { Object m; return map.TryGetValue(o, out m) ? m : v; }
			Type type = v.GetType();
			if (type.IsPrimitive || type.IsEnum || v is string || type.IsValueType) return v;
			if (v is Events.UnityEventBase) return ((Events.UnityEventBase)v).CloneRemapped(map);
			if (v is Array)
			{
				Array a = (Array)v;
				Array n = Array.CreateInstance(type.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
				return n;
			}
			if (v is IList && type.IsGenericType)
			{
				IList n = (IList)Activator.CreateInstance(type);
				foreach (object e in (IList)v) n.Add(CopyValue(e, map));
				return n;
			}
			if (type.IsDefined(typeof(SerializableAttribute), false))
			{
				object n = RuntimeHelpers.GetUninitializedObject(type);
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					f.SetValue(n, CopyValue(f.GetValue(v), map));
				return n;
			}
			// Any other reference, such as a Dictionary or an instance of a class without
			// [Serializable], ends up shared by the original and the copy; Unity does not
			// serialize these, so its copy keeps whatever value the new object was constructed
			// with.
			return v;
		}
		internal static object RemapObject(object target, Dictionary<Object, Object> map)
		{
			Object o = target as Object;
			Object m;
			return o != null && map.TryGetValue(o, out m) ? m : target;
		}

		// --- the frame ---
		/// <summary>Runs one frame of dt seconds (real time; scaled by Time.timeScale for the game).</summary>
		public static void Step(float dt)
		{
			frameCount++;
			Time.Advance(dt);
			List<MonoBehaviour> all = Behaviours();
			foreach (MonoBehaviour b in all)
			{
				if (b.m_Started || !b.m_Awoken || !Live(b)) continue;
				b.m_Started = true;
				Send(b, "Start");
			}
			foreach (MonoBehaviour b in all) if (b.m_Started && Live(b)) Send(b, "Update");
			foreach (MonoBehaviour b in Behaviours())
			{
				if (b.m_Destroyed || !b.gameObject.activeInHierarchy) continue;
				foreach (Invocation i in b.m_Invokes.ToArray())
				{
					if (Time.time < i.at || !b.m_Invokes.Contains(i)) continue;
					if (i.rate > 0) i.at += i.rate; else b.m_Invokes.Remove(i);
					CallMethod(b, i.method, null);
				}
				RunCoroutines(b, false);
			}
			if (Updaters != null) Updaters();
			foreach (MonoBehaviour b in Behaviours()) if (b.m_Started && Live(b)) Send(b, "LateUpdate");
			foreach (MonoBehaviour b in Behaviours()) if (!b.m_Destroyed) RunCoroutines(b, true);
			foreach (KeyValuePair<Object, float> d in s_DestroyQueue.ToArray())
			{
				if (d.Value > Time.time) continue;
				s_DestroyQueue.Remove(d);
				if (d.Key) d.Key.DestroyNow();
			}
			if (EndOfFrame != null) EndOfFrame();
		}
		static bool Live(MonoBehaviour b) { return !b.m_Destroyed && b.enabled && b.gameObject.activeInHierarchy; }
		static void RunCoroutines(MonoBehaviour b, bool endOfFrame)
		{
			foreach (Coroutine c in b.m_Coroutines.ToArray()) if (c.Ready(endOfFrame)) c.Step();
		}
		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> l = new List<MonoBehaviour>();
			foreach (GameObject go in s_Objects.ToArray())
				foreach (Component c in go.m_Components.ToArray())
					if (c is MonoBehaviour) l.Add((MonoBehaviour)c);
			return l;
		}

		/// <summary>True while coroutines, invokes, destroys or other stand-ins' timed work are pending.</summary>
		public static bool HasPendingWork()
		{
			if (s_DestroyQueue.Count > 0) return true;
			foreach (MonoBehaviour b in Behaviours())
				if (!b.m_Destroyed && b.gameObject.activeInHierarchy && (b.m_Coroutines.Count > 0 || b.m_Invokes.Count > 0)) return true;
			if (Busy != null) foreach (Func<bool> f in Busy.GetInvocationList()) if (f()) return true;
			return false;
		}

		/// <summary>Forgets every object, as a new start of the player (tests).</summary>
		public static void Reset()
		{
			foreach (Transform r in Roots()) DestroyGameObject(r.gameObject);
			s_Objects.Clear();
			s_Roots.Clear();
			s_DestroyQueue.Clear();
			Time.Reset();
			if (ResetHandlers != null) ResetHandlers();
		}
		/// <summary>Stand-ins with static state clear it here.</summary>
		public static event Action ResetHandlers;
	}
}
