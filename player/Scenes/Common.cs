// What every scene holds (camera, canvas, resources loader) and the prefabs the shared scripts load:
// the loading screen, the pop-ups, the store, the scene lock, the progress bar and the small effects.
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

namespace Player
{
	public static class Common
	{
		/// <summary>Main Camera, the root Canvas and the scene's ResourcesLoader.</summary>
		public static Canvas Base()
		{
			Build.MainCamera();
			Build.Go("ResourcesLoader").Add<ResourcesLoader>();
			return Build.Canvas();
		}

		/// <summary>A pop-up root: a Canvas with its component, a Mask image and a PopUp panel with the buttons named.</summary>
		public static GameObject PopUp<T>(string name, params string[] buttons) where T : Component
		{
			// Each pop-up is its own Canvas root holding a full-screen Mask drawn before the
			// panel, so Runner.Unreachable reports anything under it as covered, while the panel's
			// buttons, drawn later, stay reachable.
			Canvas c = Build.Canvas(name);
			Build.Image("Mask", c.transform, 0, 0, Screen.width, Screen.height);
			GameObject popUp = Build.Ui("PopUp", c.transform, 0, 0, 600, 400);
			// Buttons sit in one row 150 apart from x -150: two buttons land at -150 and 0, three
			// at -150, 0 and 150.
			float x = -150;
			foreach (string b in buttons) { Build.Image(b, popUp.transform, x, -120, 120, 60); x += 150; }
			// The T component is added only after the panel and its buttons exist.
			c.Add<T>();
			return c.gameObject;
		}

		[Prefab("SceneLoading2")]
		static GameObject SceneLoading()
		{
			Canvas c = Build.Canvas("SceneLoading2");
			// The CanvasGroup and the loading content sit on the same canvas as SceneLoading2, and
			// the content holds the SkeletonGraphic model.
			SceneLoading2 load = c.Add<SceneLoading2>();
			load.group = c.Add<CanvasGroup>();
			load.loadingContent = Build.Ui("loadingContent", c.transform).transform;
			load._skeModel = Build.Ui("model", load.loadingContent).Add<SkeletonGraphic>();
			return c.gameObject;
		}

		[Prefab("DialogPop")]
		static GameObject DialogPop()
		{
			Canvas c = Build.Canvas("DialogPop");
			GameObject pushOut = Build.Ui("pushOut", c.transform, 0, -250, 800, 200);
			Image mask = Build.Image("Mask", pushOut.transform, 0, 0, 800, 200);
			Build.Image("TextBg", mask.transform, 0, 0, 800, 200);
			Build.Ui("TalkText", pushOut.transform, 0, 0, 700, 150).Add<Text>();
			Build.Image("next", pushOut.transform, 350, -60, 80, 80).Add<UIButtonDown>();
			c.Add<DialogPopManager>();
			return c.gameObject;
		}

		[Prefab("LoadingMask")]
		static GameObject LoadingMaskPrefab()
		{
			Canvas c = Build.Canvas("LoadingMask");
			Build.Image("spinner", c.transform);
			c.Add<LoadingMask>();
			return c.gameObject;
		}

		[Prefab("PopupComm")]
		static GameObject PopupComm()
		{
			GameObject go = PopUp<PopCommManager>("PopupComm", "Confirm", "Cancel");
			// The message image goes into the panel PopUp<T> made, above the button row at y -120.
			Build.Image("Text", go.transform.Find("PopUp"), 0, 60, 400, 100);
			return go;
		}

		[Prefab("PopupComm_C")]
		static GameObject PopupCommC()
		{
			GameObject go = PopUp<PopCommManager_C>("PopupComm_C", "Confirm", "Cancel", "Close");
			Build.Image("Text", go.transform.Find("PopUp"), 0, 60, 400, 100);
			return go;
		}

		[Prefab("RateUs")]
		static GameObject RateUs()
		{
			GameObject go = PopUp<RateUsManager>("RateUs", "Confirm", "Cancel");
			RateUsManager r = go.GetComponent<RateUsManager>();
			r._text = Build.Image("text", go.transform.Find("PopUp"), 0, 60, 400, 100).gameObject;
			// The path "PopUp/Cancel" relies on the names PopUp<T> gave the panel and the button.
			r._Cancel = go.transform.Find("PopUp/Cancel").gameObject;
			return go;
		}

		[Prefab("photoBox")]
		static GameObject PhotoBox()
		{
			GameObject go = PopUp<PhotoBoxManager>("photoBox", "Download", "Close");
			// With raycastTarget off, Runner.Unreachable never counts the photo as covering
			// anything under it.
			Build.Ui("photo", go.transform.Find("PopUp"), 0, 60, 480, 260).Add<RawImage>().raycastTarget = false;
			return go;
		}

		[Prefab("Store")]
		static GameObject Store()
		{
			Canvas c = Build.Canvas("Store");
			Build.Image("Mask", c.transform, 0, 0, Screen.width, Screen.height);
			GameObject store = Build.Ui("Store", c.transform, 0, 0, 800, 600);
			float y = 200;
			// The five store buttons stack down from y 200 in steps of 100, ending at -200.
			foreach (string b in new[] { "btn_fullVersion", "btn_level", "btn_decoration", "btn_noads", "btn_restore" }) { Build.Image(b, store.transform, 0, y, 300, 80); y -= 100; }
			Build.Image("Close", store.transform, 350, 250, 60, 60);
			// Both the full store and the mini store start inactive, so Runner.Find cannot reach
			// their buttons until something shows them.
			store.SetActive(false);
			GameObject mini = Build.Ui("miniStore", c.transform, 0, 0, 800, 600);
			Build.Image("btn_miniFull", mini.transform, -200, 100, 300, 120);
			Build.Image("btn_thing", mini.transform, 200, 100, 300, 120);
			Build.Image("btn_store", mini.transform, -200, -100, 200, 80);
			Build.Image("btn_free", mini.transform, 200, -100, 200, 80);
			Build.Image("Close", mini.transform, 350, 250, 60, 60);
			mini.SetActive(false);
			c.Add<StoreManager>();
			return c.gameObject;
		}

		[Prefab("SceneLocked")]
		static GameObject SceneLocked()
		{
			// The root has no parent and fills the screen; its full-screen mask image is drawn
			// under the two buttons, which come after it.
			GameObject root = Build.Ui("SceneLocked", null, 0, 0, Screen.width, Screen.height);
			ScenLockedController s = root.Add<ScenLockedController>();
			s.mask = Build.Image("mask", root.transform, 0, 0, Screen.width, Screen.height);
			Button lockBtn = Build.Ui("lockBtn", root.transform, 0, 0, 200, 200).Add<Button>();
			lockBtn.Add<Image>();
			// The click listeners are bound by method name on the controller, as the Inspector
			// would hold them.
			Build.Wire(lockBtn.onClick, s, "OnClickLock");
			s.lockBtn = lockBtn.transform;
			Button map = Build.Ui("btn_map", root.transform, -440, 310, 100, 100).Add<Button>();
			map.Add<Image>();
			Build.Wire(map.onClick, s, "OnClickMap");
			return root;
		}

		[Prefab("ProgressBar")]
		static GameObject ProgressBarPrefab()
		{
			GameObject bar = Build.Go("ProgressBar");
			bar.Add<SpriteRenderer>();
			GameObject mask = Build.Go("mask", bar.transform);
			// The mask's size is set in place of a sprite.
			mask.Add<SpriteMask>().maskSize = new Rect(0, 0, 300, 40);
			bar.Add<ProgressBar>();
			return bar;
		}

		[Prefab("fingerTips")]
		static GameObject FingerTipsPrefab()
		{
			GameObject go = Build.Ui("fingerTips", null, 0, 0, 80, 80);
			go.Add<Image>();
			go.Add<FingerTips>();
			return go;
		}

		/// <summary>Effects loaded by path: an object with a particle system that plays on its own.</summary>
		[Prefab("5clickLevel"), Prefab("1toolstar"), Prefab("1toolstarUI"), Prefab("particles_finishlevel"), Prefab("particles_dress1")]
		static GameObject Effect(string path)
		{
			GameObject go = Build.Go(path);
			go.Add<ParticleSystem>();
			return go;
		}
	}
}
