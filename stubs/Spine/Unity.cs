// Plain stand-in for the Spine Unity components (SkeletonAnimation, SkeletonGraphic) and atlas asset.
// They draw nothing: each holds an AnimationState that records what was asked and a Skeleton whose
// slots are made on demand (see AnimationState.cs and Skeleton.cs).
using System;
using Spine;
using UnityEngine;
using UnityEngine.UI;

namespace Spine.Unity
{
	public class SkeletonAnimation : MonoBehaviour
	{
		public float timeScale = 1;
		[NonSerialized] Spine.AnimationState m_State;
		[NonSerialized] Skeleton m_Skeleton;

		public Spine.AnimationState state { get { return m_State ?? (m_State = new Spine.AnimationState(this, () => timeScale)); } }
		public Skeleton skeleton { get { return m_Skeleton ?? (m_Skeleton = new Skeleton()); } }
	}

	public class SkeletonGraphic : MaskableGraphic
	{
		public float timeScale = 1;
		[NonSerialized] Spine.AnimationState m_State;

		public Spine.AnimationState AnimationState { get { return m_State ?? (m_State = new Spine.AnimationState(this, () => timeScale)); } }
	}

	/// <summary>An exported atlas: its text and the materials its pages are drawn with (one blank page by default).</summary>
	public class AtlasAsset : UnityEngine.Object
	{
		public TextAsset atlasFile = new TextAsset("");
		public Material[] materials = { new Material(Shader.Find("Spine/Skeleton")) };
	}

	/// <summary>Gives each atlas page the asset's material whose texture bears the page's name, else the first.</summary>
	public class MaterialsTextureLoader : TextureLoader
	{
		readonly AtlasAsset m_Asset;
		public MaterialsTextureLoader(AtlasAsset atlasAsset) { m_Asset = atlasAsset; }

		public void Load(AtlasPage page, string path)
		{
			Material found = null;
			string file = System.IO.Path.GetFileNameWithoutExtension(path);
			foreach (Material m in m_Asset.materials)
				if (m != null && (found == null || (m.mainTexture != null && m.mainTexture.name == file))) found = m;
			page.rendererObject = found;
			if (found != null && found.mainTexture != null) { page.width = found.mainTexture.width; page.height = found.mainTexture.height; }
		}

		public void Unload(object texture) { }
	}
}

namespace Spine.Unity.Modules
{
	// The game imports this namespace but uses none of its types.
	static class ModulesNamespace { }
}
