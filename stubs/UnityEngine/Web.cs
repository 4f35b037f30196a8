// Plain stand-in for Unity's WWW, used to read pictures from StreamingAssets. The art is not there:
// the texture is a blank placeholder named after the path under StreamingAssets; bytes and text are
// the file's if it exists, else empty. It is done one frame after it was made; error stays null.
using System;
using System.IO;

namespace UnityEngine
{
	public class WWW : IDisposable, Engine.IWait
	{
		readonly string m_Path;
		readonly int m_Frame;
		readonly string m_Name;
		byte[] m_Bytes;

		public WWW(string url)
		{
			this.url = url;
			m_Frame = Engine.frameCount;
			string path = url.StartsWith("file://") ? url.Substring(7) : url;
			m_Path = path;
			string root = Application.streamingAssetsPath + "/";
			m_Name = path.StartsWith(root) ? path.Substring(root.Length) : path;
		}

		public string url { get; private set; }
		public string error { get { return null; } }
		public bool isDone { get { return Engine.frameCount > m_Frame; } }
		bool Engine.IWait.IsDone { get { return isDone; } }
		public float progress { get { return isDone ? 1 : 0; } }

		public byte[] bytes
		{
			get
			{
				if (m_Bytes == null) m_Bytes = File.Exists(m_Path) ? File.ReadAllBytes(m_Path) : new byte[0];
				return m_Bytes;
			}
		}
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
		/// <summary>A new blank 64x64 placeholder each time, as Unity makes a new texture on each call.</summary>
		public Texture2D texture { get { return new Texture2D(64, 64) { name = m_Name }; } }
		public Texture2D textureNonReadable { get { return texture; } }
		public void Dispose() { }
	}
}
