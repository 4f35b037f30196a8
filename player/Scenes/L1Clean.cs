// Level 1 "L1Clean", as its Unity scene held it: the page manager, the content (L2SpaEtcScene), its UI
// manager, the "put things in order" mini-game, the friend (Spine) and the mermaid (Bones2D) models,
// and the plate tools with their targets on the mermaid. The mermaid starts as a close-up (hair, face,
// rubbish) and the content shrinks her to 0.4 at (0.2, -7) for the cloth and tail dirt.
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

namespace Player
{
	public static class L1Clean
	{
		static readonly string[] BagItems = { "makeupBag_lipstick", "makeupBag_mirror", "makeupBag_comb", "makeupBag_powder", "makeupBag_perfume" };
		static readonly string[] SchoolItems = { "schoolNote", "school_book", "school_pencil", "school_ruler" };

		[Scene("L1Clean")]
		static void Scene()
		{
			Canvas canvas = Level.Base();
			L2SpaEtcScene content = Build.Go("L1Content").Add<L2SpaEtcScene>();
			content._UICanver = canvas.Add<L2SpaEtcUIManager>();
			content._normalSprMat = new Material(Shader.Find("Sprites/Default"));
			Level.TitleCard(canvas, 1, content);

			// the models: the friend beside, the mermaid whose parent moves her between dialog and play
			content._skeFk = Build.Go("fk", null, 2.5f, -0.5f).Add<SkeletonAnimation>();
			GameObject emRoot = Build.Go("emRoot", null, -2.5f, 1f);
			emRoot.transform.localScale = Vector3.one * 0.3f;
			Transform em = Build.Go("em", emRoot.transform, 0, -20).transform;
			content._skeEm = em.Add<Bones2D.Armature>();
			content._hair = Level.Zone("hair", em, 0, 21.8f, 2.4f, 1.2f, "hair1");
			content._hair.GetChild(0).Add<SpriteRenderer>();
			content._debris = Build.Go("debris", em).transform;
			Build.Sprite("rubbish1", content._debris, -1.8f, 19.2f, 0.6f, 0.6f);
			Build.Sprite("rubbish2", content._debris, 1.8f, 19.4f, 0.6f, 0.6f);
			Build.Sprite("rubbish3", content._debris, -1.6f, 20.8f, 0.6f, 0.6f);
			GameObject faceDirt = Build.Go("faceDirt", em, 0, 20.2f);
			faceDirt.Box(1.6f, 1f);
			RenderTexturePainter painter = faceDirt.Add<RenderTexturePainter>();
			painter.paintType = RenderTexturePainter.PaintType.Fill;
			painter.canvasWidth = 160;
			painter.canvasHeight = 100;
			PaintCompleteChecker checker = faceDirt.Add<PaintCompleteChecker>();
			checker.canvasWidth = 160;
			checker.canvasHeight = 100;
			content._faceDirt = faceDirt;
			content._faceBobble = faceDirt.transform;
			content._redDirt = Build.Go("clothDirt", em, 0, 16).transform;
			Build.Sprite("clothDirt1", content._redDirt, -1, 0, 1.5f, 1.5f);
			Build.Sprite("clothDirt2", content._redDirt, 1, 0.5f, 1.5f, 1.5f);
			Transform tail = Build.Go("tailDirt", em, 0.8f, 11).transform;
			Build.Sprite("tailDirt1", tail, 0, 0, 1.5f, 1.5f);

			MiniGame(canvas, content);

			ToolsPlate plate = Level.Plate(canvas);
			content.toolsPlate = content._UICanver.toolsPlate = plate;

			CleanTool tool1 = Level.Tool<CleanTool>(plate, "tool1", 280);
			tool1.collidersContainer = content._debris;
			tool1.plate = RubbishPlate();
			tool1.cleanCount = 3;
			tool1.cleanSoundPath = "Tools/comm_pick";
			tool1.MoveingSprite = Sprites("rubbish_move", 3);
			tool1.PlaceSprite = Sprites("rubbish_place", 3);
			Build.Wire(tool1.OnCatchSpriteEvent, content, "catchOneEvent");
			Build.Wire(tool1.onAllFinishEvent, content, "onCatchFinish", tool1);

			CombTool tool2 = Level.Tool<CombTool>(plate, "tool2", 140);
			tool2.collidersContainer = content._hair;
			Build.Wire(tool2.onFinishOnceEvent, content, "onCombFinishOnce", tool2);
			Build.Wire(tool2.onAllFinishEvent, content, "onCombFinish", tool2);

			DeskRubbishCleanTool tool3 = Level.Tool<DeskRubbishCleanTool>(plate, "tool3", 0);
			tool3.painterCanvas = new[] { painter };
			tool3._checkers = checker;
			Build.Wire(tool3.onAllFinishEvent, content, "onPaintFinish", tool3);

			DirtHideTool tool4 = Level.Tool<DirtHideTool>(plate, "tool4", -140);
			tool4.collidersContainer = content._redDirt;
			Level.Mask(tool4);
			Build.Wire(tool4.OnfinishToolevent, content, "onClothDirtCleanfinish", tool4);

			DirtHideTool tool5 = Level.Tool<DirtHideTool>(plate, "tool5", -280);
			tool5.collidersContainer = tail;
			Level.Mask(tool5);
			Build.Wire(tool5.OnfinishToolevent, content, "onTailDirtCleanfinish", tool5);
			Build.Go("PageManager").Add<L2PageManager>()._scene = content;
		}

		// The plate the rubbish goes on: it slides in from the bottom right, from off the screen.
		static Plate RubbishPlate()
		{
			GameObject go = Build.Go("Plate", null, 5.12f + 0.64f, -2.6f);
			go.transform.localScale = new Vector3(2, 2, 1);
			go.Add<SpriteRenderer>().sprite = Resources.Load<Sprite>("plate");
			go.Box(0.64f, 0.64f);
			Plate plate = go.Add<Plate>();
			plate.plateType = Plate.PlateType.Right;
			plate.emptySprite = Build.Go("emptySprite", go.transform).transform;
			plate.emptySprite.Add<SpriteRenderer>();
			plate.spritesLayer = Build.Go("spritesLayer", go.transform).transform;
			return plate;
		}

		static Sprite[] Sprites(string prefix, int count)
		{
			Sprite[] s = new Sprite[count];
			for (int i = 0; i < count; i++) s[i] = Resources.Load<Sprite>(prefix + (i + 1));
			return s;
		}

		// "Put things in order": items on a row, the make-up bag and the school panel below; each target
		// holds a hidden image of each item, and each item's events go to the mini-game's handlers.
		static void MiniGame(Canvas canvas, L2SpaEtcScene content)
		{
			GameObject panel = Build.Ui("MiniGame", canvas.transform, 0, 0, 1024, 768);
			panel.transform.localScale = Vector3.zero;
			L1MiniGameContral game = panel.Add<L1MiniGameContral>();
			content._minigame = game;
			Transform targets = Build.Ui("targets", panel.transform, 0, 0, 1024, 768).transform;
			game._makeupBag = Target("makeupBag", targets, -220, BagItems);
			game._school = Target("school", targets, 220, SchoolItems);
			string[] row = { "schoolNote", "makeupBag_lipstick", "school_book", "makeupBag_mirror", "makeupBag_comb", "school_pencil", "makeupBag_powder", "school_ruler", "makeupBag_perfume" };
			for (int i = 0; i < row.Length; i++)
			{
				bool bag = row[i].StartsWith("makeupBag");
				Image img = Build.Image(row[i], panel.transform, -400 + i * 100, 100, 80, 80);
				img.Add<UGUIDrag>();
				MiniGameDrag item = img.Add<MiniGameDrag>();
				item.tool_default_Image = Build.Image("icon", img.transform, 0, 0, 80, 80);
				item.collidersContainer = targets;
				item.isDragValidCheck = false;
				item.IsShowToolTips = false;
				Build.Wire(item.OnHoverconfirmEvent, game, bag ? "onMakeupBagHover" : "onSchoolPanelHover", item);
				Build.Wire(item.OndragbeganEvent, game, bag ? "onMakeUpBagBegan" : "onSchoolBegan");
				if (row[i] == "schoolNote") game._schoolNote = img.transform;
			}
		}

		static Transform Target(string name, Transform parent, float x, string[] items)
		{
			GameObject t = Build.Image(name, parent, x, -200, 260, 200).gameObject;
			t.Box(260, 200);
			foreach (string item in items) Build.Image(item, t.transform, 0, 0, 80, 80).color = new Color(1, 1, 1, 0);
			return t.transform;
		}
	}
}
