// Plain stand-in for the Spine runtime's Skeleton, Skin, Slot and attachments. There is no skeleton
// data: FindSlot makes a slot the first time a name is asked for, holding a RegionAttachment named
// after it, so the game's slot code (swapping attachments, fading `a`) runs and can be read back.
// The lowercase members (`attachment`, `a`, `offset`, `y`, `triangles`, `vertices`) are the ones the
// game reaches as if compiled in the runtime's assembly.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
	public class Skin
	{
		public string Name { get; private set; }
		public Skin(string name) { Name = name; }
	}

	public class Skeleton
	{
		readonly Dictionary<string, Slot> m_Slots = new Dictionary<string, Slot>();
		public Skin Skin { get; set; }

		public Skeleton() { Skin = new Skin("default"); }

		public Slot FindSlot(string slotName)
		{
			if (slotName == null) return null;
			Slot s;
			if (!m_Slots.TryGetValue(slotName, out s))
			{
				s = new Slot(slotName, new RegionAttachment(slotName) { Path = slotName });
				m_Slots[slotName] = s;
			}
			return s;
		}

		/// <summary>Puts every slot back to its first attachment and full opacity.</summary>
		public void SetToSetupPose()
		{
			foreach (Slot s in m_Slots.Values) { s.attachment = s.m_Setup; s.a = 1; }
		}
	}

	public class Slot
	{
		public string Name { get; private set; }
		public Attachment attachment;
		public float a = 1;
		internal readonly Attachment m_Setup;

		internal Slot(string name, Attachment setup) { Name = name; attachment = m_Setup = setup; }
		public Attachment Attachment { get { return attachment; } set { attachment = value; } }
		public override string ToString() { return Name; }
	}

	public enum AttachmentType { Region, Boundingbox, Mesh }

	public abstract class Attachment
	{
		public string Name { get; private set; }
		protected Attachment(string name) { Name = name; }
		public override string ToString() { return Name; }
	}

	public class RegionAttachment : Attachment
	{
		public object RendererObject { get; set; }
		public string Path { get; set; }
		public float x, y;
		public float X { get { return x; } set { x = value; } }
		public float Y { get { return y; } set { y = value; } }
		public float Rotation { get; set; }
		public float ScaleX { get; set; }
		public float ScaleY { get; set; }
		public float Width { get; set; }
		public float Height { get; set; }
		public float R { get; set; }
		public float G { get; set; }
		public float B { get; set; }
		public float A { get; set; }
		/// <summary>The four corners' local positions (x, y pairs).</summary>
		public float[] offset = new float[8];
		float[] m_UVs = new float[8];
		public float[] UVs { get { return m_UVs; } }

		public RegionAttachment(string name) : base(name) { ScaleX = ScaleY = 1; R = G = B = A = 1; }

		/// <summary>Texture coordinates of the corners: bottom-left, top-left, top-right, bottom-right.</summary>
		public void SetUVs(float u, float v, float u2, float v2, bool rotate)
		{
			if (rotate) m_UVs = new float[] { u2, v2, u, v2, u, v, u2, v };
			else m_UVs = new float[] { u, v2, u, v, u2, v, u2, v2 };
		}

		/// <summary>Works out the corners from the size, scale, rotation and position.</summary>
		public void UpdateOffset()
		{
			float hw = Width * ScaleX / 2, hh = Height * ScaleY / 2;
			float cos = Mathf.Cos(Rotation * Mathf.Deg2Rad), sin = Mathf.Sin(Rotation * Mathf.Deg2Rad);
			float[] cx = { -hw, -hw, hw, hw }, cy = { -hh, hh, hh, -hh };
			for (int i = 0; i < 4; i++)
			{
				offset[i * 2] = cx[i] * cos - cy[i] * sin + x;
				offset[i * 2 + 1] = cx[i] * sin + cy[i] * cos + y;
			}
		}
	}

	public class MeshAttachment : Attachment
	{
		public object RendererObject { get; set; }
		public string Path { get; set; }
		public int[] Bones { get; set; }
		public int[] Edges { get; set; }
		public int[] triangles;
		public int[] Triangles { get { return triangles; } set { triangles = value; } }
		public float[] Vertices { get; set; }
		public int WorldVerticesLength { get; set; }
		public int HullLength { get; set; }
		public bool RegionRotate { get; set; }
		public float RegionU { get; set; }
		public float RegionV { get; set; }
		public float RegionU2 { get; set; }
		public float RegionV2 { get; set; }
		public float RegionOffsetX { get; set; }
		public float RegionOffsetY { get; set; }
		public float RegionWidth { get; set; }
		public float RegionHeight { get; set; }
		public float RegionOriginalWidth { get; set; }
		public float RegionOriginalHeight { get; set; }
		/// <summary>The vertices' coordinates inside the region (0..1).</summary>
		public float[] RegionUVs { get; set; }
		/// <summary>The vertices' coordinates in the page, made by UpdateUVs.</summary>
		public float[] UVs { get; private set; }

		public MeshAttachment(string name) : base(name) { }

		public void UpdateUVs()
		{
			float[] r = RegionUVs ?? new float[0];
			float[] uvs = new float[r.Length];
			float w = RegionU2 - RegionU, h = RegionV2 - RegionV;
			for (int i = 0; i + 1 < r.Length; i += 2)
			{
				if (RegionRotate) { uvs[i] = RegionU + r[i + 1] * w; uvs[i + 1] = RegionV + h - r[i] * h; }
				else { uvs[i] = RegionU + r[i] * w; uvs[i + 1] = RegionV + r[i + 1] * h; }
			}
			UVs = uvs;
		}
	}

	public class BoundingBoxAttachment : Attachment
	{
		public float[] vertices;
		public BoundingBoxAttachment(string name) : base(name) { }
	}
}
