// What every level scene holds (DESIGN.md "Level scenes"): the shared objects the scripts find, the
// title card, the tool plates and the second-tool strips the levels load by path.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
	public static class Level
	{
		/// <summary>Camera, Canvas, ResourcesLoader, /progressPath, Indicators and the level's public buttons (home, camera).</summary>
		public static Canvas Base()
		{
			Canvas canvas = Common.Base();
			Build.Go("progressPath", null, 0, 3.2f);
			Indicators ind = Build.Ui("Indicators", canvas.transform).Add<Indicators>();
			ind.tipsPrefab = Resources.Load<GameObject>("ToolTips").GetComponent<ToolTips>();
			LevelPublicUIBtn pub = Build.Ui("public_btn_list", canvas.transform, 440, 320).Add<LevelPublicUIBtn>();
			pub._BtnHome = Launch.Button("btn_home", pub, 0, 0);
			pub._BtnCamera = Launch.Button("btn_camera", pub, -100, 0);
			return canvas;
		}

		/// <summary>The title card: its levelClassFinish calls the content's levelClassFinish().</summary>
		public static LevelClassManager TitleCard(Canvas canvas, int classIndex, UnityEngine.Object content)
		{
			GameObject go = Build.Ui("LevelClass", canvas.transform, 0, 0, Screen.width, Screen.height);
			LevelClassManager card = go.Add<LevelClassManager>();
			card._classIndex = classIndex;
			card._group = go.Add<CanvasGroup>();
			card._Classsasdf = Build.Image("class", go.transform, 0, 0, 600, 200);
			Build.Wire(card.onLevelClassFinish, content, "levelClassFinish");
			return card;
		}

		/// <summary>A ToolsPlate, with its touch block layer, under an anchor on the left (it slides in to its local x 0).</summary>
		public static ToolsPlate Plate(Canvas canvas, string name = "ToolsPlate")
		{
			GameObject go = Build.Ui(name, Build.Ui(name + "_anchor", canvas.transform, -440, 0, 120, 700).transform, 0, 0, 120, 700);
			ToolsPlate plate = go.Add<ToolsPlate>();
			plate.touchBlockLayer = Build.Image("touchBlockLayer", go.transform, 0, 0, 120, 700).transform;
			plate.touchBlockLayer.gameObject.SetActive(false);
			return plate;
		}

		/// <summary>A plate tool: the BaseTool subclass with its UGUIDrag and images, at a height on the plate.</summary>
		public static T Tool<T>(Component plate, string name, float y) where T : BaseTool
		{
			Image img = Build.Image(name, plate.transform, 0, y, 100, 100);
			img.Add<UGUIDrag>();
			T tool = img.Add<T>();
			tool.tool_default_Image = Build.Image("default", img.transform, 0, 0, 100, 100);
			tool.tool_done_img = Build.Image("done", img.transform, 30, -30, 40, 40);
			return tool;
		}

		/// <summary>The child Mask that the levels show over a tool until it is unlocked.</summary>
		public static GameObject Mask(Component tool, bool active = true)
		{
			GameObject m = Build.Image("Mask", tool.transform, 0, 0, 100, 100).gameObject;
			m.SetActive(active);
			return m;
		}

		/// <summary>The panel the second-tool strips are loaded into, under an anchor on the left.</summary>
		public static SecondTools Second(Canvas canvas, string name = "SecondTools")
		{
			return Build.Ui(name, Build.Ui(name + "_anchor", canvas.transform, -440, 0, 120, 700).transform, 0, 0, 120, 700).Add<SecondTools>();
		}

		/// <summary>A zone of targets: an object holding one box collider per name (world units).</summary>
		public static Transform Zone(string name, Transform parent, float x, float y, float w, float h, params string[] colliders)
		{
			GameObject zone = Build.Go(name, parent, x, y);
			foreach (string c in colliders.Length > 0 ? colliders : new[] { name + "_col" }) Build.Go(c, zone.transform).Box(w, h);
			return zone.transform;
		}

		/// <summary>A second-tool strip: a ToolsImageLoader with its done button and content of N items.</summary>
		public static GameObject Strip(string name, int count, bool horizontal = false)
		{
			GameObject root = Build.Ui(name, null, 0, 0, 120, 700);
			ToolsImageLoader loader = root.Add<ToolsImageLoader>();
			Build.Image("done", root.transform, 0, -330, 80, 60);
			loader.content = Build.Ui("content", root.transform, 0, 0, 120, 700).transform;
			float step = Mathf.Min(110, 620f / count), size = step - 10;
			for (int i = 0; i < count; i++)
			{
				float off = step * (count - 1) / 2f - i * step;
				GameObject item = Build.Ui("item" + (i + 1), loader.content, horizontal ? -off : 0, horizontal ? 0 : off, size, size);
				item.Add<Image>();
				item.Add<UGUIDrag>();
				CollisionClickTool tool = item.Add<CollisionClickTool>();
				tool.tool_default_Image = Build.Image("icon", item.transform, 0, 0, size, size);
				tool.tool_done_img = Build.Image("done", item.transform, 30, -30, 40, 40);
			}
			return root;
		}

		[Prefab("Hair2nd/Count5"), Prefab("Nail2ndTools/HorCount5")]
		static GameObject Count5(string path) { return Strip(path, 5, path.Contains("Hor")); }

		[Prefab("Hair2nd/Count10"), Prefab("Nail2ndTools/HorCount10")]
		static GameObject Count10(string path) { return Strip(path, 10, path.Contains("Hor")); }

		[Prefab("ToolTips")]
		static GameObject Arrow()
		{
			GameObject go = Build.Ui("ToolTips", null, 0, 0, 60, 60);
			go.Add<Image>();
			go.Add<ToolTips>();
			return go;
		}
	}
}
