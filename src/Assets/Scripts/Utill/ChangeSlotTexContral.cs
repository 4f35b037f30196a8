/*
 * Swaps the image drawn in a Spine skeleton slot for a runtime Texture2D. changeSlotSkin finds the
 * slot and, the first time a slot name is seen, builds a new region attachment that copies the old
 * one's placement, falling back to a mesh attachment when the slot holds no region. The new
 * attachment points at a one-page atlas region sized to the texture and gets its own
 * Sprites/Default material, which is cached by slot name. Later calls for a cached name only
 * destroy the old texture and put the new one on that material. OnDestroy destroys every cached
 * texture and material.
 */
using UnityEngine;
using Spine;
using System.Collections.Generic;
using Spine.Unity;

/// <summary>
/// Change slot tex contral.
/// </summary>
public class ChangeSlotTexContral : MonoBehaviour
{
    /// <summary>
    /// If left empty in the inspector, Start takes the SkeletonAnimation on the same GameObject, so
    /// changeSlotSkin must not be called before Start has run.
    /// </summary>
    public SkeletonAnimation _SkeAniamtion;
    /// <summary>
    /// Material per slot name; a null entry is stored when creation failed, so the next call for
    /// that name tries to create an attachment again.
    /// </summary>
    Dictionary<string, Material> _slotDictionary = new Dictionary<string, Material>();

    void Start()
    {
        if (_SkeAniamtion == null)
        {
            _SkeAniamtion = this.gameObject.GetComponent<SkeletonAnimation>();
        }
    }

    /// <summary>
    /// An unknown slot name gives a null slot, so the create call returns null and that null is
    /// cached.
    /// </summary>
    public void changeSlotSkin(string slotName, Texture2D texture)
    {
        Slot slot = _SkeAniamtion.skeleton.FindSlot(slotName);

        if (_slotDictionary.ContainsKey(slotName) && _slotDictionary[slotName] != null)
        {
            // The cache owns each texture passed in: the one given on the previous call is
            // destroyed here and must not be used by the caller afterwards.
            GameObject.DestroyImmediate(_slotDictionary[slotName].mainTexture);
            _slotDictionary[slotName].mainTexture = texture;
        }
        else
        {
            _slotDictionary[slotName] = CreateRegionAttachmentByTexture(slot, texture);
        }
    }

    /// <summary>
    /// slot创建区域附加方式
    /// </summary>
    /// <returns>The region attachment by texture.</returns>
    /// <param name="texture">Texture.</param>
    public Material CreateRegionAttachmentByTexture(Slot slot, Texture2D texture)
    {
        if (slot == null || texture == null)
        {
            return null;
        }
        var currentAttachment = slot.Attachment as RegionAttachment;
        // Any slot that does not hold a region attachment goes down the mesh path, which returns
        // null unless it holds a mesh.
        if (currentAttachment == null)
        {
            return CreateMeshAttachmentByTexture(slot, texture);
        }
        RegionAttachment attachment = new RegionAttachment(currentAttachment.Name);
        attachment.RendererObject = CreateRegion(texture);
        attachment.Width = currentAttachment.Width;
        attachment.Height = currentAttachment.Height;
        attachment.offset = currentAttachment.offset;

        attachment.Path = currentAttachment.Path;
        attachment.X = currentAttachment.X;
        attachment.y = currentAttachment.Y;
        attachment.Rotation = currentAttachment.Rotation;
        attachment.ScaleX = currentAttachment.ScaleX;
        attachment.ScaleY = currentAttachment.ScaleY;

        // Maps the quad onto the whole texture, u from 0 to 1 and v from 1 to 0, unrotated, since
        // CreateRegion's region covers the full image.
        attachment.SetUVs(0, 1, 1, 0, false);
        // Each new attachment gets its own material; putting it on the region's atlas page is what
        // makes the Spine renderer draw with this texture.
        Material mat = new Material(Shader.Find("Sprites/Default"));
        mat.mainTexture = texture;
        (attachment.RendererObject as AtlasRegion).page.rendererObject = mat;
        slot.Attachment = attachment;
        return mat;
    }

    public Material CreateMeshAttachmentByTexture(Slot slot, Texture2D texture)
    {
        if (slot == null)
        {
            return null;
        }
        var currentAttachment = slot.Attachment as MeshAttachment;
        if (currentAttachment == null || texture == null)
        {
            return null;
        }
        // The geometry arrays below are assigned by reference, so the new mesh shares them with
        // the old attachment.
        MeshAttachment attachment = new MeshAttachment(currentAttachment.Name);
        attachment.RendererObject = CreateRegion(texture);
        attachment.Path = currentAttachment.Path;

        attachment.Bones = currentAttachment.Bones;
        attachment.Edges = currentAttachment.Edges;
        attachment.Triangles = currentAttachment.triangles;
        attachment.Vertices = currentAttachment.Vertices;
        attachment.WorldVerticesLength = currentAttachment.WorldVerticesLength;
        attachment.HullLength = currentAttachment.HullLength;

        // These region bounds span the full texture; UpdateUVs then turns the copied RegionUVs
        // into final UVs within them, so it must come after every Region field is set.
        attachment.RegionRotate = false;
        attachment.RegionU = 0;
        attachment.RegionV = 1;
        attachment.RegionU2 = 1;
        attachment.RegionV2 = 0;
        attachment.RegionUVs = currentAttachment.RegionUVs;
        attachment.UpdateUVs();
        Material mat = new Material(Shader.Find("Sprites/Default"));
        mat.mainTexture = texture;
        (attachment.RendererObject as AtlasRegion).page.rendererObject = mat;
        slot.Attachment = attachment;
        return mat;
    }


    /// <summary>
    /// Builds an unpacked, untrimmed region the same size as the texture; a 256x128 texture gives a
    /// 256x128 region on a 256x128 page. The page's rendererObject is left for the caller to set.
    /// </summary>
    private AtlasRegion CreateRegion(Texture2D texture)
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
    /// Releases every texture and material the cache still holds; entries stored as null are
    /// skipped.
    /// </summary>
    void OnDestroy()
    {
        foreach (Material mat in _slotDictionary.Values)
        {
            if (mat != null)
            {
                Destroy(mat.mainTexture);
                Destroy(mat);
            }
        }
        _slotDictionary.Clear();
    }
}
