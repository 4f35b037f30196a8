// The launch page and Home, as their Unity scenes held them.
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
	/// <summary>
	/// Builds the launch and Home scenes; Button is public because the level scenes place their
	/// Next buttons through it too.
	/// </summary>
	public static class Launch
	{
		[Scene("LanchPage")]
		static void LanchPage()
		{
			Canvas canvas = Common.Base();
			LanchPageViewController c = Build.Go("LanchPage").Add<LanchPageViewController>();
			c._studioLogo = Build.Image("studioLogo", canvas.transform, 0, 0, 400, 200);
			// The logo starts with alpha 0, so it is fully transparent when the scene opens.
			c._studioLogo.color = new Color(1, 1, 1, 0);
			c.bgMusic = Resources.Load<AudioClip>("BGM/home_map");
		}

		[Scene("Home")]
		static void Home()
		{
			Canvas canvas = Common.Base();
			HomeUIManager h = canvas.Add<HomeUIManager>();
			h._BtnRateUs = Button("btn_RateUs", canvas, -400, 300);
			h._BtnStore = Button("btn_store", canvas, 400, 300);
			h._BtnPolicy = Button("btn_policy", canvas, -400, -300);
			h._btnPlay = Button("btn_play", canvas, 0, -200);
			// The particles are a child of the play button, so they move with it.
			Build.Ui("playParticles", h._btnPlay).Add<Particle2DUGUI>();
			h._btnTitle = Button("btn_title", canvas, 0, 200);
			h._playAnim = Build.Ui("playAnim", canvas.transform).Add<Animator>();
			// The mask covers the screen size read when the scene is built, and starts inactive.
			h._imageMask = Build.Image("imageMask", canvas.transform, 0, 0, Screen.width, Screen.height);
			h._imageMask.gameObject.SetActive(false);
		}

		/// <summary>A UI button image with the UIButtonDown that the UI managers listen on.</summary>
		public static Transform Button(string name, Component parent, float x, float y)
		{
			Image img = Build.Image(name, parent.transform, x, y, 160, 100);
			// Only the transform is returned, so callers fetch UIButtonDown with GetComponent.
			img.Add<UIButtonDown>();
			return img.transform;
		}
	}
}
