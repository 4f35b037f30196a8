// Plain stand-in for the Spine runtime's AnimationState and TrackEntry: nothing is animated, the state
// records which animation each track was asked to play, and an animation "ends" after a set time of
// scaled game time (AnimationDuration, divided by the time scales; a time scale of 0 pauses it). Then
// Complete fires; a looping animation fires it at the end of every loop. The clock runs from
// Engine.Updaters and keeps Engine.Busy true while a non-looping animation is under way.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
	public class TrackEntry
	{
		public int TrackIndex { get; internal set; }
		public string AnimationName { get; internal set; }
		public bool Loop { get; set; }
		/// <summary>Seconds of animation time since it started (or since the last loop ended).</summary>
		public float TrackTime { get; set; }
		/// <summary>True once a non-looping animation has reached its end.</summary>
		public bool IsComplete { get; internal set; }
		public override string ToString() { return AnimationName; }
	}

	public class AnimationState
	{
		public delegate void TrackEntryDelegate(TrackEntry trackEntry);
		public event TrackEntryDelegate Complete;
		public float TimeScale { get; set; }
		/// <summary>How long every animation lasts in the stand-in, in seconds at time scale 1.</summary>
		public static float AnimationDuration = 1f;
		/// <summary>Every animation asked for, in order (what a person would have seen played).</summary>
		public readonly List<string> History = new List<string>();
		readonly List<TrackEntry> m_Tracks = new List<TrackEntry>();
		internal readonly Behaviour m_Owner;
		internal readonly Func<float> m_OwnerScale;

		internal AnimationState(Behaviour owner, Func<float> ownerScale)
		{
			TimeScale = 1;
			m_Owner = owner;
			m_OwnerScale = ownerScale;
			AnimationClock.Add(this);
		}

		/// <summary>The animation playing on track 0, or null.</summary>
		public string CurrentAnimation { get { TrackEntry e = GetCurrent(0); return e == null ? null : e.AnimationName; } }

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			TrackEntry e = new TrackEntry { TrackIndex = trackIndex, AnimationName = animationName, Loop = loop };
			while (m_Tracks.Count <= trackIndex) m_Tracks.Add(null);
			m_Tracks[trackIndex] = e;
			History.Add(animationName);
			return e;
		}

		public TrackEntry GetCurrent(int trackIndex) { return trackIndex >= 0 && trackIndex < m_Tracks.Count ? m_Tracks[trackIndex] : null; }

		public void ClearTracks() { m_Tracks.Clear(); }

		internal bool Running { get { return m_Owner && !m_Owner.gameObject.m_IsAsset && m_Owner.isActiveAndEnabled && TimeScale > 0 && m_OwnerScale() > 0; } }

		internal bool Busy
		{
			get
			{
				if (!Running) return false;
				foreach (TrackEntry e in m_Tracks) if (e != null && !e.Loop && !e.IsComplete) return true;
				return false;
			}
		}

		internal void Update(float delta)
		{
			foreach (TrackEntry e in m_Tracks.ToArray())
			{
				if (e == null || e.IsComplete) continue;
				e.TrackTime += delta * TimeScale;
				while (e.TrackTime >= AnimationDuration && !e.IsComplete && GetCurrent(e.TrackIndex) == e)
				{
					if (e.Loop) e.TrackTime -= AnimationDuration;
					else e.IsComplete = true;
					if (Complete != null)
					{
						try { Complete(e); }
						catch (Exception ex) { Debug.LogException(ex); }
					}
					if (TimeScale <= 0 || AnimationDuration <= 0) break;
				}
			}
		}
	}

	/// <summary>Advances the live animation states each frame; drops those whose component is gone.</summary>
	static class AnimationClock
	{
		static readonly List<AnimationState> s_States = new List<AnimationState>();

		static AnimationClock()
		{
			Engine.Updaters += Tick;
			Engine.Busy += () =>
			{
				foreach (AnimationState s in s_States) if (s.Busy) return true;
				return false;
			};
			Engine.ResetHandlers += () => { s_States.Clear(); AnimationState.AnimationDuration = 1f; };
		}

		internal static void Add(AnimationState s) { s_States.Add(s); }

		static void Tick()
		{
			s_States.RemoveAll(s => !s.m_Owner);
			foreach (AnimationState s in s_States.ToArray())
				if (s.Running) s.Update(Time.deltaTime * s.m_OwnerScale());
		}
	}
}
