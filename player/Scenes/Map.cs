// The Map scene, as its Unity scene held it: seven MapLevel buttons under the Map, its touch mask,
// and the public buttons (home, store, music) that pop in with UIButtonShow.
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
	public static class MapScene
	{
		[Scene("Map")]
		static void Map()
		{
			Canvas canvas = Common.Base();
			GameObject root = Build.Ui("Map", canvas.transform, 0, 0, Screen.width, Screen.height);
			Map map = root.Add<Map>();
			map.BGMusic = Resources.Load<AudioClip>("BGM/home_map");
			Build.Image("mapTouchMask", root.transform, 0, 0, Screen.width, Screen.height);
			// The levels are made after the Map, as its children: Map.Start locks them before their own Start runs.
			for (int i = 0; i < 7; i++)
			{
				Image img = Build.Image("level" + (i + 1), root.transform, -360 + 120 * i, i % 2 == 0 ? -80 : 80, 110, 110);
				img.Add<UIButtonDown>();
				MapLevel level = img.Add<MapLevel>();
				level.levelId = i + 1;
				level._map = map;
				Build.Image("mask", img.transform, 0, 0, 110, 110);
			}

			PublicUIButtonManager p = Build.Go("PublicButtons", canvas.transform).Add<PublicUIButtonManager>();
			p._BtnHome = Button("btn_home", canvas, -440, 310);
			p._BtnStore = Button("btn_store", canvas, 440, 310);
			p._BtnMusic = Button("btn_music", canvas, -440, -310);
			Build.Image("music_on", p._BtnMusic).gameObject.SetActive(false);
			Build.Image("music_off", p._BtnMusic).gameObject.SetActive(false);
		}

		static Transform Button(string name, Canvas canvas, float x, float y)
		{
			Transform t = Launch.Button(name, canvas, x, y);
			t.Add<UIButtonShow>();
			return t;
		}
	}
}
