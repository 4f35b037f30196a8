/*
 * Static helpers for Spine skeletons. changeAttachment replaces the attachment in a named slot
 * with one built from an atlas region. It copies the old attachment's placement and geometry so
 * the new image sits where the old one did, and it returns false when the slot or its attachment
 * is missing. The string overload first loads the AtlasAsset from Resources. setAnimation restarts
 * track 0 with one animation, optionally resetting the skeleton to its setup pose first.
 */
using UnityEngine;
using Spine;
using Spine.Unity;
using System.IO;
using Spine.Unity.Modules;

public class SpineUtil
{
    public static bool changeAttachment(Skeleton skeleton, string slotName, string attachmentName, string atlasAssetFile, string path)
    {
        // Resources.Load gives null for a missing path, and the overload below then dereferences
        // that null when it reads the atlas text.
        AtlasAsset atlasAsset = Resources.Load(atlasAssetFile, typeof(AtlasAsset)) as AtlasAsset;
        return SpineUtil.changeAttachment(skeleton, slotName, attachmentName, atlasAsset, path);
    }

    public static bool changeAttachment(Skeleton skeleton, string slotName, string attachmentName, AtlasAsset atlasAssetFile, string path)
    {
        Skin skin = skeleton.Skin;
        Slot slot = skeleton.FindSlot(slotName);
        if (slot == null || slot.attachment == null)
        {
            Debug.Log("slot or attachment not found------------->");
            return false;
        }
        // Mesh and bounding box are tested by type; anything else is handled as a region.
        AttachmentType type = slot.attachment is MeshAttachment ? AttachmentType.Mesh : slot.attachment is BoundingBoxAttachment ? AttachmentType.Boundingbox : AttachmentType.Region;
        // A fresh Atlas is parsed from the asset's text on every call and nothing is cached;
        // MaterialsTextureLoader ties its pages to the asset's materials.
        Atlas atlas = new Atlas(new StringReader(atlasAssetFile.atlasFile.text), string.Empty, new MaterialsTextureLoader(atlasAssetFile));
        AtlasAttachmentLoader aal = new AtlasAttachmentLoader(new Atlas[] { atlas });
        switch (type)
        {
            case AttachmentType.Region:
                RegionAttachment ra = (RegionAttachment)slot.attachment;
                // The loader looks up path in that atlas to supply the region; attachmentName only
                // names the new attachment.
                RegionAttachment regionAttachment = aal.NewRegionAttachment(skin, attachmentName, path);
                regionAttachment.X = ra.X;
                regionAttachment.Y = ra.Y;
                regionAttachment.ScaleX = ra.ScaleX;
                regionAttachment.ScaleY = ra.ScaleY;
                regionAttachment.Rotation = ra.Rotation;
                regionAttachment.Width = ra.Width;
                regionAttachment.Height = ra.Height;
                regionAttachment.Path = path;

                regionAttachment.R = ra.R;
                regionAttachment.G = ra.G;
                regionAttachment.B = ra.B;
                regionAttachment.A = ra.A;

                // UVs holds u,v pairs for the four corners, so the odd indices are v values; each
                // is flipped, turning 0.25 into 0.75.
                regionAttachment.UVs[1] = 1f - regionAttachment.UVs[1];
                regionAttachment.UVs[3] = 1f - regionAttachment.UVs[3];
                regionAttachment.UVs[5] = 1f - regionAttachment.UVs[5];
                regionAttachment.UVs[7] = 1f - regionAttachment.UVs[7];

                // Recomputes the corner offsets from the X, Y, scale, rotation, width and height
                // copied above, so it must follow them.
                regionAttachment.UpdateOffset();

                slot.Attachment = regionAttachment;                
                break;
            case AttachmentType.Boundingbox:
                BoundingBoxAttachment ba = (BoundingBoxAttachment)slot.attachment;
                BoundingBoxAttachment boundingBoxAttachment = aal.NewBoundingBoxAttachment(skin, attachmentName);
                // The new bounding box shares the old vertex array by reference.
                boundingBoxAttachment.vertices = ba.vertices;
                slot.Attachment = boundingBoxAttachment;
                break;
            case AttachmentType.Mesh:
                MeshAttachment ma = (MeshAttachment)slot.attachment;
                // The U bounds stay as the loader set them from the atlas region, while the V
                // bounds and sizes come from the old mesh; UpdateUVs then derives the final UVs
                // from RegionUVs.
                MeshAttachment meshAttachment = aal.NewMeshAttachment(skin, attachmentName, path);
                meshAttachment.RegionV = ma.RegionV;
                meshAttachment.RegionV2 = ma.RegionV2;
                meshAttachment.RegionRotate = ma.RegionRotate;
                meshAttachment.RegionOffsetX = ma.RegionOffsetX;
                meshAttachment.RegionOffsetY = ma.RegionOffsetY;
                meshAttachment.RegionWidth = ma.RegionWidth;
                meshAttachment.RegionHeight = ma.RegionHeight;
                meshAttachment.RegionOriginalWidth = ma.RegionOriginalWidth;
                meshAttachment.RegionOriginalHeight = ma.RegionOriginalHeight;
                meshAttachment.Vertices = ma.Vertices;
                meshAttachment.RegionUVs = ma.RegionUVs;
                meshAttachment.Triangles = ma.Triangles;
                meshAttachment.HullLength = ma.HullLength;
                meshAttachment.Path = path;
                meshAttachment.UpdateUVs();
                slot.Attachment = meshAttachment;
                break;
            default:
                Debug.Log("AttachmentType not found------------->");
                return false;
        }
        return true;
    }

    public static void setAnimation(SkeletonAnimation animation, string animationName, bool loop,bool reset=false)
    {
		// Setting the setup pose clears bone and slot changes left by the previous animation.
		if (reset) {
			animation.skeleton.SetToSetupPose ();
		}
			
        // Clearing every track leaves only the new animation on track 0 playing.
        animation.state.ClearTracks();

        animation.state.SetAnimation(0, animationName, loop);
    }
}
