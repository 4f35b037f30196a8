// The Unity player's part: boots a scene, runs the frame loop at a fixed 1/30 s step, and turns a
// person's typed commands into pointer events and key presses. The tests call the same functions.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace Player
{
	public static class Runner
	{
		public const float FrameTime = 1f / 30f;
		/// <summary>Every line the game logged since the boot (tests read it).</summary>
		public static readonly List<string> Log = new List<string>();
		public static bool Echo = true;

		public static string Scene { get { return SceneManager.GetActiveScene().name; } }

		/// <summary>Starts the game at a scene, as pressing Play on it in the editor, and runs it until idle or for at most run seconds.</summary>
		public static void Boot(string scene, float run = 20)
		{
			Log.Clear();
			Debug.Output = line => { Log.Add(line); if (Echo) Console.WriteLine(line); };
			Registry.Install();
			int level = Array.IndexOf(MySceneManager.LevelScenes, scene);
			if (level >= 0) GameData.Instance.CurrentLevelId = level + 1;
			SceneManager.LoadScene(scene);
			RunUntilIdle(run);
		}

		public static void Step() { Engine.Step(FrameTime); }

		/// <summary>Runs until nothing is pending for half a second, or for at most maxSeconds of frames.</summary>
		public static void RunUntilIdle(float maxSeconds = 20)
		{
			int idle = 0;
			for (int frame = 0; frame < maxSeconds / FrameTime && !Application.QuitRequested; frame++)
			{
				Step();
				idle = Engine.HasPendingWork() ? 0 : idle + 1;
				if (idle >= 15) return;
			}
		}

		public static void Wait(float seconds)
		{
			for (int frame = 0; frame < seconds / FrameTime && !Application.QuitRequested; frame++) Step();
		}

		/// <summary>The active object named so (or found by a path with '/'), topmost first; null when none.</summary>
		public static GameObject Find(string nameOrPath)
		{
			foreach (Transform root in Engine.Roots().Reverse())
			{
				if (!root.gameObject.activeInHierarchy) continue;
				Queue<Transform> q = new Queue<Transform>();
				q.Enqueue(root);
				while (q.Count > 0)
				{
					Transform t = q.Dequeue();
					if (!t.gameObject.activeSelf) continue;
					if (Matches(t, nameOrPath)) return t.gameObject;
					for (int i = 0; i < t.childCount; i++) q.Enqueue(t.GetChild(i));
				}
			}
			return null;
		}
		// A plain name matches the object's name; "/a/b" its whole path; "a/b" the end of its path.
		static bool Matches(Transform t, string nameOrPath)
		{
			if (!nameOrPath.Contains("/")) return t.name == nameOrPath;
			return nameOrPath[0] == '/' ? Path(t) == nameOrPath : Path(t).EndsWith("/" + nameOrPath);
		}
		static string Path(Transform t) { return t.parent == null ? "/" + t.name : Path(t.parent) + "/" + t.name; }

		/// <summary>Why a pointer cannot reach the object where it stands: off the screen, or a raycast target drawn over it (a lock, a pop-up's mask); null when it can.</summary>
		public static string Unreachable(GameObject go)
		{
			Vector2 p = ScreenOf(go);
			if (p.x < 0 || p.y < 0 || p.x > Screen.width || p.y > Screen.height) return go.name + " is off the screen";
			if (Flat(go.transform)) return go.name + " has no size on the screen";
			if (go.GetComponentInParent<Canvas>() == null) return null;
			Vector3 world = Camera.main != null ? Camera.main.ScreenToWorldPoint(p) : (Vector3)p;
			bool above = false;
			foreach (Transform t in DrawOrder())
			{
				if (t == go.transform) { above = true; continue; }
				if (!above || t.IsChildOf(go.transform) || go.transform.IsChildOf(t)) continue;
				UnityEngine.UI.Graphic g = t.GetComponent<UnityEngine.UI.Graphic>();
				if (g == null || !g.enabled || !g.raycastTarget || g.rectTransform == null || !Blocks(t)) continue;
				ICanvasRaycastFilter f = t.GetComponent<ICanvasRaycastFilter>();
				if (f != null && !f.IsRaycastLocationValid(p, Camera.main)) continue;
				if (Flat(t)) continue;
				Rect r = g.rectTransform.rect;
				Vector3 local = t.InverseTransformPoint(world);
				if (r.Contains(new Vector2(local.x, local.y))) return go.name + " is covered by " + t.name;
			}
			return null;
		}
		// Shrunk to nothing (scale about 0 in x or y): it takes no room on the screen.
		static bool Flat(Transform t)
		{
			Vector3 scale = t.lossyScale;
			return Mathf.Abs(scale.x) < 1e-6f || Mathf.Abs(scale.y) < 1e-6f;
		}
		static bool Blocks(Transform t)
		{
			for (; t != null; t = t.parent)
			{
				CanvasGroup cg = t.GetComponent<CanvasGroup>();
				if (cg != null && !cg.blocksRaycasts) return false;
			}
			return true;
		}
		// Active objects in the order they are drawn: roots in order, each depth first; later ones are on top.
		static IEnumerable<Transform> DrawOrder()
		{
			Stack<Transform> stack = new Stack<Transform>();
			foreach (Transform root in Engine.Roots().Reverse()) stack.Push(root);
			while (stack.Count > 0)
			{
				Transform t = stack.Pop();
				if (!t.gameObject.activeSelf) continue;
				yield return t;
				for (int i = t.childCount - 1; i >= 0; i--) stack.Push(t.GetChild(i));
			}
		}

		static Vector2 ScreenOf(GameObject go)
		{
			Camera cam = Camera.main;
			Vector3 p = go.transform.position;
			return cam != null ? (Vector2)cam.WorldToScreenPoint(p) : new Vector2(Screen.width / 2f, Screen.height / 2f);
		}

		static PointerEventData Data(Vector2 pos, Vector2 press, GameObject go)
		{
			return new PointerEventData { position = pos, pressPosition = press, pointerPress = go };
		}

		/// <summary>Pointer down, up and click on the object (or its nearest parent that handles them).</summary>
		public static bool Tap(string nameOrPath)
		{
			GameObject go = Find(nameOrPath);
			if (go == null) { Say("nothing named '" + nameOrPath + "'"); return false; }
			string why = Unreachable(go);
			if (why != null) { Say(why); return false; }
			Vector2 pos = ScreenOf(go);
			Input.SetPointer(pos, true);
			ExecuteEvents.ExecuteHierarchy<IPointerDownHandler>(go, Data(pos, pos, go), (h, d) => h.OnPointerDown((PointerEventData)d));
			Step();
			Input.SetPointer(pos, false);
			if (go) ExecuteEvents.ExecuteHierarchy<IPointerUpHandler>(go, Data(pos, pos, go), (h, d) => h.OnPointerUp((PointerEventData)d));
			if (go) ExecuteEvents.ExecuteHierarchy<IPointerClickHandler>(go, Data(pos, pos, go), (h, d) => h.OnPointerClick((PointerEventData)d));
			RunUntilIdle();
			return true;
		}

		/// <summary>Drags the object to the other's world position (or through several: "A to B", each followed as it moves); with scrub, rubs back and forth over the last one's area before letting go.</summary>
		public static bool Drag(string from, string to, bool scrub = false)
		{
			GameObject a = Find(from);
			if (a == null) { Say("nothing named '" + from + "'"); return false; }
			string why = Unreachable(a);
			if (why != null) { Say(why); return false; }
			List<GameObject> legs = new List<GameObject>();
			foreach (string leg in to.Split(new[] { " to " }, StringSplitOptions.None))
			{
				legs.Add(Find(leg));
				if (legs[legs.Count - 1] == null) { Say("nothing named '" + leg + "'"); return false; }
			}
			Vector2 start = ScreenOf(a);
			IEnumerator<Vector2> path = DragPath(start, legs, scrub).GetEnumerator();
			path.MoveNext();
			Input.SetPointer(start, true);
			ExecuteEvents.ExecuteHierarchy<IPointerDownHandler>(a, Data(start, start, a), (h, d) => h.OnPointerDown((PointerEventData)d));
			Step();
			GameObject dragger = ExecuteEvents.GetEventHandler<IBeginDragHandler>(a);
			PointerEventData data = Data(path.Current, start, a);
			data.delta = path.Current - start;
			data.dragging = true;
			data.pointerDrag = dragger;
			if (dragger != null) ExecuteEvents.Execute<IBeginDragHandler>(dragger, data, (h, d) => h.OnBeginDrag((PointerEventData)d));
			Vector2 last = start;
			do
			{
				Vector2 p = path.Current;
				data.delta = p - last;
				data.position = p;
				last = p;
				Input.SetPointer(p, true);
				if (dragger) ExecuteEvents.Execute<IDragHandler>(dragger, data, (h, d) => h.OnDrag((PointerEventData)d));
				Step();
			} while (path.MoveNext());
			data.dragging = false;
			if (dragger) ExecuteEvents.Execute<IEndDragHandler>(dragger, data, (h, d) => h.OnEndDrag((PointerEventData)d));
			Input.SetPointer(last, false);
			if (a) ExecuteEvents.ExecuteHierarchy<IPointerUpHandler>(a, data, (h, d) => h.OnPointerUp((PointerEventData)d));
			RunUntilIdle();
			return true;
		}

		// 12 steps to each target where it is at that frame, then the scrub over the last.
		static IEnumerable<Vector2> DragPath(Vector2 p, List<GameObject> legs, bool scrub)
		{
			foreach (GameObject g in legs)
			{
				Vector2 from = p;
				for (int i = 1; i <= 12; i++) yield return p = Vector2.Lerp(from, ScreenOf(g), i / 12f);
			}
			if (scrub) foreach (Vector2 s in ScrubPath(legs[legs.Count - 1], p)) yield return s;
		}

		// Back and forth over the target's area (its collider, sprite or UI rect), in screen space.
		static IEnumerable<Vector2> ScrubPath(GameObject target, Vector2 centre)
		{
			Vector2 half = new Vector2(40, 40);
			Collider2D col = target.GetComponent<Collider2D>();
			SpriteRenderer sr = target.GetComponent<SpriteRenderer>();
			Bounds? bounds = col != null ? col.bounds : (sr != null && sr.sprite != null ? sr.bounds : (Bounds?)null);
			if (bounds.HasValue) half = bounds.Value.extents * Camera.PixelsPerUnit;
			List<Vector2> l = new List<Vector2>();
			for (int pass = 0; pass < 2; pass++)
				for (int row = 0; row <= 8; row++)
				{
					float y = centre.y - half.y + 2 * half.y * row / 8f;
					for (int i = 0; i <= 8; i++)
					{
						float t = i / 8f;
						if ((row + pass) % 2 == 1) t = 1 - t;
						l.Add(new Vector2(centre.x - half.x + 2 * half.x * t, y));
					}
				}
			return l;
		}

		public static void Key(string key)
		{
			KeyCode code;
			if (!Enum.TryParse(key, true, out code)) { Say("no key '" + key + "'"); return; }
			Input.PressKey(code);
			RunUntilIdle();
		}

		/// <summary>The active objects of the scene, indented, with their components.</summary>
		public static string Tree()
		{
			StringBuilder sb = new StringBuilder();
			foreach (Transform r in Engine.Roots()) Tree(r, 0, sb);
			return sb.ToString();
		}
		static void Tree(Transform t, int depth, StringBuilder sb)
		{
			if (!t.gameObject.activeSelf) return;
			IEnumerable<string> comps = t.gameObject.GetComponents<Component>().Where(c => !(c is Transform)).Select(c => c.GetType().Name);
			sb.Append(new string(' ', depth * 2)).Append(t.name);
			if (comps.Any()) sb.Append("  [").Append(string.Join(", ", comps)).Append(']');
			sb.Append('\n');
			for (int i = 0; i < t.childCount; i++) Tree(t.GetChild(i), depth + 1, sb);
		}

		static void Say(string line) { Debug.Output("> " + line); }

		/// <summary>Runs one typed command; false when the player should end.</summary>
		public static bool Command(string line)
		{
			string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) return true;
			switch (w[0])
			{
				case "tap":
					if (w.Length < 2) break;
					Tap(string.Join(" ", w.Skip(1)));
					return !Application.QuitRequested;
				case "drag":
				case "scrub":
					int to = Array.IndexOf(w, w[0] == "drag" ? "to" : "on");
					if (to < 2 || to == w.Length - 1) break;
					Drag(string.Join(" ", w.Skip(1).Take(to - 1)), string.Join(" ", w.Skip(to + 1)), w[0] == "scrub");
					return !Application.QuitRequested;
				case "key":
					if (w.Length < 2) break;
					Key(w[1]);
					return !Application.QuitRequested;
				case "wait":
					float s;
					if (w.Length < 2 || !float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out s)) break;
					Wait(s);
					return !Application.QuitRequested;
				case "tree":
					Console.Write(Tree());
					return true;
				case "scene":
					Say("scene " + Scene);
					return true;
				case "quit":
					return false;
			}
			Say("commands: tap NAME | drag NAME to NAME | scrub NAME on NAME | key escape | wait SECONDS | tree | scene | quit");
			return true;
		}
	}
}
