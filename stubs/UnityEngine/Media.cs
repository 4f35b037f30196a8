// Plain stand-in for Unity's audio, Animator and ParticleSystem: no sound or drawing; each records
// what was asked (clip playing, state played, particles playing) so the game and a person can see it.
using System;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length = 1;
		public int samples { get { return (int)(length * frequency); } }
		public int frequency = 44100;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool playOnAwake = true;
		public bool mute;
		public float volume = 1;
		public float pitch = 1;
		float m_EndTime = -1;
		public bool isPlaying { get { return clip != null && (loop ? m_EndTime >= 0 : Time.unscaledTime < m_EndTime); } }
		/// <summary>
		/// Always reads 0 and ignores writes, unlike Unity, which reports and seeks the playback
		/// position.
		/// </summary>
		public float time { get { return 0; } set { } }
		public void Play()
		{
			m_EndTime = clip == null ? -1 : Time.unscaledTime + clip.length;
		}
		/// <summary>
		/// The delay is ignored, unlike Unity, which waits that many samples.
		/// </summary>
		public void Play(ulong delay) { Play(); }
		public void PlayDelayed(float delay) { m_EndTime = clip == null ? -1 : Time.unscaledTime + delay + clip.length; }
		public void PlayOneShot(AudioClip c) { PlayOneShot(c, 1); }
		public void PlayOneShot(AudioClip c, float volumeScale) { if (c != null) m_EndTime = Math.Max(m_EndTime, Time.unscaledTime + c.length); }
		public void Stop() { m_EndTime = -1; }
		/// <summary>
		/// Same as Stop here, so nothing resumes, unlike Unity, which keeps the position.
		/// </summary>
		public void Pause() { m_EndTime = -1; }
	}

	public static class AudioListener
	{
		public static float volume = 1;
		public static bool pause;
	}

	public class RuntimeAnimatorController : Object { }

	public class Animator : Behaviour
	{
		public float speed = 1;
		public RuntimeAnimatorController runtimeAnimatorController;
		/// <summary>The state last asked for (the stand-in plays nothing).</summary>
		public string currentState { get; private set; }
		public void Play(string stateName) { Play(stateName, -1, 0); }
		public void Play(string stateName, int layer) { Play(stateName, layer, 0); }
		public void Play(string stateName, int layer, float normalizedTime) { currentState = stateName; }
		public void CrossFade(string stateName, float duration) { currentState = stateName; }
		public void CrossFade(string stateName, float duration, int layer) { currentState = stateName; }
		public void SetTrigger(string name) { }
		public void SetBool(string name, bool value) { }
		public void SetInteger(string name, int value) { }
		public void SetFloat(string name, float value) { }
		public void Rebind() { }
		public void Update(float dt) { }
	}

	public class ParticleSystem : Component
	{
		public float duration = 1;
		public bool loop;
		public bool playOnAwake = true;
		float m_StopTime = -1;
		bool m_Playing;
		public bool isPlaying { get { return m_Playing && (loop || Time.time < m_StopTime); } }
		public bool isStopped { get { return !isPlaying; } }
		public void Play() { Play(true); }
		public void Play(bool withChildren)
		{
			m_Playing = true;
			m_StopTime = Time.time + duration;
			if (withChildren) foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) if (p != this) p.Play(false);
		}
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren)
		{
			m_Playing = false;
			if (withChildren) foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>()) if (p != this) p.Stop(false);
		}
		public void Clear() { }
		public void Pause() { m_Playing = false; }
		public void Emit(int count) { }
	}
}
