// Level 5, the hair salon (scene L5Hair): L5PageManger, HairContent with its back view (Spine) and
// front view (Bones2D), HairUIManger, the plate (tool1 shampoo, tool2 dryer, tool3..tool5 style, colour,
// accessory), the SecondTools panel the strips load into and the Next button.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

namespace Player
{
	public static class L5Hair
	{
		[Scene("L5Hair")]
		static void Scene()
		{
			Registry.Folders["IconHair/Atlas"] = new Dictionary<string, int> { { "hairStyle", 5 }, { "hairColor", 10 }, { "hairWear", 5 } };
			Canvas canvas = Level.Base();
			GameObject content = Build.Go("Content");
			HairContent hair = content.Add<HairContent>();

			// The back view: Spine model with the hair sprites (hue material) and the zones the tools use.
			GameObject back = Build.Go("modelBack", content.transform, 0.5f, -0.5f);
			hair._modelBack = back.Add<SkeletonAnimation>();
			hair._modelBackChange = back.Add<DressChangeSlotTexContral>();
			hair._modelBackChange._SkeAniamtion = hair._modelBack;
			hair._hairBackSpr = Build.Go("hairBack", back.transform).Add<SpriteRenderer>();
			hair._hairBackSpr.sharedMaterial = new Material(Shader.Find("Custom/Hue"));
			hair._hairBackSprVice = Build.Go("hairBackVice", back.transform).Add<SpriteRenderer>();
			hair._hairBackSprVice.sharedMaterial = hair._hairBackSpr.sharedMaterial;
			hair._hairBackSprVice.color = new Color(1, 1, 1, 0);
			hair._hairwearSpr = Build.Go("hairwear", back.transform, 0, 1.5f).Add<SpriteRenderer>();
			Transform wash = Level.Zone("washZone", back.transform, 0, 0.5f, 3, 3, "hairWash");
			Transform dry = Level.Zone("dryZone", back.transform, 0, 0.5f, 5, 5, "hairDry"); // wider than the wash: the bubbles scatter
			hair._StyleZone = Level.Zone("StyleZone", back.transform, 0, 0.5f, 3, 3);
			hair._ColorZone = Level.Zone("ColorZone", back.transform, 0, 0.5f, 3, 3);
			hair._hairWearZone = Level.Zone("hairWearZone", back.transform, 0, 1.5f, 2, 1);

			// The front view, off screen until Next: Animator with its armature and the earlier make-up and dress.
			GameObject front = Build.Go("modelFront", content.transform, 10, 0);
			hair._model = Build.Go("model", front.transform).Add<Animator>();
			hair._model.Add<Bones2D.Armature>();
			hair._emptySkin = Resources.Load<Texture2D>("L3Makeup/emptyskin");
			hair._matailmuiltAlpha = new Material(Shader.Find("Custom/MultiAlpha"));
			hair._topsprite = Build.Renderer("top", hair._model.transform);
			hair._changeBagSprite = Build.Renderer("bag", hair._model.transform);
			hair._makeBlush = Build.Renderer("blush", hair._model.transform);
			hair._makeLipstick = Build.Renderers("lipstick", 6, hair._model.transform);
			hair._makeEyeshadow = Build.Renderers("eyeshadow", 2, hair._model.transform);
			hair._makeEyeliner = Build.Renderers("eyeliner", 2, hair._model.transform);
			hair._makeEyelash = Build.Renderers("eyelash", 2, hair._model.transform);
			hair._hidemouth = Build.Renderer("hidemouth", hair._model.transform).gameObject;

			hair.secondTools = Level.Second(canvas);
			ToolsPlate plate = Level.Plate(canvas);
			hair._toolsPlate = plate;
			HairUIManger ui = canvas.Add<HairUIManger>();
			ui.toolsPlate = plate;
			ui.lockSprite = Resources.Load<Sprite>("UI/lock");
			hair._ui = ui;

			BubbleTool shampoo = Level.Tool<BubbleTool>(plate, "tool1", 240);
			shampoo.collidersContainer = wash;
			shampoo.bubblePrefabs = new[] { Engine.BuildAsset(() => Bubble()).transform };
			Build.Wire(shampoo.onCountChange, hair, "OnBubbleToolAdd", shampoo);
			Build.Wire(shampoo.onComplete, hair, "OnBubbleToolAddComplete", shampoo);

			BubbleRemoveTool dryer = Level.Tool<BubbleRemoveTool>(plate, "tool2", 120);
			dryer.collidersContainer = dry;
			dryer._bubble = new List<Transform>();
			dryer.TriggerPos = new List<Transform> { Build.Go("air", dryer.transform).transform };
			dryer.triggerRadius = 1;
			Level.Mask(dryer);
			Build.Wire(dryer.onComplete, hair, "OnBubbleRemoveComplete", dryer);

			Transform[] zones = { hair._StyleZone, hair._ColorZone, hair._hairWearZone };
			for (int i = 0; i < 3; i++)
			{
				T1DragCheck tool = Level.Tool<T1DragCheck>(plate, "tool" + (i + 3), -i * 120);
				tool.collidersContainer = zones[i];
				Level.Mask(tool);
				Build.Wire(tool.onHoverCollisionsEvt, hair, "tool" + (i + 3) + "ONHover");
			}

			Image next = Build.Image("btn_next", canvas.transform, 440, -300, 120, 120);
			next.transform.localScale = Vector3.zero;
			hair._nextBtn = next.Add<UIButtonDown>();

			Level.TitleCard(canvas, 5, hair);
			Build.Go("PageManager").Add<L5PageManger>()._scene = hair;
		}


		// The foam bubble the shampoo leaves (a prefab held by the tool).
		static GameObject Bubble()
		{
			GameObject b = Build.Go("bubble");
			b.transform.localScale = Vector3.one * 0.5f;
			b.Add<SpriteRenderer>().sprite = Resources.Load<Sprite>("L5Hair/bubble");
			return b;
		}
	}
}
