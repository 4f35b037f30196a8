// Plain stand-in for the game's art under Resources: the art is not in the repository, so each
// Sprite, Texture2D/Texture, AudioClip or Material asked for is a blank placeholder named after the
// last part of its path (64x64 transparent, 100 pixels a unit; clips last 1 s). Other types: null.
using System;

namespace UnityEngine
{
	internal static class Art
	{
		/// <summary>
		/// Any path gives a placeholder here, even one with no asset behind it; Unity's
		/// Resources.Load returns null for such a path.
		/// </summary>
		public static Object Make(string path, Type type)
		{
			string name = path.Substring(path.LastIndexOf('/') + 1);
			if (type == typeof(Sprite))
			{
				Texture2D t = new Texture2D(64, 64) { name = name };
				return Sprite.Create(t, new Rect(0, 0, 64, 64), new Vector2(0.5f, 0.5f), 100);
			}
			if (type == typeof(Texture2D) || type == typeof(Texture)) return new Texture2D(64, 64) { name = name };
			if (type == typeof(AudioClip)) return new AudioClip { name = name, length = 1 };
			if (type == typeof(Material)) return new Material((Shader)null) { name = name };
			return null;
		}
	}
}
