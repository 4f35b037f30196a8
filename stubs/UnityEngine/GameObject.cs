// Plain stand-in for UnityEngine.GameObject: a named node with components, active state, tag and layer.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> m_Components = new List<Component>();
		[NonSerialized] internal bool m_ActiveSelf = true;
		[NonSerialized] internal bool m_DontDestroy;
		[NonSerialized] internal bool m_IsAsset;
		[NonSerialized] Transform m_Transform;
		/// <summary>
		/// A plain field here, so any string is accepted, unlike Unity, which throws UnityException
		/// when the tag is not defined.
		/// </summary>
		[NonSerialized] public string tag = "Untagged";
		[NonSerialized] public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		public GameObject(string name, params Type[] components) : this(name, false)
		{
			foreach (Type t in components) AddComponent(t);
		}
		GameObject(string name, bool rect)
		{
			this.name = name;
			m_IsAsset = Engine.BuildingAsset;
			m_Transform = rect ? new RectTransform() : new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			Engine.Register(this);
		}
		internal static GameObject CreateRect(string name) { return new GameObject(name, true); }

		public Transform transform { get { return m_Transform; } }
		internal void SetTransform(Transform t) { m_Transform = t; }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public bool activeInHierarchy
		{
			get
			{
				if (m_Destroyed) return false;
				for (Transform t = m_Transform; t != null; t = t.parent)
					if (!t.gameObject.m_ActiveSelf) return false;
				return true;
			}
		}
		public bool CompareTag(string t) { return tag == t; }

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			bool was = activeInHierarchy;
			m_ActiveSelf = value;
			bool now = activeInHierarchy;
			if (was != now) Engine.OnActiveChanged(this, now);
		}

		public Component AddComponent(Type type) { return Engine.AddComponent(this, type); }
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components) if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(string type)
		{
			foreach (Component c in m_Components) if (c.GetType().Name == type && !c.m_Destroyed) return c;
			return null;
		}
		public T[] GetComponents<T>()
		{
			List<T> l = new List<T>();
			foreach (Component c in m_Components) if (c is T && !c.m_Destroyed) l.Add((T)(object)c);
			return l.ToArray();
		}
		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> l = new List<T>();
			Collect(m_Transform, l, includeInactive);
			return l.ToArray();
		}
		static void Collect<T>(Transform t, List<T> l, bool includeInactive)
		{
			if (!includeInactive && !t.gameObject.activeInHierarchy) return;
			foreach (Component c in t.gameObject.m_Components) if (c is T && !c.m_Destroyed) l.Add((T)(object)c);
			for (int i = 0; i < t.childCount; i++) Collect(t.GetChild(i), l, includeInactive);
		}
		/// <summary>
		/// Inactive objects are not skipped in this stub, unlike Unity, whose GetComponentInParent
		/// only returns components on active GameObjects by default.
		/// </summary>
		public T GetComponentInParent<T>()
		{
			for (Transform t = m_Transform; t != null; t = t.parent)
			{
				T c = t.gameObject.GetComponent<T>();
				if (c != null && !(c is Object && !(Object)(object)c)) return c;
			}
			return default(T);
		}

		public void SendMessage(string method) { SendMessage(method, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string method, object value) { SendMessage(method, value, SendMessageOptions.RequireReceiver); }
		/// <summary>
		/// The options are ignored and a missing receiver gives no error here, unlike Unity, which
		/// logs an error under RequireReceiver.
		/// </summary>
		public void SendMessage(string method, object value, SendMessageOptions options)
		{
			foreach (Component c in m_Components.ToArray())
			{
				if (c.m_Destroyed || !(c is MonoBehaviour)) continue;
				Engine.CallMethod(c, method, value);
			}
		}
		public void BroadcastMessage(string method, object value)
		{
			foreach (MonoBehaviour b in GetComponentsInChildren<MonoBehaviour>()) Engine.CallMethod(b, method, value);
		}

		public static GameObject Find(string path) { return Engine.Find(path); }
		public static GameObject FindGameObjectWithTag(string tag)
		{
			if (!Engine.Tags.Contains(tag)) throw new UnityException("Tag: " + tag + " is not defined.");
			foreach (GameObject go in Engine.AllObjects()) if (go.tag == tag && go.activeInHierarchy) return go;
			return null;
		}
		/// <summary>
		/// An undefined tag gives an empty array in this stub, unlike Unity, which throws
		/// UnityException as FindGameObjectWithTag does.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> l = new List<GameObject>();
			foreach (GameObject go in Engine.AllObjects()) if (go.tag == tag && go.activeInHierarchy) l.Add(go);
			return l.ToArray();
		}

		internal override void DestroyNow()
		{
			if (m_Destroyed) return;
			Engine.DestroyGameObject(this);
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class UnityException : Exception
	{
		public UnityException(string message) : base(message) { }
	}
}
