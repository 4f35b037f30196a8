// Scenes for scripts that no scene of the game names (issue "Scripts that no scene of the game names"):
// the dating page and the generic level template, each with what its host would give it.
using System.Linq;
using Bones2D;
using UnityEngine;

namespace Player
{
	public static class Spare
	{
		[Scene("L6Dating")]
		static void Dating()
		{
			Canvas canvas = Level.Base();
			GameObject content = Build.Go("Content");
			L6DatingContent c = content.Add<L6DatingContent>();
			GameObject model = Build.Go("model", content.transform);
			c._modelArmature = model.Add<Armature>();
			model.Add<Animator>();
			c._emptySkin = Resources.Load<Texture2D>("emptySkin");
			c._matailmuiltAlpha = Resources.Load<Material>("mutileAlpha");
			c._matHairColor = Resources.Load<Material>("hairColor");
			c._topsprite = Renderer("top", model);
			c._changeBagSprite = Renderer("bag", model);
			c._CeremenoyCrownSpr = Renderer("crown", model);
			c._CeremenoyNecklaceSpr = Renderer("necklace", model);
			c._CeremenoyBraceletSpr = Renderer("bracelet", model);
			c._CeremenoyStaffSpr = Renderer("staff", model);
			c._makeBlush = Renderer("blush", model);
			c._makeEyeshadow = Renderers("eyeshadow", model, 2);
			c._makeEyeliner = Renderers("eyeliner", model, 2);
			c._makeEyelash = Renderers("eyelash", model, 2);
			c._makeLipstick = Renderers("lipstick", model, 6);
			ToolsPlate plate = Level.Plate(canvas);
			for (int i = 1; i <= 3; i++) Level.Tool<BaseTool>(plate, "tool" + i, 200 - i * 120);
			L6DatingUI ui = canvas.Add<L6DatingUI>();
			ui.toolsPlate = plate;
			c._l6UI = ui;
			Build.Go("L6DatingPage").Add<L6DatingPage>()._scene = c;
		}

		static SpriteRenderer Renderer(string name, GameObject parent) { return Build.Go(name, parent.transform).Add<SpriteRenderer>(); }
		static SpriteRenderer[] Renderers(string name, GameObject parent, int n)
		{
			return Enumerable.Range(1, n).Select(i => Renderer(name + i, parent)).ToArray();
		}

		[Scene("LevelTemplate")]
		static void Template()
		{
			Canvas canvas = Level.Base();
			ToolsPlate plate = Level.Plate(canvas);
			for (int i = 1; i <= 3; i++) Level.Tool<BaseTool>(plate, "tool" + i, 200 - i * 120);
			UIController ui = canvas.Add<UIController>();
			ui.toolsPlate = plate;
			Build.Go("GameLayer");
			Build.Go("LevelManager").Add<LevelManager>().uiController = ui;
		}
	}
}
