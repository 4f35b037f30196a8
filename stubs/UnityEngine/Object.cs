// Plain stand-in for UnityEngine.Object: destroyed objects compare equal to null, Instantiate clones
// a hierarchy with its serialized field values, Destroy takes effect at the end of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum HideFlags { None = 0, HideAndDontSave = 61 }

	public class Object
	{
		[NonSerialized] internal bool m_Destroyed;
		[NonSerialized] string m_Name = "";
		static int s_NextId = 1;
		[NonSerialized] int m_InstanceId = s_NextId++;
		[NonSerialized] public HideFlags hideFlags;

		public virtual string name { get { return m_Name; } set { m_Name = value ?? ""; } }
		public int GetInstanceID() { return m_InstanceId; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : (o == null && IsNull(this)); }
		public override int GetHashCode() { return m_InstanceId; }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object o) { Destroy(o, 0); }
		public static void Destroy(Object o, float t)
		{
			if (IsNull(o)) return;
			Engine.QueueDestroy(o, t);
		}
		public static void DestroyImmediate(Object o) { DestroyImmediate(o, false); }
		public static void DestroyImmediate(Object o, bool allowDestroyingAssets)
		{
			if (IsNull(o)) return;
			o.DestroyNow();
		}
		internal virtual void DestroyNow() { m_Destroyed = true; }

		public static void DontDestroyOnLoad(Object o)
		{
			GameObject go = o as GameObject ?? (o is Component ? ((Component)o).gameObject : null);
			// Marks the root even for a child, unlike Unity, which only accepts root GameObjects
			// and warns otherwise.
			if (go) go.transform.root.gameObject.m_DontDestroy = true;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			foreach (GameObject go in Engine.AllObjects())
			{
				// Returns the first object even when inactive, unlike Unity, which skips inactive
				// objects.
				if (typeof(T) == typeof(GameObject)) return go as T;
				if (!go.activeInHierarchy) continue;
				T c = go.GetComponent<T>();
				if (c) return c;
			}
			return null;
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Clone(original, null, false); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Engine.Clone(original, parent, false); }
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Engine.Clone(original, parent, worldPositionStays); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			T c = (T)Engine.Clone(original, null, false);
			Transform t = c is GameObject ? ((GameObject)(Object)c).transform : ((Component)(Object)c).transform;
			t.position = position;
			t.rotation = rotation;
			return c;
		}
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
		{
			T c = Instantiate(original, parent);
			Transform t = c is GameObject ? ((GameObject)(Object)c).transform : ((Component)(Object)c).transform;
			t.position = position;
			t.rotation = rotation;
			return c;
		}
		public static Object Instantiate(Object original) { return Engine.Clone(original, null, false); }
	}
}
