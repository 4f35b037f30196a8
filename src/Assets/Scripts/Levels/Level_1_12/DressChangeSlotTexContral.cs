/*
 * Replaces the picture drawn in a Spine skeleton slot with a runtime Texture2D. The first
 * successful call for a slot name clones the slot's region or mesh attachment onto a one-region
 * atlas page whose new material holds the texture. Later calls for that name destroy the
 * material's current texture and set the new one on the same material. The dictionary maps slot
 * names to these materials, and OnDestroy destroys each material with its texture, so every
 * texture passed in is owned here from then on.
 */
using UnityEngine;
using System.Collections.Generic;
using Spine;
using Spine.Unity;

public class DressChangeSlotTexContral : MonoBehaviour {
	public SkeletonAnimation _SkeAniamtion;
	private Dictionary<string, Material> _slotDictionary = new Dictionary<string, Material>();
	// Use this for initialization
	void Start () {
		// When nothing was assigned in the inspector, the SkeletonAnimation on the same GameObject
		// is used; changeSlotSkin needs one of the two to exist.
		if(_SkeAniamtion == null)
		{
			_SkeAniamtion = this.gameObject.GetComponent<SkeletonAnimation>();
		}
	}
	
	public void changeSlotSkin(string slotName,Texture2D texture)
	{
		Slot slot = _SkeAniamtion.skeleton.FindSlot(slotName);
		// An unknown slot name or a null texture only logs, and the slot keeps its current
		// attachment.
		if(slot == null || texture == null)
		{
			Debug.Log("slot/texture == null");
			return;
		}
			
		// A key can hold null when the attachment was neither region nor mesh, so that case falls
		// to the else branch and retries the clone.
		if(_slotDictionary.ContainsKey(slotName) && _slotDictionary[slotName] != null)
		{
			// The old texture is destroyed at once, so a texture passed in an earlier call must
			// not be used elsewhere after this swap.
			DestroyImmediate(_slotDictionary[slotName].mainTexture);
			_slotDictionary[slotName].mainTexture = texture;
		}
		else
		{
			_slotDictionary[slotName] = CreateRegionAttachmentByTexture(slot,texture);
		}
		
	}
	
	/// <summary>
	/// Returns null both for slot names never changed and for slots whose clone returned null.
	/// </summary>
	public Material getMaterial(string slotName)
	{
		if(_slotDictionary.ContainsKey(slotName))
		{
			return _slotDictionary[slotName];
		}
		return null;
	}
	
	/// <summary>
	/// Region attachments are cloned here; any other attachment goes to the mesh variant, so a null
	/// result means null input or an attachment that is neither type.
	/// </summary>
	public Material CreateRegionAttachmentByTexture(Slot slot, Texture2D texture)
	{
		if(slot == null || texture == null)
		{
			return null;
		}
		
		RegionAttachment rAta = slot.Attachment as RegionAttachment;

		if (rAta == null) 
		{
			return CreateMeshAttachmentByTexture(slot,texture);
		}	
		
		// Size, offset and transform are copied so the new picture sits exactly where the old one
		// did; only the renderer region differs.
		RegionAttachment copyRta = new RegionAttachment(rAta.Name);
		copyRta.RendererObject = CreateRegion(texture);
		copyRta.Width = rAta.Width;
		copyRta.Height = rAta.Height;
		copyRta.offset = rAta.offset;
		copyRta.Path = rAta.Path;
		copyRta.X = rAta.X;
		copyRta.y = rAta.Y;
		copyRta.Rotation = rAta.Rotation;
		copyRta.ScaleX = rAta.ScaleX;
		copyRta.ScaleY = rAta.ScaleY;
		// The region covers the whole page, so UVs span the full texture: u from 0 to 1, v from 1
		// to 0, not rotated.
		copyRta.SetUVs (0f, 1f, 1f, 0f, false);
		
		Material mat = new Material(Shader.Find("Sprites/Default"));
		// The atlas page's rendererObject is the material Spine renders the region with, so it is
		// pointed at this new material.
		mat.mainTexture = texture;
		(copyRta.RendererObject as AtlasRegion).page.rendererObject = mat; 
		
		slot.Attachment = copyRta;
		
		return mat;
		
	}
	
	public  Material CreateMeshAttachmentByTexture(Slot slot, Texture2D texture)
	{
		if(slot == null)
		{
			return null;
		}
		
		MeshAttachment attachment = slot.Attachment as MeshAttachment;
		if (attachment == null ||  texture == null) 
		{
			return null;
		}
		
		
		// Bones, vertices, triangles and region UVs come from the original mesh, so only the
		// texture changes.
		MeshAttachment copyAttachment = new MeshAttachment(attachment.Name);
		copyAttachment.RendererObject = CreateRegion(texture);
		copyAttachment.Path = attachment.Path;
		copyAttachment.Bones = attachment.Bones;
		copyAttachment.Edges = attachment.Edges;
		copyAttachment.Triangles = attachment.triangles;
		copyAttachment.Vertices = attachment.Vertices;
		copyAttachment.WorldVerticesLength = attachment.WorldVerticesLength;
		copyAttachment.HullLength = attachment.HullLength;
		// The region bounds are set to the whole texture, with v running from 1 to 0 as in the
		// region case. UpdateUVs then maps each vertex's RegionUVs into these bounds.
		copyAttachment.RegionRotate = false;
		copyAttachment.RegionU = 0;
		copyAttachment.RegionV = 1;
		copyAttachment.RegionU2 = 1;
		copyAttachment.RegionV2 = 0;
		copyAttachment.RegionUVs = attachment.RegionUVs;
		copyAttachment.UpdateUVs();
		
		Material mat = new Material(Shader.Find("Sprites/Default"));
		mat.mainTexture = texture;
		(copyAttachment.RendererObject as AtlasRegion).page.rendererObject = mat;
		
		slot.Attachment = copyAttachment;
		
		return mat;
	}
	
	/// <summary>
	/// Region size, original size and page size all equal the texture size, so there is no packing
	/// offset or trim, and edge wrap is clamped.
	/// </summary>
	private AtlasRegion  CreateRegion(Texture2D texture)
	{
		AtlasRegion region = new AtlasRegion();
		region.width = texture.width;
		region.height = texture.height;
		region.originalWidth = texture.width;
		region.originalHeight = texture.height;
		region.rotate = false;
		region.page = new AtlasPage();
		region.page.name = texture.name;
		region.page.width = texture.width;
		region.page.height = texture.height;
		region.page.uWrap = TextureWrap.ClampToEdge;
		region.page.vWrap = TextureWrap.ClampToEdge;
		return region;
	}
	
	/// <summary>
	/// Each stored material is destroyed together with the texture it holds at that moment; null
	/// entries are skipped.
	/// </summary>
	private void OnDestroy()
	{
		foreach(Material material in _slotDictionary.Values)
		{
			if(material != null)
			{
				Destroy(material.mainTexture);
				Destroy(material);
			}
		}
		_slotDictionary.Clear();
	}
}
