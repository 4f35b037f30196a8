// The story page (StoryPage) as its Unity scene held it (its dialogs use the shared DialogPop prefab, Common.cs).
using Bones2D;
using Spine.Unity;
using UnityEngine;

namespace Player
{
	public static class Story
	{
		[Scene("StoryPage")]
		static void StoryPage()
		{
			Canvas canvas = Common.Base();
			StoryContent s = Build.Go("StoryContent").Add<StoryContent>();
			s._modelAtina = Model("Atina", s.transform, 0, -1, 1);
			s._modelAtinaSit = Model("AtinaSit", s.transform, -2, -1, 0);
			s._modelGigi = Build.Go("Gigi", s.transform, 2.5f, -1).Add<SkeletonAnimation>();
			s._bangSpr = Build.Go("bang", s.transform).Add<SpriteRenderer>();
			s._bangSpr.transform.localScale = Vector3.zero;
			s._jumpbbtn = Launch.Button("_jumpbbtn", canvas, 420, 320).GetComponent<UIButtonDown>();
		}

		/// <summary>A Bones2D model with its Animator and the FadeArmture that cross-fades it (alpha: its starting opacity).</summary>
		static Animator Model(string name, Transform parent, float x, float y, float alpha)
		{
			GameObject go = Build.Go(name, parent, x, y);
			go.Add<Armature>().color = new Color(1, 1, 1, alpha);
			go.Add<FadeArmture>();
			return go.Add<Animator>();
		}
	}
}
