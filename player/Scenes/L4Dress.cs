// Level 4 (L4Dress), as its Unity scene held it: L4PageManger, DressContent with the Bones2D model,
// the make-up renderers, the five target zones and the Next button, DressUIManger, a plate of five
// drop tools (T1DragCheck, each calling toolNONHover) and the Dress2nd strips the tools open.
using UnityEngine;
using UnityEngine.UI;
using Bones2D;

namespace Player
{
	public static class L4Dress
	{
		[Scene("L4Dress")]
		static void Scene()
		{
			Canvas canvas = Level.Base();
			Build.Go("DontDestory").Add<DontDestroy>();
			GameObject root = Build.Go("Content");
			DressContent content = root.Add<DressContent>();

			// the model: DontDestroyMark keeps it (under /DontDestory) when the level ends
			GameObject model = Build.Go("model", Build.Go("L4Model", root.transform, 1.5f, -0.3f).transform);
			content._model = model.Add<Animator>();
			model.Add<Armature>();
			model.Add<DontDestroyMark>();
			content._emptySkin = Resources.Load<Texture2D>("L3Makeup/emptyskin");
			content._matailmuiltAlpha = new Material(Shader.Find("Custom/MultiAlpha"));
			content._hidemouth = Build.Go("hidemouth", model.transform, 0, 2.2f);
			content.lipstick_2 = Build.Go("lipstick_2", model.transform, 0, 2.2f);
			content._makeEyeshadow = Build.Renderers("eyeshadow", 2, model.transform, 0, 2.2f);
			content._makeEyeliner = Build.Renderers("eyeliner", 2, model.transform, 0, 2.2f);
			content._makeEyelash = Build.Renderers("eyelash", 2, model.transform, 0, 2.2f);
			content._makeBlush = Build.Renderers("blush", 1, model.transform, 0, 2.2f)[0];
			content._makeLipstick = Build.Renderers("lipstick", 6, model.transform, 0, 2.2f);
			content._topsprite = Build.Go("top", model.transform, 0, 2.8f).Add<SpriteRenderer>();

			// the zones the tools and their strip items are dropped on
			content.topZone = Level.Zone("topZone", model.transform, 0, 2.7f, 1.4f, 0.8f);
			content.dressZone = Level.Zone("dressZone", model.transform, 0, 1.2f, 1.6f, 1.4f);
			content.tailZone = Level.Zone("tailZone", model.transform, 0, -0.6f, 1.2f, 1.6f);
			content.finZone = Level.Zone("finZone", model.transform, 0, -2.2f, 1.8f, 1f);
			content.bagZone = Level.Zone("bagZone", model.transform, 1.3f, 0.6f, 0.8f, 0.8f);
			content.bagZone.gameObject.Add<SpriteRenderer>();
			Transform[] zones = { content.topZone, content.dressZone, content.tailZone, content.finZone, content.bagZone };

			content.secondTools = Level.Second(canvas);
			ToolsPlate plate = Level.Plate(canvas);
			content._toolsPlate = plate;
			DressUIManger ui = Build.Ui("DressUI", canvas.transform).Add<DressUIManger>();
			ui.toolsPlate = plate;
			ui.lockSprite = Resources.Load<Sprite>("UI/lock");
			content._ui = ui;
			for (int i = 0; i < 5; i++)
			{
				T1DragCheck tool = Level.Tool<T1DragCheck>(plate, "tool" + (i + 1), 240 - i * 120);
				tool.collidersContainer = zones[i];
				Build.Wire(tool.onHoverCollisionsEvt, content, "tool" + (i + 1) + "ONHover");
			}

			content._nextBtn = Launch.Button("btn_next", canvas, 440, -300).gameObject.GetComponent<UIButtonDown>();
			content._nextBtn.Add<UIButtonShow>();
			Level.TitleCard(canvas, 4, content);
			Build.Go("L4PageManger").Add<L4PageManger>()._scene = content;
		}

		/// <summary>A strip of five items; the loader shows the part's icons.</summary>
		[Prefab("Dress2nd/Top"), Prefab("Dress2nd/Dress"), Prefab("Dress2nd/Tail"), Prefab("Dress2nd/Fin"), Prefab("Dress2nd/Bag")]
		static GameObject Strip(string path)
		{
			string part = path.Substring("Dress2nd/".Length);
			GameObject strip = Level.Strip(part, 5);
			strip.GetComponent<ToolsImageLoader>().imagePrefix = "Dress2nd/" + part.ToLower() + "_";
			return strip;
		}
	}
}
