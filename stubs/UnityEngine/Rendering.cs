// Plain stand-in for Unity's camera, screen, input, art objects, renderers, 2D colliders and physics
// queries. Nothing is drawn: a 1024x768 screen, Camera.main orthographic at the centre, 100 pixels a
// world unit. The player sets the pointer through Input.SetPointer.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Nothing outside this stub changes the screen size, so every pixel conversion below assumes
	/// 1024 by 768.
	/// </summary>
	public static class Screen
	{
		public static int width = 1024;
		public static int height = 768;
	}

	public enum KeyCode { None = 0, Escape = 27, Space = 32, Return = 13, Mouse0 = 323 }

	public static class Input
	{
		static Vector3 s_Mouse;
		static bool s_Down;
		static HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();
		static int s_KeyFrame = -1;
		public static Vector3 mousePosition { get { return s_Mouse; } }
		/// <summary>
		/// Always 0 in this stub, unlike Unity, which counts the current touches, so only mouse
		/// input ever arrives.
		/// </summary>
		public static int touchCount { get { return 0; } }
		/// <summary>
		/// Only button 0 is known here; Unity also reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && s_Down; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && s_Down && s_DownFrame == Engine.frameCount; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !s_Down && s_UpFrame == Engine.frameCount; }
		public static bool GetKeyDown(KeyCode key) { return s_KeyFrame == Engine.frameCount && s_KeysDown.Contains(key); }
		static int s_DownFrame = -1, s_UpFrame = -1;
		/// <summary>The player's pointer: screen position and whether the button is held (from the next frame on).</summary>
		public static void SetPointer(Vector2 screen, bool down)
		{
			if (down && !s_Down) s_DownFrame = Engine.frameCount + 1;
			if (!down && s_Down) s_UpFrame = Engine.frameCount + 1;
			s_Mouse = screen;
			s_Down = down;
		}
		/// <summary>The player's key press: GetKeyDown answers true during the next frame.</summary>
		public static void PressKey(KeyCode key)
		{
			s_KeysDown.Clear();
			s_KeysDown.Add(key);
			s_KeyFrame = Engine.frameCount + 1;
		}
	}

	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class Camera : Behaviour
	{
		public const float PixelsPerUnit = 100;
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.AllObjects())
					if (go.tag == "MainCamera" && go.activeInHierarchy) { Camera c = go.GetComponent<Camera>(); if (c && c.enabled) return c; }
				return null;
			}
		}
		public bool orthographic = true;
		public float orthographicSize = 3.84f;
		public int cullingMask = -1;
		public CameraClearFlags clearFlags = CameraClearFlags.SolidColor;
		public Color backgroundColor = Color.black;
		public RenderTexture targetTexture;
		public float depth;
		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }
		float Scale { get { return Screen.height / (2 * orthographicSize); } }

		/// <summary>
		/// Ignores the orthographic flag and the camera's rotation: always an unrotated
		/// orthographic mapping, which Unity gives only for such a camera.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) / Scale, c.y + (p.y - Screen.height / 2f) / Scale, c.z + p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) * Scale + Screen.width / 2f, (p.y - c.y) * Scale + Screen.height / 2f, p.z - c.z);
		}
		/// <summary>Nothing is drawn: the target texture is filled with the background colour.</summary>
		public void Render()
		{
			RenderTexture t = targetTexture;
			if (t != null) t.Fill(backgroundColor);
		}
	}

	public class Texture : Object
	{
		[SerializeField] protected int m_Width = 64, m_Height = 64;
		public virtual int width { get { return m_Width; } set { m_Width = value; } }
		public virtual int height { get { return m_Height; } set { m_Height = value; } }
		public TextureWrapMode wrapMode;
		public FilterMode filterMode = FilterMode.Bilinear;
		public int anisoLevel = 1;
	}

	public enum TextureFormat { Alpha8 = 1, ARGB4444 = 2, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
	public enum TextureWrapMode { Repeat, Clamp }
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum RenderTextureFormat { ARGB32 = 0, Default = 7 }

	public class Texture2D : Texture
	{
		internal Color32[] m_Pixels;
		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
		/// <summary>
		/// The format and mipmap arguments are ignored, unlike Unity; every texture stores Color32
		/// pixels.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			m_Width = width;
			m_Height = height;
			m_Pixels = new Color32[width * height];
		}
		public Color GetPixel(int x, int y)
		{
			// Out-of-range coordinates are always clamped here, while Unity repeats them when
			// wrapMode is Repeat.
			Color32 c = m_Pixels[Mathf.Clamp(y, 0, m_Height - 1) * m_Width + Mathf.Clamp(x, 0, m_Width - 1)];
			return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
		}
		public void SetPixel(int x, int y, Color c)
		{
			if (x < 0 || y < 0 || x >= m_Width || y >= m_Height) return;
			m_Pixels[y * m_Width + x] = ToColor32(c);
		}
		internal static Color32 ToColor32(Color c)
		{
			return new Color32((byte)(Mathf.Clamp01(c.r) * 255), (byte)(Mathf.Clamp01(c.g) * 255), (byte)(Mathf.Clamp01(c.b) * 255), (byte)(Mathf.Clamp01(c.a) * 255));
		}
		/// <summary>Copies the active render texture's pixels (what the camera rendered) into this texture.</summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			RenderTexture src = RenderTexture.active;
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++)
				{
					int dx = destX + x, dy = destY + y;
					if (dx >= m_Width || dy >= m_Height) continue;
					// With no active render texture this stub writes opaque black, where Unity
					// reads the screen.
					m_Pixels[dy * m_Width + dx] = src == null ? new Color32(0, 0, 0, 255) : src.Pixel((int)source.x + x, (int)source.y + y);
				}
		}
		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { ReadPixels(source, destX, destY); }
		/// <summary>
		/// Empty, unlike Unity, which uploads the pixels to the GPU; here SetPixel already changes
		/// the stored pixels.
		/// </summary>
		public void Apply() { }
		public void Apply(bool updateMipmaps) { }
		public byte[] EncodeToPNG() { return ImageFiles.EncodePNG(m_Width, m_Height, m_Pixels); }
		public byte[] EncodeToJPG() { return EncodeToJPG(75); }
		public byte[] EncodeToJPG(int quality) { return ImageFiles.EncodeJPG(m_Width, m_Height, m_Pixels, quality); }
	}

	public class RenderTexture : Texture
	{
		public static RenderTexture active;
		internal Color32[] m_Pixels;
		public bool autoGenerateMips;
		public RenderTexture(int width, int height, int depth)
		{
			m_Width = width;
			m_Height = height;
			m_Pixels = new Color32[width * height];
		}
		public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth) { }
		/// <summary>
		/// Always a new texture, unlike Unity's pooled temporaries; ReleaseTemporary below does
		/// nothing.
		/// </summary>
		public static RenderTexture GetTemporary(int width, int height, int depth) { return new RenderTexture(width, height, depth); }
		public static RenderTexture GetTemporary(int width, int height, int depth, RenderTextureFormat format) { return new RenderTexture(width, height, depth); }
		public static void ReleaseTemporary(RenderTexture t) { }
		public void Release() { }
		public bool Create() { return true; }
		internal void Fill(Color c) { Color32 p = Texture2D.ToColor32(c); for (int i = 0; i < m_Pixels.Length; i++) m_Pixels[i] = p; }
		internal Color32 Pixel(int x, int y)
		{
			if (x < 0 || y < 0 || x >= m_Width || y >= m_Height) return new Color32(0, 0, 0, 255);
			return m_Pixels[y * m_Width + x];
		}
	}

	public enum SpriteMeshType { FullRect = 0, Tight = 1 }

	public class Sprite : Object
	{
		public Texture2D texture;
		public Rect rect;
		public Rect textureRect { get { return rect; } }
		public Vector2 pivot;
		public float pixelsPerUnit = 100;
		/// <summary>
		/// Centred at zero whatever the pivot, unlike Unity, whose sprite bounds move with the
		/// pivot.
		/// </summary>
		public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0)); } }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100); }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) { return Create(texture, rect, pivot, pixelsPerUnit, 0, SpriteMeshType.Tight); }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType)
		{
			return new Sprite { texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, name = texture != null ? texture.name : "" };
		}
	}

	public class Shader : Object
	{
		/// <summary>
		/// Never null here, unlike Unity, which returns null for a shader it cannot find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Shader shader;
		public Texture mainTexture;
		public Color color = Color.white;
		Dictionary<string, object> m_Props = new Dictionary<string, object>();
		public Material(Shader shader) { this.shader = shader; name = shader != null ? shader.name : ""; }
		public Material(Material source) { shader = source.shader; mainTexture = source.mainTexture; color = source.color; m_Props = new Dictionary<string, object>(source.m_Props); name = source.name; }
		public void SetFloat(string name, float value) { m_Props[name] = value; }
		public float GetFloat(string name) { object v; return m_Props.TryGetValue(name, out v) && v is float ? (float)v : 0; }
		public void SetInt(string name, int value) { m_Props[name] = (float)value; }
		public void SetColor(string name, Color value) { m_Props[name] = value; }
		public void SetTexture(string name, Texture value) { m_Props[name] = value; if (name == "_MainTex") mainTexture = value; }
		public Texture GetTexture(string name) { object v; return m_Props.TryGetValue(name, out v) ? v as Texture : null; }
	}

	public class Renderer : Component
	{
		[NonSerialized] bool m_Enabled = true;
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public Material sharedMaterial;
		public Material material { get { return sharedMaterial; } set { sharedMaterial = value; } }
		public int sortingOrder;
		public string sortingLayerName = "Default";
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public bool flipX, flipY;
		public override Bounds bounds
		{
			get
			{
				if (sprite == null) return new Bounds(transform.position, Vector3.zero);
				Vector3 s = transform.lossyScale;
				Vector3 size = sprite.bounds.size;
				return new Bounds(transform.position, new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0));
			}
		}
	}

	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask m) { return m.value; }
		public static implicit operator LayerMask(int v) { return new LayerMask { value = v }; }
		/// <summary>
		/// Always -1 (every layer) whatever the names, unlike Unity, which sets only the named
		/// layers' bits.
		/// </summary>
		public static int GetMask(params string[] names) { return -1; }
		/// <summary>
		/// Unknown names give 0 here, unlike Unity, which returns -1.
		/// </summary>
		public static int NameToLayer(string name) { return name == "UI" ? 5 : 0; }
	}

	public class Collider2D : Behaviour
	{
		public Vector2 offset;
		public bool isTrigger;
		/// <summary>The collider's box in world space.</summary>
		public virtual Bounds bounds { get { return new Bounds((Vector3)transform.TransformPoint(offset), Vector3.zero); } }
		/// <summary>
		/// Tests the axis-aligned world box, so a rotated box or a polygon is hit wherever its
		/// bounding box is, unlike Unity's exact shapes.
		/// </summary>
		public virtual bool OverlapPoint(Vector2 p) { return bounds.Contains(p); }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				return new Bounds(transform.TransformPoint(offset), new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), 0));
			}
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform.lossyScale;
				float r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
				return new Bounds(transform.TransformPoint(offset), new Vector3(2 * r, 2 * r, 0));
			}
		}
		public override bool OverlapPoint(Vector2 p) { Bounds b = bounds; return Vector2.Distance(p, b.center) <= b.extents.x; }
	}

	public class PolygonCollider2D : Collider2D
	{
		public Vector2[] points = new Vector2[0];
		public override Bounds bounds
		{
			get
			{
				if (points.Length == 0) return base.bounds;
				Vector3 min = new Vector3(float.MaxValue, float.MaxValue), max = new Vector3(float.MinValue, float.MinValue);
				foreach (Vector2 p in points)
				{
					Vector3 w = transform.TransformPoint(p + offset);
					min = new Vector3(Math.Min(min.x, w.x), Math.Min(min.y, w.y));
					max = new Vector3(Math.Max(max.x, w.x), Math.Max(max.y, w.y));
				}
				return new Bounds((min + max) / 2, max - min);
			}
		}
	}

	public static class Physics2D
	{
		/// <summary>The enabled 2D colliders of active objects whose world bounds hold the point.</summary>
		public static Collider2D[] OverlapPointAll(Vector2 point) { return OverlapPointAll(point, -1); }
		public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask) { return OverlapPointAll(point, layerMask, float.MinValue, float.MaxValue); }
		public static Collider2D[] OverlapPointAll(Vector2 point, int layerMask, float minDepth, float maxDepth)
		{
			List<Collider2D> l = new List<Collider2D>();
			foreach (GameObject go in Engine.AllObjects())
			{
				if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
				foreach (Collider2D c in go.GetComponents<Collider2D>())
				{
					float z = go.transform.position.z;
					if (c.enabled && z >= minDepth && z <= maxDepth && c.OverlapPoint(point)) l.Add(c);
				}
			}
			return l.ToArray();
		}
		public static Collider2D OverlapPoint(Vector2 point)
		{
			Collider2D[] all = OverlapPointAll(point);
			return all.Length > 0 ? all[0] : null;
		}
	}
}
