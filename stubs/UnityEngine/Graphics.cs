// Plain stand-in for Unity's Graphics, GL and UnityEngine.Rendering.BlendMode. Nothing is drawn:
// SetRenderTarget makes the texture the active one, GL.Clear fills it, Blit copies pixels between
// render textures of the same size; the rest are no-ops.
using System;

namespace UnityEngine
{
	public static class Graphics
	{
		public static void SetRenderTarget(RenderTexture rt) { RenderTexture.active = rt; }
		public static void Blit(Texture source, RenderTexture dest)
		{
			Color32[] from = source is RenderTexture ? ((RenderTexture)source).m_Pixels : source is Texture2D ? ((Texture2D)source).m_Pixels : null;
			if (dest != null && from != null && from.Length == dest.m_Pixels.Length) Array.Copy(from, dest.m_Pixels, from.Length);
		}
		public static void Blit(Texture source, RenderTexture dest, Material mat) { Blit(source, dest); }
		public static void DrawTexture(Rect screenRect, Texture texture) { }
		public static void DrawTexture(Rect screenRect, Texture texture, Material mat) { }
	}

	public static class GL
	{
		/// <summary>Fills the active render texture with the colour when clearColor is set.</summary>
		public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor)
		{
			if (clearColor && RenderTexture.active != null) RenderTexture.active.Fill(backgroundColor);
		}
		public static void PushMatrix() { }
		public static void PopMatrix() { }
		public static void LoadPixelMatrix() { }
		public static void LoadPixelMatrix(float left, float right, float bottom, float top) { }
		public static void LoadOrtho() { }
	}
}

namespace UnityEngine.Rendering
{
	public enum BlendMode
	{
		Zero = 0, One = 1, DstColor = 2, SrcColor = 3, OneMinusDstColor = 4, SrcAlpha = 5,
		OneMinusSrcColor = 6, DstAlpha = 7, OneMinusDstAlpha = 8, SrcAlphaSaturate = 9, OneMinusSrcAlpha = 10
	}
}
