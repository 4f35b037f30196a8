// Level 2 "L2Spa", as its Unity scene held it: SpaPageManager + SpaContent + SpaUIManager, the model's
// face with its acne spots, seaweed spots, cream blobs and mask zone, the plate of tools (foam and
// rinse, acne, seaweed, mask and mask peel, cream), the mask brush, the seaweed Plate, and the
// UnityEvent listeners the Inspector held (tool event -> content handler).
using UnityEngine;
using Spine.Unity;

namespace Player
{
	public static class L2Spa
	{
		[Scene("L2Spa")]
		static void Scene()
		{
			Canvas canvas = Level.Base();
			// The canvas lies on the content's plane (z 50, where SpaContent brings it back after each zoom), so the rinse
			// tool's trigger and the bubbles it reaches for are measured in one plane.
			canvas.transform.position = new Vector3(0, 0, 50);
			GameObject root = Build.Go("Content");
			root.transform.localPosition = new Vector3(0, 0, 50);
			SpaContent spa = root.Add<SpaContent>();
			SpaUIManager ui = canvas.Add<SpaUIManager>();
			spa._UICanver = ui;
			ui.lockSprite = Resources.Load<Sprite>("lock");
			Level.TitleCard(canvas, 2, spa);

			ToolsPlate plate = Level.Plate(canvas);
			spa.toolsPlate = ui.toolsPlate = plate;
			spa.secondTools = Level.Second(canvas);

			// The model and her face (world units, under the content).
			Animator model = Build.Go("model", root.transform, 10, 0).Add<Animator>();
			spa._skeEm = model;
			spa._skedialog = Build.Go("dialogModel", root.transform, -8, 0).Add<SkeletonAnimation>();
			Transform face = model.transform;
			GameObject foam = Build.Go("Foam", face, 0, 0.3f);
			foam.Box(3, 3);
			GameObject rinse = Build.Go("Rinse", face, 0, 0.3f);
			rinse.Box(5, 5); // wider than the foam: bubbles scatter up to 0.7 around where they were made
			Transform acnes = Build.Go("Acnes", face).transform;
			Transform weeds = Build.Go("Seaweeds", face).transform;
			spa._poxsss = acnes;
			float[] xs = { -0.6f, 0.6f, -0.7f, 0.7f }, ys = { 0.9f, 0.9f, -0.3f, -0.3f };
			for (int i = 0; i < 4; i++)
			{
				SpriteRenderer acne = Build.Sprite("Acne" + (i + 1), acnes, xs[i], ys[i], 0.4f, 0.4f);
				Build.Go("Acne_d", acne.transform).Add<SpriteRenderer>();
				SpriteRenderer weed = Build.Sprite("Seaweed" + (i + 1), weeds, xs[i], ys[i], 0.6f, 0.6f);
				weed.color = new Color(1, 1, 1, 0);
				weed.Add<SpriteDrag>();
				weed.Add<SeaWeed>();
				SpriteRenderer shine = Build.Go("shine", weed.transform).Add<SpriteRenderer>();
				shine.color = new Color(1, 1, 1, 0);
			}
			spa._masksZone = Build.Go("MaskZone", face, 0, 0.3f).transform;
			spa._masksZone.gameObject.Box(3, 3);
			RenderTexturePainter mask = Build.Go("faceMask", face, 0, 0.3f).Add<RenderTexturePainter>();
			mask.Add<BoxCollider2D>().size = new Vector2(2.56f, 2.56f);
			mask.sourceTexture = Resources.Load<Texture2D>("L2Spa/1");
			RenderTexturePainter maskStroke = Build.Go("faceMaskStroke", face, 0, 0.3f).Add<RenderTexturePainter>();
			maskStroke.sourceTexture = mask.sourceTexture;
			PaintCompleteChecker brushCheck = mask.Add<PaintCompleteChecker>();
			PaintCompleteChecker peelCheck = mask.Add<PaintCompleteChecker>();
			spa._creams = Build.Go("Creams", face).Add<CreamsContral>();
			Build.Go("wrinkles", face).Add<SpriteRenderer>();
			float[] cx = { -0.6f, 0.6f, 0 }, cy = { 0.6f, 0.6f, -0.6f };
			for (int i = 0; i < 3; i++)
			{
				GameObject blob = Build.Go("Cream" + (i + 1), spa._creams.transform, cx[i], cy[i]);
				blob.Box(0.6f, 0.6f);
				GameObject cream = Build.Go("cream", blob.transform);
				cream.Add<SpriteRenderer>().sprite = Resources.Load<Sprite>("cream");
				cream.transform.localScale = Vector3.zero;
				CreamFingerHover hover = blob.Add<CreamFingerHover>();
				hover._creamcontral = spa._creams;
				Build.Wire(hover.onTouchBeganEvent, spa, "removeCircleFingertips");
			}
			spa._circleFingerTip = Build.Go("fingerCircle", face, 0.3f, 0).Add<Animator>();
			spa._circleFingerTip.transform.localScale = Vector3.zero;

			// The plate the used seaweed goes on: it slides in from the bottom left while one is dragged.
			SpriteRenderer plateSr = Build.Sprite("Plate", null, -6.08f, -2.6f, 0.64f, 0.64f);
			plateSr.transform.localScale = new Vector3(3, 3, 1);
			Plate dish = plateSr.Add<Plate>();
			dish.emptySprite = Build.Go("emptySprite", dish.transform).Add<SpriteRenderer>().transform;
			dish.spritesLayer = Build.Go("spritesLayer", dish.transform).transform;
			foreach (SpriteDrag weed in weeds.GetComponentsInChildren<SpriteDrag>())
			{
				SeaWeedDragT used = weed.Add<SeaWeedDragT>();
				used.plate = dish;
				used.collidersContainer = dish.transform;
				used._placeSprite = Resources.Load<Sprite>("seaweed_used");
				Build.Wire(used.OnDragBeganSpriteEvent, spa, "onCatchBegan");
				Build.Wire(used.OnCatchSpriteEvent, spa, "onCatchSprite");
			}

			// The plate's tools.
			BubbleTool tool1 = Level.Tool<BubbleTool>(plate, "tool1", 240);
			tool1.collidersContainer = foam.transform;
			tool1.bubblePrefabs = new[] { Engine.BuildAsset(Bubble).transform };
			Build.Wire(tool1.onCountChange, spa, "OnBubbleToolAdd", tool1);
			Build.Wire(tool1.onComplete, spa, "OnBubbleToolAddComplete", tool1);
			BubbleRemoveTool tool1_1 = Level.Tool<BubbleRemoveTool>(plate, "tool1_1", 240);
			tool1_1.transform.localScale = Vector3.zero;
			tool1_1.collidersContainer = rinse.transform;
			tool1_1.TriggerPos = new System.Collections.Generic.List<Transform> { tool1_1.transform };
			tool1_1.triggerRadius = 1; // as wide as L5's dryer
			Build.Wire(tool1_1.onComplete, spa, "OnBubbleRemoveComplete", tool1_1);

			AcneTool tool2 = Level.Tool<AcneTool>(plate, "tool2", 120);
			tool2.collidersContainer = acnes;
			tool2._spriteTem = Resources.Load<Sprite>("acne_squeezed");
			Build.Wire(tool2.onFinishOnceEvent, spa, "tool2FinishOnce");
			Build.Wire(tool2.onAllFinishEvent, spa, "tool2AllFinish");

			SeaWeedTool tool3 = Level.Tool<SeaWeedTool>(plate, "tool3", 0);
			tool3.collidersContainer = weeds;
			Level.Mask(tool3);
			Build.Wire(tool3.onFinishOnceEvent, spa, "onPlaceweedOnce", tool3);

			T1DragCheck tool4 = Level.Tool<T1DragCheck>(plate, "tool4", -120);
			tool4.collidersContainer = spa._masksZone;
			Build.Wire(tool4.onHoverCollisionsEvt, spa, "dressTool4ONHover");
			MaskCleanTool tool4_1 = Level.Tool<MaskCleanTool>(plate, "tool4_1", -120);
			tool4_1.transform.localScale = Vector3.zero;
			tool4_1.painterCanvas = new[] { mask };
			tool4_1._checkers = peelCheck;
			Build.Wire(tool4_1.onAllFinishEvent, spa, "onfinishMaskClean");

			CreamTool tool5 = Level.Tool<CreamTool>(plate, "tool5", -240);
			tool5.collidersContainer = spa._creams.transform;
			Build.Wire(tool5.onAllFinishEvent, spa, "ontool5halfFinish");

			// The mask brush comes in from the right edge (to local x -140) once a mask is chosen.
			Transform right = Build.Ui("right", canvas.transform, 512, 0).transform;
			spa._maskBrushPath = Build.Ui("maskBrushPath", right, 100, 0).transform;
			MaskTool brush = Level.Tool<MaskTool>(spa._maskBrushPath, "brush", 0);
			brush.isDragValidCheck = false;
			Build.Image("brushColor", brush.transform, 0, 30, 40, 40);
			brush.brushsprite = new Sprite[4];
			for (int i = 0; i < 4; i++) brush.brushsprite[i] = Resources.Load<Sprite>("L2Spa/brush" + (i + 1));
			brush.paintCanvas = mask;
			brush.tempPaintCanvas = maskStroke;
			brush._checkers = brushCheck;
			Build.Wire(brush.onAllFinishEvent, spa, "onfinishBrushMask");
			SpaPageManager page = Build.Go("SpaPageManager").Add<SpaPageManager>();
			page._scene = spa;
			page._ui = ui;
		}

		static GameObject Bubble()
		{
			GameObject b = Build.Go("bubble");
			b.Add<SpriteRenderer>().sprite = Resources.Load<Sprite>("bubble");
			b.transform.localScale = new Vector3(0.4f, 0.4f, 1);
			return b;
		}

		/// <summary>The face-mask strip: eight masks (four brush colours, MaskTool maps 5..8 onto 1..4).</summary>
		[Prefab("Spa2ndTools/SpaMask")]
		static GameObject SpaMask() { return Level.Strip("SpaMask", 8); }
	}
}
