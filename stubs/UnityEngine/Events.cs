// Plain stand-in for UnityEngine.Events: UnityEvent keeps the listeners the Inspector would hold
// (persistent: a target object and a method name, with an optional fixed argument) and the ones the
// scripts add at run time. Instantiate copies the persistent ones onto the clones.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	[Serializable]
	public abstract class UnityEventBase
	{
		internal class Persistent
		{
			public Object target;
			public string method;
			public object argument;
			public bool hasArgument;
		}
		[NonSerialized] internal List<Persistent> m_Persistent = new List<Persistent>();
		[NonSerialized] internal List<Delegate> m_Calls = new List<Delegate>();

		/// <summary>A listener as the Inspector holds it: the method is called by name on the target.</summary>
		public void AddPersistentListener(Object target, string method) { m_Persistent.Add(new Persistent { target = target, method = method }); }
		/// <summary>A listener with the Inspector's fixed argument.</summary>
		public void AddPersistentListener(Object target, string method, object argument) { m_Persistent.Add(new Persistent { target = target, method = method, argument = argument, hasArgument = true }); }
		public int GetPersistentEventCount() { return m_Persistent.Count; }
		public void RemoveAllListeners() { m_Calls.Clear(); }

		protected void InvokeAll(object[] args)
		{
			foreach (Persistent p in m_Persistent.ToArray())
			{
				if (!p.target) continue;
				object[] a = p.hasArgument ? new[] { p.argument } : args;
				MethodInfo m = FindMethod(p.target.GetType(), p.method, a.Length);
				if (m == null) m = FindMethod(p.target.GetType(), p.method, 0);
				if (m == null) { Debug.LogError("UnityEvent: no method " + p.method + " on " + p.target); continue; }
				try { m.Invoke(p.target, m.GetParameters().Length == 0 ? null : a); }
				catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			}
			// Runtime listeners run through DynamicInvoke, so an exception they throw arrives
			// wrapped in TargetInvocationException, unlike Unity, which calls the delegate
			// directly and lets the original exception pass.
			foreach (Delegate d in m_Calls.ToArray()) d.DynamicInvoke(args);
		}
		static MethodInfo FindMethod(Type t, string name, int args)
		{
			for (; t != null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == args) return m;
			return null;
		}

		internal UnityEventBase CloneRemapped(Dictionary<Object, Object> map)
		{
			UnityEventBase n = (UnityEventBase)Activator.CreateInstance(GetType(), true);
			foreach (Persistent p in m_Persistent)
				n.m_Persistent.Add(new Persistent { target = (Object)Engine.RemapObject(p.target, map), method = p.method, argument = Engine.RemapObject(p.argument, map), hasArgument = p.hasArgument });
			return n;
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { m_Calls.Add(call); }
		public void RemoveListener(UnityAction call) { m_Calls.Remove(call); }
		public void Invoke() { InvokeAll(new object[0]); }
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { m_Calls.Add(call); }
		public void RemoveListener(UnityAction<T0> call) { m_Calls.Remove(call); }
		public void Invoke(T0 arg0) { InvokeAll(new object[] { arg0 }); }
	}

	[Serializable]
	public class UnityEvent<T0, T1> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1> call) { m_Calls.Add(call); }
		public void RemoveListener(UnityAction<T0, T1> call) { m_Calls.Remove(call); }
		public void Invoke(T0 arg0, T1 arg1) { InvokeAll(new object[] { arg0, arg1 }); }
	}
}
