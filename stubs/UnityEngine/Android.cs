// Plain stand-in for Unity's AndroidJavaObject: there is no Java side; an object answers the static
// fields set on it (by the SDK stand-in) and the default value for others.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject : System.IDisposable
	{
		readonly string m_ClassName;
		readonly Dictionary<string, object> m_Statics = new Dictionary<string, object>();
		public AndroidJavaObject(string className, params object[] args) { m_ClassName = className; }
		public T GetStatic<T>(string fieldName)
		{
			object v;
			return m_Statics.TryGetValue(fieldName, out v) && v is T ? (T)v : default(T);
		}
		public void SetStatic<T>(string fieldName, T value) { m_Statics[fieldName] = value; }
		public void Dispose() { }
		public override string ToString() { return m_ClassName; }
	}
}
