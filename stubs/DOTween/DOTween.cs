// Replacement for DOTween (DG.Tweening), doing the real work: tweens interpolate their target over the
// frames (scaled Time.deltaTime, driven by Engine.Updaters), with the eases the game uses, SetDelay
// (the delay comes before the duration), SetLoops (-1 endless; Restart or Yoyo), OnComplete, sequences
// whose children are driven by the sequence, and Kill / DOKill (no OnComplete). A tween starts on the
// next update after its creation and takes its start value then (after its delay); it is auto-killed
// when done; a tween whose target was destroyed stops silently. Only the members the game calls.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public enum Ease { Linear, InSine, OutQuad, OutCubic, InBack, OutBack }

	public enum LoopType { Restart, Yoyo }

	public abstract class Tween
	{
		internal Component m_Target;
		internal float m_Delay, m_Duration, m_Elapsed;
		internal int m_Loops = 1;
		internal LoopType m_LoopType;
		internal Ease m_Ease = Ease.OutQuad;
		internal TweenCallback m_OnComplete;
		internal bool m_Active = true, m_Started, m_Completed;
		internal Sequence m_Parent;
		internal float m_Offset;	// start time inside the parent sequence
		internal bool m_SeqDone;	// done in the parent's current pass

		internal Tween() { TweenManager.Add(this); }

		/// <summary>Delay plus every loop; infinite for endless loops.</summary>
		internal float Length { get { return m_Loops < 0 ? float.PositiveInfinity : m_Delay + m_Duration * Math.Max(m_Loops, 1); } }
		internal bool TargetGone { get { return !ReferenceEquals(m_Target, null) && !m_Target; } }

		/// <summary>Puts the tween at time e since its start (delay included).</summary>
		internal void Goto(float e)
		{
			if (e < m_Delay)
			{
				if (m_Started) ApplyAt(0, 0);
				return;
			}
			if (!m_Started) { m_Started = true; Startup(); }
			float t = e - m_Delay;
			int n = m_Loops < 0 ? int.MaxValue : Math.Max(m_Loops, 1);
			int loop = 0;
			float pos = 0;
			if (m_Duration > 0)
			{
				double l = Math.Floor(t / m_Duration);
				if (l >= n) { loop = n - 1; pos = m_Duration; }
				else { loop = (int)l; pos = t - loop * m_Duration; }
			}
			else if (m_Loops >= 0) loop = n - 1;
			ApplyAt(pos, loop);
		}
		internal virtual void Startup() { }
		internal abstract void ApplyAt(float pos, int loop);

		internal void Complete()
		{
			m_Completed = true;
			if (m_Parent == null) TweenManager.Remove(this);
			if (m_OnComplete == null) return;
			try { m_OnComplete(); }
			catch (Exception e) { Debug.LogException(e); }
		}

		public void Kill(bool complete = false)
		{
			if (!m_Active) return;
			if (complete && m_Loops >= 0) Goto(Length);
			m_Active = false;
			TweenManager.Remove(this);
			if (complete) Complete();
		}

		public YieldInstruction WaitForCompletion() { return new TweenWait(this); }

		sealed class TweenWait : YieldInstruction, Engine.IWait
		{
			Tween m_Tween;
			public TweenWait(Tween t) { m_Tween = t; }
			public bool IsDone { get { return !m_Tween.m_Active || m_Tween.m_Completed; } }
		}
	}

	/// <summary>A tween of one value of its target, held as a Vector3 (a float or an alpha in x).</summary>
	public sealed class Tweener : Tween
	{
		Func<Vector3> m_Get;
		Action<Vector3> m_Set;
		Vector3 m_Start, m_End;
		bool m_Angles, m_Snap;

		internal Tweener(Component target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration, bool angles, bool snap)
		{
			m_Target = target;
			m_Get = get;
			m_Set = set;
			m_End = end;
			m_Duration = duration;
			m_Angles = angles;
			m_Snap = snap;
		}

		internal override void Startup()
		{
			m_Start = m_Get();
			if (m_Angles) m_End = new Vector3(m_Start.x + Turn(m_End.x - m_Start.x), m_Start.y + Turn(m_End.y - m_Start.y), m_Start.z + Turn(m_End.z - m_Start.z));
		}
		// The shortest way round, as DOTween's default rotate mode.
		static float Turn(float d) { d = d % 360f; if (d > 180f) d -= 360f; else if (d < -180f) d += 360f; return d; }

		internal override void ApplyAt(float pos, int loop)
		{
			float f = m_Duration > 0 ? pos / m_Duration : 1f;
			if (m_LoopType == LoopType.Yoyo && loop % 2 == 1) f = 1f - f;
			Vector3 v = Vector3.LerpUnclamped(m_Start, m_End, Eases.Evaluate(m_Ease, f));
			if (m_Snap) v = new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z));
			m_Set(v);
		}
	}

	public sealed class Sequence : Tween
	{
		List<Tween> m_Children = new List<Tween>();
		float m_Pos;
		int m_Loop;

		internal Sequence() { }

		public Sequence Append(Tween t)
		{
			if (t == null || t.m_Parent != null) return this;
			TweenManager.Remove(t);
			if (t.m_Loops < 0) t.m_Loops = 1;
			t.m_Parent = this;
			t.m_Offset = m_Duration;
			m_Duration += t.Length;
			m_Children.Add(t);
			return this;
		}

		internal override void ApplyAt(float pos, int loop)
		{
			if (loop != m_Loop)
			{
				if (m_LoopType == LoopType.Restart) { Move(m_Duration); Move(0); }
				m_Loop = loop;
			}
			Move(m_LoopType == LoopType.Yoyo && loop % 2 == 1 ? m_Duration - pos : pos);
		}

		// Moves the timeline to p: forwards, the children reached play in order (and complete);
		// backwards, the children passed over rewind in reverse order.
		void Move(float p)
		{
			if (p >= m_Pos)
			{
				bool end = p >= m_Duration;
				foreach (Tween c in m_Children.ToArray())
				{
					float len = c.Length;
					float lt = p - c.m_Offset;
					if (end || lt >= len - TweenManager.Epsilon) lt = len;	// at the end every child is done, whatever the rounding
					if (lt < 0 || c.m_SeqDone || !c.m_Active || c.TargetGone) continue;
					c.Goto(lt);
					if (lt >= len) { c.m_SeqDone = true; c.Complete(); }
				}
			}
			else
			{
				for (int i = m_Children.Count - 1; i >= 0; i--)
				{
					Tween c = m_Children[i];
					float lt = p - c.m_Offset;
					if (c.m_Offset > m_Pos || lt >= c.Length || !c.m_Active || c.TargetGone) continue;
					c.m_SeqDone = false;
					c.m_Completed = false;
					c.Goto(Math.Max(lt, 0));
				}
			}
			m_Pos = p;
		}
	}

	public static class DOTween
	{
		public static Sequence Sequence() { return new Sequence(); }
	}

	static class Eases
	{
		const float Overshoot = 1.70158f;

		public static float Evaluate(Ease ease, float t)
		{
			switch (ease)
			{
				case Ease.InSine: return 1f - (float)Math.Cos(t * Math.PI / 2);
				case Ease.OutQuad: return -t * (t - 2f);
				case Ease.OutCubic: t -= 1f; return t * t * t + 1f;
				case Ease.InBack: return t * t * ((Overshoot + 1f) * t - Overshoot);
				case Ease.OutBack: t -= 1f; return t * t * ((Overshoot + 1f) * t + Overshoot) + 1f;
				default: return t;
			}
		}
	}

	/// <summary>Keeps the running tweens (sequence children excepted) and steps them each frame.</summary>
	static class TweenManager
	{
		// A finite tween this long or longer (ToolTips loops 10000 times) counts as endless for Engine.Busy.
		const float BusyLimit = 600f;
		// Frame times summed in floats fall a hair short of a duration: that counts as reached.
		internal const float Epsilon = 1e-4f;
		static List<Tween> s_Tweens = new List<Tween>();

		static TweenManager()
		{
			Engine.Updaters += Update;
			Engine.Busy += Busy;
			Engine.ResetHandlers += Clear;
		}

		public static void Add(Tween t) { s_Tweens.Add(t); }
		public static void Remove(Tween t) { s_Tweens.Remove(t); }

		static void Update()
		{
			float dt = Time.deltaTime;
			foreach (Tween t in s_Tweens.ToArray())
			{
				if (!t.m_Active || t.m_Completed || !s_Tweens.Contains(t)) continue;
				if (t.TargetGone) { t.m_Active = false; Remove(t); continue; }
				t.m_Elapsed += dt;
				float len = t.Length;
				if (t.m_Elapsed >= len - Epsilon) { t.Goto(len); t.Complete(); }
				else t.Goto(t.m_Elapsed);
			}
		}

		static bool Busy()
		{
			foreach (Tween t in s_Tweens) if (t.m_Active && !t.m_Completed && t.Length - t.m_Elapsed < BusyLimit) return true;
			return false;
		}

		static void Clear()
		{
			foreach (Tween t in s_Tweens) t.m_Active = false;
			s_Tweens.Clear();
		}

		public static int KillTarget(Component target)
		{
			int n = 0;
			foreach (Tween t in s_Tweens.ToArray())
				if (ReferenceEquals(t.m_Target, target) && t.m_Active) { t.Kill(false); n++; }
			return n;
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.m_Ease = ease; return t; }
		public static T SetDelay<T>(this T t, float delay) where T : Tween { t.m_Delay = delay; return t; }
		public static T SetLoops<T>(this T t, int loops) where T : Tween { t.m_Loops = loops; return t; }
		public static T SetLoops<T>(this T t, int loops, LoopType type) where T : Tween { t.m_Loops = loops; t.m_LoopType = type; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.m_OnComplete = action; return t; }
		/// <summary>Tweens play from their creation; Play only hands the tween back.</summary>
		public static T Play<T>(this T t) where T : Tween { return t; }
	}

	public static class ShortcutExtensions
	{
		static Tweener To(Component target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration)
		{
			return new Tweener(target, get, set, end, duration, false, false);
		}

		public static int DOKill(this Component target) { return TweenManager.KillTarget(target); }

		// Transform
		public static Tweener DOScale(this Transform t, Vector3 end, float duration)
		{
			return To(t, () => t.localScale, v => t.localScale = v, end, duration);
		}
		public static Tweener DOScale(this Transform t, float end, float duration) { return t.DOScale(new Vector3(end, end, end), duration); }
		public static Tweener DOScaleX(this Transform t, float end, float duration)
		{
			return To(t, () => new Vector3(t.localScale.x, 0, 0), v => t.localScale = new Vector3(v.x, t.localScale.y, t.localScale.z), new Vector3(end, 0, 0), duration);
		}
		public static Tweener DOScaleY(this Transform t, float end, float duration)
		{
			return To(t, () => new Vector3(t.localScale.y, 0, 0), v => t.localScale = new Vector3(t.localScale.x, v.x, t.localScale.z), new Vector3(end, 0, 0), duration);
		}
		public static Tweener DOMove(this Transform t, Vector3 end, float duration)
		{
			return To(t, () => t.position, v => t.position = v, end, duration);
		}
		public static Tweener DOMoveX(this Transform t, float end, float duration)
		{
			return To(t, () => new Vector3(t.position.x, 0, 0), v => t.position = new Vector3(v.x, t.position.y, t.position.z), new Vector3(end, 0, 0), duration);
		}
		public static Tweener DOLocalMove(this Transform t, Vector3 end, float duration, bool snapping = false)
		{
			return new Tweener(t, () => t.localPosition, v => t.localPosition = v, end, duration, false, snapping);
		}
		public static Tweener DOLocalMoveX(this Transform t, float end, float duration)
		{
			return To(t, () => new Vector3(t.localPosition.x, 0, 0), v => t.localPosition = new Vector3(v.x, t.localPosition.y, t.localPosition.z), new Vector3(end, 0, 0), duration);
		}
		public static Tweener DOLocalMoveY(this Transform t, float end, float duration)
		{
			return To(t, () => new Vector3(t.localPosition.y, 0, 0), v => t.localPosition = new Vector3(t.localPosition.x, v.x, t.localPosition.z), new Vector3(end, 0, 0), duration);
		}
		public static Tweener DOLocalRotate(this Transform t, Vector3 endEuler, float duration)
		{
			return new Tweener(t, () => t.localEulerAngles, v => t.localEulerAngles = v, endEuler, duration, true, false);
		}

		// RectTransform
		public static Tweener DOAnchorPos(this RectTransform t, Vector2 end, float duration)
		{
			return To(t, () => t.anchoredPosition, v => t.anchoredPosition = v, end, duration);
		}
		public static Tweener DOAnchorPosY(this RectTransform t, float end, float duration)
		{
			return To(t, () => new Vector3(t.anchoredPosition.y, 0, 0), v => t.anchoredPosition = new Vector2(t.anchoredPosition.x, v.x), new Vector3(end, 0, 0), duration);
		}

		// Fades: the alpha travels in x.
		public static Tweener DOFade(this Graphic g, float end, float duration)
		{
			return To(g, () => new Vector3(g.color.a, 0, 0), v => { Color c = g.color; c.a = v.x; g.color = c; }, new Vector3(end, 0, 0), duration);
		}
		public static Tweener DOFade(this SpriteRenderer r, float end, float duration)
		{
			return To(r, () => new Vector3(r.color.a, 0, 0), v => { Color c = r.color; c.a = v.x; r.color = c; }, new Vector3(end, 0, 0), duration);
		}
		public static Tweener DOFade(this CanvasGroup g, float end, float duration)
		{
			return To(g, () => new Vector3(g.alpha, 0, 0), v => g.alpha = v.x, new Vector3(end, 0, 0), duration);
		}
	}
}

namespace DG.Tweening.Core
{
	/// <summary>Present because the scripts import the namespace; nothing in it is used.</summary>
	static class CoreNamespace { }
}

namespace DG.Tweening.Plugins.Options
{
	/// <summary>Present because the scripts import the namespace; nothing in it is used.</summary>
	static class OptionsNamespace { }
}
