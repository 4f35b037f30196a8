// Level 7 (L7Ceremony), as its Unity scene held it: L7PageManger, CeremonyContent with the Bones2D
// model (the earlier make-up, dress and hair, the crown/necklace/bracelet/staff renderers, the coat
// slots and the zones), CeremonyUIManger, a plate of five DragHoverTools (each opening its Ceremony
// strip) and the Next button; then the EndingStory scene: StoryUIController and its StoryAnimation book.
using System.Collections.Generic;
using Bones2D;
using Spine.Unity;
using UnityEngine;

namespace Player
{
	public static class L7Ceremony
	{
		static readonly string[] Parts = { "crown", "necklace", "bracelet", "staff", "coat" };

		[Scene("L7Ceremony")]
		static void Scene()
		{
			Dictionary<string, int> icons = new Dictionary<string, int>();
			foreach (string p in Parts) icons[p] = 5;
			Registry.Folders["IconCeremony/Atlas"] = icons;
			Canvas canvas = Level.Base();
			GameObject root = Build.Go("Content");
			CeremonyContent content = root.Add<CeremonyContent>();

			// the model (off screen until the title card is over) and what the earlier levels chose
			GameObject model = Build.Go("model", root.transform, 1.5f, -0.3f);
			content._model = model.Add<Animator>();
			model.Add<Armature>();
			content._emptySkin = Resources.Load<Texture2D>("L3Makeup/emptyskin");
			content._matailmuiltAlpha = new Material(Shader.Find("Custom/MultiAlpha"));
			content._matHairColor = new Material(Shader.Find("Custom/Hue"));
			content._hidemouth = Build.Go("hidemouth", model.transform, 0, 2.2f);
			content._topsprite = Build.Renderer("top", model.transform, 0, 1.4f);
			content._changeBagSprite = Build.Renderer("bag", model.transform, 1.3f, 0.6f);
			content._makeBlush = Build.Renderer("blush", model.transform, 0, 2.2f);
			content._makeLipstick = Build.Renderers("lipstick", 6, model.transform, 0, 2.2f);
			content._makeEyeshadow = Build.Renderers("eyeshadow", 2, model.transform, 0, 2.2f);
			content._makeEyeliner = Build.Renderers("eyeliner", 2, model.transform, 0, 2.2f);
			content._makeEyelash = Build.Renderers("eyelash", 2, model.transform, 0, 2.2f);
			content._CeremenoyCrownSpr = Build.Renderer("Crown", model.transform, 0, 2.7f);
			content._CeremenoyNecklaceSpr = Build.Renderer("Necklace", model.transform, 0, 1.8f);
			content._CeremenoyBraceletSpr = Build.Renderer("Bracelet", model.transform, 1, 0.8f);
			content._CeremenoyStaffSpr = Build.Renderer("Staff", model.transform, -1.1f, 0.6f);

			// the zones the tools are dropped on
			Transform[] zones =
			{
				Level.Zone("crownZone", model.transform, 0, 2.7f, 1, 0.6f),
				Level.Zone("necklaceZone", model.transform, 0, 1.8f, 1, 0.5f),
				Level.Zone("braceletZone", model.transform, 1, 0.8f, 0.6f, 0.6f),
				Level.Zone("staffZone", model.transform, -1.1f, 0.6f, 0.6f, 1.5f),
				Level.Zone("coatZone", model.transform, 0, 0.2f, 1.6f, 1.2f)
			};

			content.secondTools = Level.Second(canvas);
			ToolsPlate plate = Level.Plate(canvas);
			content._toolsPlate = plate;
			CeremonyUIManger ui = canvas.Add<CeremonyUIManger>();
			ui.toolsPlate = plate;
			ui.lockSprite = Resources.Load<Sprite>("UI/lock");
			content._ui = ui;
			for (int i = 0; i < 5; i++)
			{
				DragHoverTool tool = Level.Tool<DragHoverTool>(plate, "tool" + (i + 1), 240 - i * 120);
				tool.collidersContainer = zones[i];
				Build.Set(tool, "secondProfab", "Ceremony2nd/" + char.ToUpper(Parts[i][0]) + Parts[i].Substring(1));
				Build.Set(tool, "secondIconName", Parts[i]);
				Build.Wire(tool.OnHoverconfirmEvent, content, "onToolsHover", tool);
			}

			content._nextBtn = Launch.Button("btn_next", canvas, 440, -300).GetComponent<UIButtonDown>();
			content._nextBtn.Add<UIButtonShow>();
			Level.TitleCard(canvas, 7, content);
			Build.Go("L7PageManger").Add<L7PageManger>()._scene = content;
		}

		/// <summary>A Ceremony strip of five items; the content names them and gives them the atlas icons.</summary>
		[Prefab("Ceremony2nd/Crown"), Prefab("Ceremony2nd/Necklace"), Prefab("Ceremony2nd/Bracelet"), Prefab("Ceremony2nd/Staff"), Prefab("Ceremony2nd/Coat")]
		static GameObject Strip(string path)
		{
			return Level.Strip(path.Substring("Ceremony2nd/".Length), 5);
		}

		[Scene("EndingStory")]
		static void EndingStory()
		{
			Canvas canvas = Common.Base();
			GameObject book = Build.Go("storyBook", null, 0, -8);
			book.Add<SkeletonAnimation>();
			StoryAnimation story = book.Add<StoryAnimation>();
			story.story1AtlasAsset = new AtlasAsset { name = "story_1" };
			story.story2AtlasAsset = new AtlasAsset { name = "story_2" };
			story.storyBAtlasAsset = new AtlasAsset { name = "albumstory_1" };
			story.nextStoryBtn = Build.Image("nextStoryBtn", canvas.transform, 440, -300, 120, 120).gameObject;
			story.nextStoryBtn.Add<UIButtonShow>();
			StoryUIController ui = Build.Go("StoryUIController").Add<StoryUIController>();
			ui.bgMusic = Resources.Load<AudioClip>("BGM/story");
			ui.storyAnimation = story;
		}
	}
}
