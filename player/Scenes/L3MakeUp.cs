// Level 3, L3MakeUp: the mermaid's make-up (eye shadow, liner, lashes, blush, lipstick), as its Unity
// scene held it: L6PageManager, L6MakeDressScene with the model and its face painters, L6MakeDressUi,
// the plate of PaintOnceTool painters and the second-tool panel.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
	public static class L3MakeUp
	{
		[Scene("L3MakeUp")]
		static void Scene()
		{
			Registry.Folders["IconMakeup/Atlas"] = new Dictionary<string, int> { { "eyeshadow", 10 }, { "eyeliner", 10 }, { "eyelash", 10 }, { "blush", 10 }, { "lipstick", 10 } };
			Canvas canvas = Level.Base();
			GameObject content = Build.Go("GameContent");
			L6MakeDressScene scene = content.Add<L6MakeDressScene>();

			// the model; its face painters are children so they follow it (eyes, cheeks and lips at scale 0.8)
			GameObject model = Build.Go("model", content.transform, 1, -2.2f);
			scene._makeModel = model.Add<Animator>();
			model.Add<Bones2D.Armature>();
			scene._mutileAlphaMat = new Material(Shader.Find("Sprites/Default"));
			scene.lipstick_2 = Build.Go("lipstick_2", model.transform, 0, 2.6f);
			Transform face = Build.Go("face", model.transform).transform;
			scene._eyeshadowPainter_o = Painter(face, "eyeshadowopen", "eyeshadowopenT", 4.2f, 240, 80);
			scene._eyeshadowPainter_c = Painter(face, "eyeshadowclose", "eyeshadowcolseT", 4.2f, 240, 80);
			scene._eyelinerPainter_o = Painter(face, "eyelineopen", "eyelineopenT", 4.2f, 240, 80);
			scene._eyelinerPainter_c = Painter(face, "eyelineclose", "eyelinecolseT", 4.2f, 240, 80);
			scene._eyelashPainter_o = Painter(face, "eyelashopen", "eyelashopenT", 4.2f, 240, 80);
			scene._eyelashPainter_c = Painter(face, "eyelashclose", "eyelashcloseT", 4.2f, 240, 80);
			scene._blushPainter_o = Painter(face, "blush", "blushT", 3.4f, 280, 70);
			scene._lipstickPainter = new RenderTexturePainter[6];
			scene._lipstickPainterT = new RenderTexturePainter[6];
			for (int i = 0; i < 6; i++)
			{
				scene._lipstickPainter[i] = Painter(face, "lips" + (i + 1), "lips" + (i + 1) + "T", 2.6f, 120, 60);
				scene._lipstickPainterT[i] = face.Find("lips" + (i + 1) + "T").GetComponent<RenderTexturePainter>();
			}
			scene.eyeShadowZone = Level.Zone("eyeShadowZone", face, 0, 3.4f, 3, 2.4f);

			ToolsPlate plate = Level.Plate(canvas);
			scene._makeToolsPlate = plate;
			PaintOnceTool t1 = Tool(plate, scene, "tool1", 220, "eyeshadow", "L3Makeup/shadow/c/", scene._eyeshadowPainter_c);
			Build.Wire(t1.onToolStart, scene, "onmodelCloseEye");
			Build.Wire(t1.onToolEnd, scene, "onmodelOpenEye");
			Tool(plate, scene, "tool2", 110, "eyeliner", "L3Makeup/eyeline/o/", scene._eyelinerPainter_o);
			Tool(plate, scene, "tool3", 0, "eyelash", "L3Makeup/eyelash/o/", scene._eyelashPainter_o);
			Tool(plate, scene, "tool4", -110, "blush", "L3Makeup/blush/", scene._blushPainter_o);
			Tool(plate, scene, "tool5", -220, "lipstick", "L3Makeup/lipstick/{0}/", scene._lipstickPainter);
			scene.secondTools = Level.Second(canvas);

			L6MakeDressUi ui = Build.Go("UIManager").Add<L6MakeDressUi>();
			ui.toolsPlate = plate;
			ui.lockSprite = Resources.Load<Sprite>("UI/lock");
			scene._l6UI = ui;
			scene._nextbtn = Launch.Button("btn_next", canvas, 440, -300).GetComponent<UIButtonDown>();
			scene._nextbtn.Add<UIButtonShow>();

			Level.TitleCard(canvas, 3, scene);
			L6PageManager page = Build.Go("PageManager").Add<L6PageManager>();
			page._scene = scene;
			page._ui = ui;
		}

		// A face painter (RenderAlpha, a collider for its area) and, beside it, the template painter its colour is stamped from.
		static RenderTexturePainter Painter(Transform face, string name, string template, float y, int w, int h)
		{
			RenderTexturePainter p = Build.Go(name, face, 0, y).Add<RenderTexturePainter>();
			p.canvasWidth = w;
			p.canvasHeight = h;
			p.Add<RenderAlpha>();
			p.gameObject.Box(w / Camera.PixelsPerUnit, h / Camera.PixelsPerUnit);
			RenderTexturePainter t = Build.Go(template, face, 0, y).Add<RenderTexturePainter>();
			t.paintType = RenderTexturePainter.PaintType.Fill;
			t.canvasWidth = w;
			t.canvasHeight = h;
			return p;
		}

		// A plate painter: paints its face painters with colour 0, its checker sits on the first of them;
		// the strip's done finishes it (OnEyeShadowSelectPaster), not the painting.
		static PaintOnceTool Tool(ToolsPlate plate, L6MakeDressScene scene, string name, float y, string second, string texPath, params RenderTexturePainter[] painters)
		{
			PaintOnceTool t = Level.Tool<PaintOnceTool>(plate, name, y);
			t._isShouldFinish = false;
			t._2ndtoolname = second;
			t.painterCanvas = new List<RenderTexturePainter>(painters);
			t.sourceTexPath = new string[painters.Length];
			for (int i = 0; i < painters.Length; i++) t.sourceTexPath[i] = string.Format(texPath, i + 1);
			t._checkers = painters[0].Add<PaintCompleteChecker>();
			t._checkers.canvasWidth = painters[0].canvasWidth;
			t._checkers.canvasHeight = painters[0].canvasHeight;
			Build.Wire(t.onPaintOnceFinishEvt, scene, "onToolPaintFinish", t);
			return t;
		}
	}
}
