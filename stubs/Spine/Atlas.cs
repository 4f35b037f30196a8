// Plain stand-in for the Spine runtime's texture atlas and attachment loader. Atlas reads the page and
// region names (and region sizes) from the atlas text; a region asked for that the text does not
// list is made on demand on the first page, so missing art is never an error. The TextureLoader
// gives each page its renderer object (the material it is drawn with).
using System.Collections.Generic;
using System.IO;

namespace Spine
{
	public enum TextureWrap { ClampToEdge, Repeat }

	public class AtlasPage
	{
		public string name;
		public int width, height;
		public TextureWrap uWrap, vWrap;
		/// <summary>What the page is drawn with (a Material).</summary>
		public object rendererObject;
	}

	public class AtlasRegion
	{
		public string name;
		public AtlasPage page;
		public int width, height, originalWidth, originalHeight;
		public float u, v, u2 = 1, v2 = 1;
		public bool rotate;
	}

	public interface TextureLoader
	{
		void Load(AtlasPage page, string path);
		void Unload(object texture);
	}

	public class Atlas
	{
		readonly List<AtlasPage> m_Pages = new List<AtlasPage>();
		readonly List<AtlasRegion> m_Regions = new List<AtlasRegion>();
		readonly string m_Dir;
		readonly TextureLoader m_Loader;

		public Atlas(TextReader reader, string dir, TextureLoader textureLoader)
		{
			m_Dir = dir ?? "";
			m_Loader = textureLoader;
			AtlasPage page = null;
			AtlasRegion region = null;
			string line;
			while ((line = reader.ReadLine()) != null)
			{
				line = line.Trim();
				if (line.Length == 0) { page = null; region = null; continue; }
				int colon = line.IndexOf(':');
				if (page == null) page = AddPage(line);
				else if (colon < 0) { region = new AtlasRegion { name = line, page = page }; m_Regions.Add(region); }
				else if (region != null && line.StartsWith("size"))
				{
					string[] wh = line.Substring(colon + 1).Split(',');
					int w, h;
					if (wh.Length == 2 && int.TryParse(wh[0].Trim(), out w) && int.TryParse(wh[1].Trim(), out h))
					{
						region.width = region.originalWidth = w;
						region.height = region.originalHeight = h;
					}
				}
				else if (region != null && line.StartsWith("rotate")) region.rotate = line.EndsWith("true");
			}
		}

		AtlasPage AddPage(string name)
		{
			AtlasPage page = new AtlasPage { name = name, uWrap = TextureWrap.ClampToEdge, vWrap = TextureWrap.ClampToEdge };
			if (m_Loader != null) m_Loader.Load(page, Path.Combine(m_Dir, name));
			m_Pages.Add(page);
			return page;
		}

		/// <summary>The named region; one is made on the first page if the atlas text does not list it.</summary>
		public AtlasRegion FindRegion(string name)
		{
			foreach (AtlasRegion r in m_Regions) if (r.name == name) return r;
			if (m_Pages.Count == 0) AddPage("atlas.png");
			AtlasPage p = m_Pages[0];
			AtlasRegion made = new AtlasRegion { name = name, page = p, width = p.width, height = p.height, originalWidth = p.width, originalHeight = p.height };
			m_Regions.Add(made);
			return made;
		}
	}

	public class AtlasAttachmentLoader
	{
		readonly Atlas[] m_Atlases;
		public AtlasAttachmentLoader(params Atlas[] atlasArray) { m_Atlases = atlasArray; }

		AtlasRegion Find(string path)
		{
			foreach (Atlas a in m_Atlases) if (a != null) return a.FindRegion(path);
			return new AtlasRegion { name = path, page = new AtlasPage { name = path } };
		}

		public RegionAttachment NewRegionAttachment(Skin skin, string name, string path)
		{
			AtlasRegion r = Find(path);
			RegionAttachment a = new RegionAttachment(name) { RendererObject = r, Path = path, Width = r.width, Height = r.height };
			a.SetUVs(r.u, r.v, r.u2, r.v2, r.rotate);
			return a;
		}

		public MeshAttachment NewMeshAttachment(Skin skin, string name, string path)
		{
			AtlasRegion r = Find(path);
			return new MeshAttachment(name)
			{
				RendererObject = r, Path = path, RegionU = r.u, RegionV = r.v, RegionU2 = r.u2, RegionV2 = r.v2, RegionRotate = r.rotate,
				RegionWidth = r.width, RegionHeight = r.height, RegionOriginalWidth = r.originalWidth, RegionOriginalHeight = r.originalHeight
			};
		}

		public BoundingBoxAttachment NewBoundingBoxAttachment(Skin skin, string name) { return new BoundingBoxAttachment(name); }
	}
}
