// Replacement for the toolkit's PaintCompleteChecker, doing the real work: its own coverage grid of
// canvasWidth x canvasHeight pixels centred on its transform (100 pixels a local unit). Drawing(screen
// point) marks the cells under a brush of penTex's size x brushScale (64 pixels without a pen), joined
// to the previous point until EndDraw; it always marks (erasing tools count the area they wiped).
// Progress is the share of cells marked (0..1); Reset clears them.
using System;
using UnityEngine;

public class PaintCompleteChecker : MonoBehaviour
{
	public int canvasWidth = 256;
	public int canvasHeight = 256;
	public Texture penTex;
	public float brushScale = 1;

	[NonSerialized] CoverageGrid m_Grid;
	[NonSerialized] bool m_Stroke;
	[NonSerialized] Vector2 m_Last;

	public float Progress { get { return m_Grid != null ? m_Grid.Share : 0; } }

	public void Drawing(Vector3 screenPos, Camera camera = null)
	{
		Camera cam = camera != null ? camera : Camera.main;
		if (cam == null) return;
		if (m_Grid == null) m_Grid = new CoverageGrid(canvasWidth, canvasHeight);
		float r = (penTex != null ? Math.Max(penTex.width, penTex.height) : 64) * brushScale / 2;
		Vector2 p = CoverageGrid.ToCanvas(transform, cam.ScreenToWorldPoint(screenPos));
		if (m_Stroke) m_Grid.Line(m_Last, p, r, true);
		else m_Grid.Stamp(p, r, true);
		m_Last = p;
		m_Stroke = true;
	}

	public void EndDraw()
	{
		m_Stroke = false;
	}

	public void Reset()
	{
		m_Grid = null;
		m_Stroke = false;
	}
}
