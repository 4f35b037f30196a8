// Scenes for scripts that no scene of the game names (issue "Scripts that no scene of the game names"):
// the dating page and the generic level template, each with what its host would give it.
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
			c._topsprite = Build.Renderer("top", model.transform);
			c._changeBagSprite = Build.Renderer("bag", model.transform);
			c._CeremenoyCrownSpr = Build.Renderer("crown", model.transform);
			c._CeremenoyNecklaceSpr = Build.Renderer("necklace", model.transform);
			c._CeremenoyBraceletSpr = Build.Renderer("bracelet", model.transform);
			c._CeremenoyStaffSpr = Build.Renderer("staff", model.transform);
			c._makeBlush = Build.Renderer("blush", model.transform);
			c._makeEyeshadow = Build.Renderers("eyeshadow", 2, model.transform);
			c._makeEyeliner = Build.Renderers("eyeliner", 2, model.transform);
			c._makeEyelash = Build.Renderers("eyelash", 2, model.transform);
			c._makeLipstick = Build.Renderers("lipstick", 6, model.transform);
			ToolsPlate plate = Level.Plate(canvas);
			for (int i = 1; i <= 3; i++) Level.Tool<BaseTool>(plate, "tool" + i, 200 - i * 120);
			L6DatingUI ui = canvas.Add<L6DatingUI>();
			ui.toolsPlate = plate;
			c._l6UI = ui;
			Build.Go("L6DatingPage").Add<L6DatingPage>()._scene = c;
		}

		[Scene("LevelTemplate")]
		static void Template()
		{
			Canvas canvas = Level.Base();
			ToolsPlate plate = Level.Plate(canvas);
			Transform layer = Build.Go("GameLayer").transform;
			// plate tools of the first commit that no level holds, each finished by play on its own targets
			Level.Tool<T2DragCheck>(plate, "tool1", 80).collidersContainer = Level.Zone("DropZone", layer, -1, 2, 2, 2);
			Level.Tool<T32ndDragTool>(plate, "tool2", -40).collidersContainer = Level.Zone("PlaceZone", layer, -1, -2, 2, 2);
			RubishCleanTool rub = Level.Tool<RubishCleanTool>(plate, "tool3", -160);
			rub.collidersContainer = Build.Go("RubbishZone", layer, 3, 0).transform;
			Build.Sprite("rubbish1", rub.collidersContainer, 0, 1, 1.5f, 1.5f);
			Build.Sprite("rubbish2", rub.collidersContainer, 0, -1, 1.5f, 1.5f);
			rub._uSpr = new Sprite[3];
			UIController ui = canvas.Add<UIController>();
			ui.toolsPlate = plate;
			Build.Go("LevelManager").Add<LevelManager>().uiController = ui;
		}
	}
}
