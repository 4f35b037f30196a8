// Replacement for the toolkit's RenderTexturePainter, doing the real work as a coverage grid: the
// canvas is canvasWidth x canvasHeight pixels (or the source texture's size with useSourceTexSize),
// centred on the transform at 100 pixels a local unit. A Scribble canvas starts empty and strokes
// reveal sourceTexture where they pass; a Fill canvas starts showing all of it. Drawing(screen point)
// marks the cells under a brush of penTex's size x brushScale (64 pixels without a pen), joined to
// the previous point until EndDraw, or clears them when isErase. ClickDraw stamps a pen-sized
// rectangle; when the material is another painter's canvasMat it copies what that painter shows
// there (how the game merges a temporary stroke canvas or a template into a face canvas), and
// lastStamp / lastStampName keep what was stamped. Nothing is drawn on screen.
using System;
using UnityEngine;

public class RenderTexturePainter : MonoBehaviour
{
	public enum PaintType { Scribble, Fill }

	class CanvasMaterial : Material
	{
		public RenderTexturePainter owner;
		public CanvasMaterial(Shader shader, RenderTexturePainter owner) : base(shader) { this.owner = owner; }
	}

	public PaintType paintType = PaintType.Scribble;
	public int canvasWidth = 256;
	public int canvasHeight = 256;
	public bool useSourceTexSize;
	public Texture penTex;
	public float brushScale = 1;
	public bool isErase;
	public Texture maskTexture;
	public Shader paintShader;
	public Shader scribbleShader;
	public bool useVectorGraphic;
	public string sortingLayerName = "Default";
	public int sortingOrder;
	public bool isAutoInit = true;
	public bool isAutoDestroy = true;
	[SerializeField] Texture m_SourceTexture;
	[SerializeField] float m_CanvasAlpha = 1;

	/// <summary>The texture last stamped by ClickDraw (the source painter's sourceTexture, else the pen); null after ClearCanvas.</summary>
	[NonSerialized] public Texture lastStamp;
	/// <summary>lastStamp's name, readable even after the texture was destroyed.</summary>
	[NonSerialized] public string lastStampName = "";
	[NonSerialized] CoverageGrid m_Grid;
	[NonSerialized] RenderTexture m_RenderTexture;
	[NonSerialized] Material m_PenMat;
	[NonSerialized] CanvasMaterial m_CanvasMat;
	[NonSerialized] bool m_Inited, m_Stroke;
	[NonSerialized] Vector2 m_Last;

	public bool isInited { get { return m_Inited; } }
	public RenderTexture renderTexture { get { return m_RenderTexture; } }
	public Texture sourceTexture
	{
		get { return m_SourceTexture; }
		set { m_SourceTexture = value; canvasMat.mainTexture = value; }
	}
	public float canvasAlpha
	{
		get { return m_CanvasAlpha; }
		set { m_CanvasAlpha = value; Color c = canvasMat.color; c.a = value; canvasMat.color = c; }
	}
	public Material penMat
	{
		get { if (m_PenMat == null) m_PenMat = new Material(paintShader); return m_PenMat; }
	}
	public Material canvasMat
	{
		get
		{
			if (m_CanvasMat == null) m_CanvasMat = new CanvasMaterial(paintType == PaintType.Scribble ? scribbleShader : paintShader, this);
			return m_CanvasMat;
		}
	}
	/// <summary>Share of the canvas's cells that show the source (0..1).</summary>
	public float coverage { get { return m_Grid != null ? m_Grid.Share : 0; } }
	/// <summary>Whether the canvas shows its source at this world point.</summary>
	public bool Covers(Vector3 worldPos) { return m_Grid != null && m_Grid.At(CoverageGrid.ToCanvas(transform, worldPos)); }

	void Start()
	{
		if (isAutoInit && !m_Inited) Init();
	}

	void OnDestroy()
	{
		if (isAutoDestroy) Dispose();
	}

	public void Init()
	{
		float w = canvasWidth, h = canvasHeight;
		if (useSourceTexSize && m_SourceTexture != null)
		{
			w = m_SourceTexture.width;
			h = m_SourceTexture.height;
		}
		m_Grid = new CoverageGrid(w, h);
		m_Grid.Fill(paintType == PaintType.Fill);
		m_RenderTexture = new RenderTexture(Math.Max(1, (int)w), Math.Max(1, (int)h), 0);
		canvasMat.mainTexture = m_SourceTexture;
		canvasMat.SetTexture("_MaskTex", m_RenderTexture);
		m_Stroke = false;
		m_Inited = true;
	}

	float BrushRadius
	{
		get { return (penTex != null ? Math.Max(penTex.width, penTex.height) : 64) * brushScale / 2; }
	}

	/// <summary>Paints (or erases) under the brush at a screen point, joined to the last point of the stroke.</summary>
	public void Drawing(Vector3 screenPos, Camera camera = null)
	{
		if (!m_Inited) Init();
		Camera cam = camera != null ? camera : Camera.main;
		if (cam == null) return;
		Vector2 p = CoverageGrid.ToCanvas(transform, cam.ScreenToWorldPoint(screenPos));
		if (m_Stroke) m_Grid.Line(m_Last, p, BrushRadius, !isErase);
		else m_Grid.Stamp(p, BrushRadius, !isErase);
		m_Last = p;
		m_Stroke = true;
	}

	public void EndDraw()
	{
		m_Stroke = false;
	}

	/// <summary>Stamps a pen-sized (x scale) rectangle at a screen point; through another painter's canvasMat it copies what that painter shows.</summary>
	public void ClickDraw(Vector3 screenPos, Camera camera, Texture pen, float scale, Material mat)
	{
		if (!m_Inited) Init();
		Camera cam = camera != null ? camera : Camera.main;
		if (cam == null) return;
		Vector2 centre = CoverageGrid.ToCanvas(transform, cam.ScreenToWorldPoint(screenPos));
		CanvasMaterial cm = mat as CanvasMaterial;
		RenderTexturePainter from = cm != null && cm.owner != this ? cm.owner : null;
		float hw = (pen != null ? pen.width * scale : m_Grid.width) / 2;
		float hh = (pen != null ? pen.height * scale : m_Grid.height) / 2;
		for (int y = 0; y < CoverageGrid.Cells; y++)
			for (int x = 0; x < CoverageGrid.Cells; x++)
			{
				Vector2 c = m_Grid.CellCentre(x, y);
				if (Math.Abs(c.x - centre.x) > hw || Math.Abs(c.y - centre.y) > hh) continue;
				if (from != null && !from.Covers(CoverageGrid.ToWorld(transform, c))) continue;
				m_Grid[x, y] = !isErase;
			}
		lastStamp = from != null && !ReferenceEquals(from.m_SourceTexture, null) ? from.m_SourceTexture : pen;
		lastStampName = ReferenceEquals(lastStamp, null) ? "" : lastStamp.name;
	}

	public void ClearCanvas()
	{
		if (m_Grid != null) m_Grid.Fill(false);
		m_Stroke = false;
		lastStamp = null;
		lastStampName = "";
	}

	public void Dispose()
	{
		m_Inited = false;
		m_Grid = null;
		m_Stroke = false;
		lastStamp = null;
		lastStampName = "";
		if (m_RenderTexture != null) m_RenderTexture.Release();
		m_RenderTexture = null;
	}
}
