// Part of the replacement for the drag/paint toolkit: the coarse coverage grid behind
// RenderTexturePainter and PaintCompleteChecker. It spans width x height canvas pixels centred on
// the owner's transform (100 canvas pixels a local unit), cut into Cells x Cells cells; a brush marks
// (or clears) every cell whose centre lies within its radius, or that holds the brush point.
using System;
using UnityEngine;

internal class CoverageGrid
{
	public const int Cells = 32;
	public readonly float width, height;
	readonly bool[] m_Cells = new bool[Cells * Cells];
	int m_Covered;

	public CoverageGrid(float width, float height)
	{
		this.width = Math.Max(1, width);
		this.height = Math.Max(1, height);
	}

	public float Share { get { return m_Covered / (float)(Cells * Cells); } }

	/// <summary>A world point in canvas pixels relative to the centre of the owner's transform.</summary>
	public static Vector2 ToCanvas(Transform owner, Vector3 world)
	{
		Vector3 l = owner.InverseTransformPoint(world);
		return new Vector2(l.x * Camera.PixelsPerUnit, l.y * Camera.PixelsPerUnit);
	}
	public static Vector3 ToWorld(Transform owner, Vector2 canvas)
	{
		return owner.TransformPoint(new Vector3(canvas.x / Camera.PixelsPerUnit, canvas.y / Camera.PixelsPerUnit, 0));
	}

	public Vector2 CellCentre(int x, int y)
	{
		return new Vector2((x + 0.5f) * width / Cells - width / 2, (y + 0.5f) * height / Cells - height / 2);
	}

	bool CellOf(Vector2 p, out int x, out int y)
	{
		x = (int)Math.Floor((p.x + width / 2) / width * Cells);
		y = (int)Math.Floor((p.y + height / 2) / height * Cells);
		return x >= 0 && y >= 0 && x < Cells && y < Cells;
	}

	public bool this[int x, int y]
	{
		get { return m_Cells[y * Cells + x]; }
		set
		{
			int i = y * Cells + x;
			if (m_Cells[i] == value) return;
			m_Cells[i] = value;
			m_Covered += value ? 1 : -1;
		}
	}

	public bool At(Vector2 p)
	{
		int x, y;
		return CellOf(p, out x, out y) && this[x, y];
	}

	public void Fill(bool value)
	{
		for (int i = 0; i < m_Cells.Length; i++) m_Cells[i] = value;
		m_Covered = value ? m_Cells.Length : 0;
	}

	public void Stamp(Vector2 p, float radius, bool value)
	{
		int hx, hy;
		if (CellOf(p, out hx, out hy)) this[hx, hy] = value;
		int x0, y0, x1, y1;
		CellOf(p - new Vector2(radius, radius), out x0, out y0);
		CellOf(p + new Vector2(radius, radius), out x1, out y1);
		for (int y = Math.Max(0, y0); y <= Math.Min(Cells - 1, y1); y++)
			for (int x = Math.Max(0, x0); x <= Math.Min(Cells - 1, x1); x++)
				if ((CellCentre(x, y) - p).sqrMagnitude <= radius * radius) this[x, y] = value;
	}

	/// <summary>Stamps along the segment, closely enough that a quick stroke leaves no gaps.</summary>
	public void Line(Vector2 a, Vector2 b, float radius, bool value)
	{
		float step = Math.Max(0.5f, Math.Min(radius, Math.Min(width, height) / Cells) * 0.5f);
		int n = Math.Min(1000, (int)Math.Ceiling((b - a).magnitude / step));
		for (int i = 1; i <= n; i++) Stamp(Vector2.Lerp(a, b, i / (float)n), radius, value);
		if (n == 0) Stamp(b, radius, value);
	}
}
