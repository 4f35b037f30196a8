// Level 6, the nail salon (scene L6Nail): L6NailPageManager, L6NailScene with the front model (Bones2D)
// and the hand (its fingernails, hand paint and ring), L6NailUi, the plate (tool1 hand cream, tool2
// old polish scrub, tool3 hand paint, tool4 nail designer, tool5 ring), the SecondTools panel and the
// nail designer pop-up NailMakeContral (three pages: shape, colour, stones) with its SecondToolsPop.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
	public static class L6Nail
	{
		[Scene("L6Nail")]
		static void Scene()
		{
			Registry.Folders["IconHand/Atlas"] = new Dictionary<string, int> { { "handpaint", 5 }, { "ring", 5 }, { "fingerNail", 5 }, { "colorNail", 10 }, { "stoneNail", 10 } };
			Canvas canvas = Level.Base();
			Build.Go("DontDestory");
			SpriteRenderer playBg = Build.Go("playBg", Build.Go("backgroundImg").transform).Add<SpriteRenderer>();
			playBg.color = new Color(1, 1, 1, 0);
			GameObject content = Build.Go("GameContent");
			L6NailScene nail = content.Add<L6NailScene>();

			// The front model, off screen until the intro dialog: Animator with its armature and the earlier make-up and dress.
			nail._makeModel = Build.Go("model", content.transform, 10, 0).Add<Animator>();
			nail._modelArmature = nail._makeModel.Add<Bones2D.Armature>();
			nail._emptySkin = Resources.Load<Texture2D>("L3Makeup/emptyskin");
			nail._matailmuiltAlpha = new Material(Shader.Find("Custom/MultiAlpha"));
			nail._matHairColor = new Material(Shader.Find("Custom/Hue"));
			nail._topsprite = Build.Renderer("top", nail._makeModel.transform);
			nail._changeBagSprite = Build.Renderer("bag", nail._makeModel.transform);
			nail._makeBlush = Build.Renderer("blush", nail._makeModel.transform);
			nail._makeLipstick = Build.Renderers("lipstick", 6, nail._makeModel.transform);
			nail._makeEyeshadow = Build.Renderers("eyeshadow", 2, nail._makeModel.transform);
			nail._makeEyeliner = Build.Renderers("eyeliner", 2, nail._makeModel.transform);
			nail._makeEyelash = Build.Renderers("eyelash", 2, nail._makeModel.transform);

			// The hand (its parent slides in after the dialog), its fingernails and the zones the tools drop on.
			Transform hand = Build.Go("hand", Build.Go("handRoot", content.transform).transform, 1, -0.5f).transform;
			hand.Add<SpriteRenderer>();
			nail._handBase = hand;
			nail._handPaint = Build.Go("handPaint", hand, 0, -0.5f).Add<SpriteRenderer>();
			nail._ringSpr = Build.Go("ring", hand, 0.9f, 1.2f).Add<SpriteRenderer>();
			Transform creamZone = Build.Go("creamZone", hand).transform;
			SpriteRenderer cream = Build.Sprite("cream", creamZone, 0, -1, 1, 1);
			Build.Go("hand_cream", cream.transform).Add<SpriteRenderer>().transform.localScale = Vector3.zero;
			Transform polishZone = Build.Go("polishZone", hand).transform;
			Build.Sprite("oldPolish", polishZone, 0.2f, 2, 3.4f, 0.9f);
			nail._handpaintZone = Level.Zone("handpaintZone", hand, 0, -0.5f, 2, 2, "handpaint");
			nail._ringZone = Level.Zone("ringZone", hand, 0.9f, 1.2f, 0.5f, 0.5f, "ringFinger");
			Transform nails = Build.Go("fingerNails", hand).transform;
			// The thumb sits low, so tool4's way from the plate to any nail crosses no other nail.
			float[,] at = { { -1.4f, 0.3f }, { -0.5f, 2 }, { 0.2f, 2.3f }, { 0.9f, 2.1f }, { 1.6f, 1.7f } };
			nail._fingerNails = new SpriteRenderer[5];
			for (int i = 0; i < 5; i++) nail._fingerNails[i] = Build.Sprite("nail" + (i + 1), nails, at[i, 0], at[i, 1], 0.4f, 0.5f);

			nail.secondTools = Level.Second(canvas);
			ToolsPlate plate = Level.Plate(canvas);
			nail._makeToolsPlate = plate;
			L6NailUi ui = canvas.Add<L6NailUi>();
			ui.toolsPlate = plate;
			ui.lockSprite = Resources.Load<Sprite>("UI/lock");
			nail._l6UI = ui;

			CreamHoverTool creamTool = Level.Tool<CreamHoverTool>(plate, "tool1", 240);
			creamTool.collidersContainer = creamZone;
			Build.Wire(creamTool.onFinishCallEvent, nail, "tool1Finish");
			DirtHideTool polishTool = Level.Tool<DirtHideTool>(plate, "tool2", 120);
			polishTool.collidersContainer = polishZone;
			Build.Wire(polishTool.OnfinishToolevent, nail, "tool2Finish");
			T1DragCheck paintTool = Level.Tool<T1DragCheck>(plate, "tool3", 0);
			paintTool.collidersContainer = nail._handpaintZone;
			Build.Wire(paintTool.onHoverCollisionsEvt, nail, "tool3ONHover");
			L5DragTool designTool = Level.Tool<L5DragTool>(plate, "tool4", -120);
			designTool.collidersContainer = nails;
			Build.Wire(designTool.OnHoverconfirmEvent, nail, "tool4ONHover", designTool);
			T1DragCheck ringTool = Level.Tool<T1DragCheck>(plate, "tool5", -240);
			ringTool.collidersContainer = nail._ringZone;
			Build.Wire(ringTool.onHoverCollisionsEvt, nail, "tool5ONHover");

			Image next = Build.Image("btn_next", canvas.transform, 440, -300, 120, 120);
			next.Add<UIButtonShow>();
			nail._nextBtn = next.Add<UIButtonDown>();

			nail._nailMakePop = Designer(canvas, nail, ui);
			Level.TitleCard(canvas, 6, nail);
			Build.Go("PageManager").Add<L6NailPageManager>()._scene = nail;
		}

		// The nail designer pop-up, parked at x 768 (off the screen) until tool4 drops on a nail.
		static NailMakeContral Designer(Canvas canvas, L6NailScene scene, L6NailUi ui)
		{
			GameObject root = Build.Ui("NailMakePop", canvas.transform, 768, 0, Screen.width, Screen.height);
			root.Add<Canvas>();
			NailMakeContral pop = root.Add<NailMakeContral>();
			pop._nailScene = scene;
			pop._l6UI = ui;
			// the mask as wide as the designer, so that parked at x 768 it leaves the screen
			Build.Image("Mask", root.transform, 0, 0, 2 * (768 - Screen.width / 2), Screen.height);
			Transform popUp = Build.Ui("PopUp", root.transform, 0, 0, 700, 700).transform;

			// The nail being designed: the two painters between the photo's corner marks, the stone layer and the strip items' target.
			Transform node = Build.Ui("nailNode", popUp, 0, 110, 127, 278).transform;
			Build.Go("markpoint_1", node, -63.5f, 139);
			Build.Go("markpoint_4", node, 63.5f, -139);
			pop._paintNail = Painter("paintNail", node);
			pop._colorNail = Painter("colorNail", node);
			pop._nodeStone = Build.Ui("nodeStone", node, 0, 0, 127, 278).transform;
			pop._nailZone = Build.Go("nailZone", node).transform;
			pop._nailZone.gameObject.Box(127, 278);

			// The pages: each brush paints upwards onto the nail; the masked page holder also holds Next.
			Transform pages = Build.Image("pages", popUp, 0, -230, 600, 160).transform;
			pages.Add<Mask>();
			PopNailPaintTool shape = Level.Tool<PopNailPaintTool>(pages, "paintTool", 14.8f);
			shape.painterCanvas = new List<RenderTexturePainter> { pop._paintNail };
			shape.sourceTexPath = new[] { "L6Nail/NailPaint/" };
			PopNailColorTool colour = Level.Tool<PopNailColorTool>(pages, "colorTool", 14.8f);
			colour.painterCanvas = new List<RenderTexturePainter> { pop._colorNail };
			colour.sourceTexPath = new[] { "L6Nail/NailColor/" };
			colour._maskTexPath = "L6Nail/NailMask/";
			BaseTool stones = Build.Image("stoneTool", pages, 0, 14.8f, 100, 100).Add<BaseTool>();
			pop._tools = new BaseTool[] { shape, colour, stones };
			for (int i = 0; i < 3; i++)
			{
				Button items = Build.Image("popTool" + (i + 1), pop._tools[i].transform, 120, 0, 80, 80).Add<Button>();
				Build.Wire(items.onClick, pop, "popTool" + (i + 1) + "Click");
			}
			pop._btnNext = Build.Image("Next", pages, 240, 0, 100, 100).Add<UIButtonDown>();
			pop._btnClose = Build.Image("Close", popUp, 300, 300, 80, 80).Add<UIButtonDown>();
			pop._btnConfirm = Build.Image("Confirm", popUp, 300, 300, 80, 80).Add<UIButtonDown>();
			pop._nail2ndTools = Build.Ui("nail2ndTools", popUp, 0, -360, 700, 120).Add<SecondToolsPop>();
			return pop;
		}

		static RenderTexturePainter Painter(string name, Transform parent)
		{
			GameObject go = Build.Go(name, parent);
			go.layer = 8;
			go.transform.localScale = new Vector3(100, 100, 1);
			RenderTexturePainter p = go.Add<RenderTexturePainter>();
			p.canvasWidth = 127;
			p.canvasHeight = 278;
			return p;
		}
	}
}
