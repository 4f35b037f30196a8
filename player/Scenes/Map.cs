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
			// The levels are made before the Map: their Start (which finds "mask") runs before Map.Start locks them.
			MapLevel[] levels = new MapLevel[7];
			for (int i = 0; i < 7; i++)
			{
				Image img = Build.Image("level" + (i + 1), null, -360 + 120 * i, i % 2 == 0 ? -80 : 80, 110, 110);
				img.Add<UIButtonDown>();
				levels[i] = img.Add<MapLevel>();
				levels[i].levelId = i + 1;
				Build.Image("mask", img.transform, 0, 0, 110, 110);
			}
			GameObject root = Build.Ui("Map", canvas.transform, 0, 0, Screen.width, Screen.height);
			Map map = root.Add<Map>();
			map.BGMusic = Resources.Load<AudioClip>("BGM/home_map");
			Build.Image("mapTouchMask", root.transform, 0, 0, Screen.width, Screen.height);
			foreach (MapLevel l in levels)
			{
				l.transform.SetParent(root.transform, false);
				l._map = map;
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
