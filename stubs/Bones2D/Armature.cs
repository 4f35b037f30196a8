// Plain stand-in for the Bones2D armature component: it draws nothing, and records the texture and
// material put on each named sprite mesh (ChangeSpriteMesh) so a person or a test can read which
// texture a slot shows. `color` is a field, as the game changes `color.a` in place.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Bones2D
{
	public class Armature : MonoBehaviour
	{
		public Color color = Color.white;
		[NonSerialized] Dictionary<string, Texture> m_Textures;
		[NonSerialized] Dictionary<string, Material> m_Materials;

		/// <summary>The texture each sprite mesh shows, by name (only those changed).</summary>
		public Dictionary<string, Texture> Textures { get { return m_Textures ?? (m_Textures = new Dictionary<string, Texture>()); } }
		/// <summary>The material each sprite mesh is drawn with, by name (only those given one).</summary>
		public Dictionary<string, Material> Materials { get { return m_Materials ?? (m_Materials = new Dictionary<string, Material>()); } }

		/// <summary>Puts a texture (and a material, if one is given) on the named sprite mesh; a null texture changes nothing.</summary>
		public void ChangeSpriteMesh(string spriteMeshName, Texture texture, Material mat = null, bool useMaterialBlock = true)
		{
			if (spriteMeshName == null || texture == null) return;
			Textures[spriteMeshName] = texture;
			if (mat != null) Materials[spriteMeshName] = mat;
		}

		public Texture GetTexture(string spriteMeshName)
		{
			Texture t;
			return Textures.TryGetValue(spriteMeshName, out t) ? t : null;
		}
	}
}
