// Part of the replacement for the drag/paint toolkit: the small frame tween that UGUIDrag and
// SpriteDrag use to glide back to where a drag started (eases out over a fixed time, driven by
// Engine.Updaters; Engine.Busy answers true while one is running).
using System;
using System.Collections.Generic;
using UnityEngine;

internal static class ToolkitTween
{
	class Job
	{
		public Transform target;
		public Vector3 from, to;
		public float time, duration;
		public Action done;
	}

	static List<Job> s_Jobs = new List<Job>();
	static bool s_Hooked;

	/// <summary>Moves the transform's local position to `to` over `duration` seconds, then calls done.</summary>
	public static void MoveLocal(Transform target, Vector3 to, float duration, Action done)
	{
		if (!s_Hooked)
		{
			s_Hooked = true;
			Engine.Updaters += Tick;
			Engine.Busy += () => s_Jobs.Count > 0;
			Engine.ResetHandlers += () => s_Jobs.Clear();
		}
		s_Jobs.Add(new Job { target = target, from = target.localPosition, to = to, duration = duration, done = done });
	}

	static void Tick()
	{
		foreach (Job j in s_Jobs.ToArray())
		{
			if (!j.target)
			{
				s_Jobs.Remove(j);
				continue;
			}
			j.time += Time.deltaTime;
			float k = j.duration <= 0 ? 1 : Mathf.Clamp01(j.time / j.duration);
			j.target.localPosition = Vector3.LerpUnclamped(j.from, j.to, 1 - (1 - k) * (1 - k));
			if (k < 1) continue;
			s_Jobs.Remove(j);
			if (j.done != null) j.done();
		}
	}
}
