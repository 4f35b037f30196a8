// Replacement for the game's own AudioManager (missing), doing the real work: one object kept across
// scenes plays the effects, the voices and music (tracked by GUID) and the background music from
// Resources clips through its AudioSources, and logs one line for each sound it starts.
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class AudioManager : MonoBehaviour
{
	private class Music
	{
		public string path;
		public AudioSource source;
		public bool dontDestroy;
	}

	private static AudioManager _Instance = null;

	private AudioSource m_bgSource;
	private AudioSource m_effectSource;
	private Dictionary<string, Music> m_musics = new Dictionary<string, Music>();

	public static AudioManager Instance
	{
		get
		{
			if (_Instance == null)
			{
				GameObject go = new GameObject("AudioManager");
				DontDestroyOnLoad(go);
				_Instance = go.AddComponent<AudioManager>();
			}
			return _Instance;
		}
	}

	// the master volume: the launch page mutes through AudioListener, the music button through this
	public float volume
	{
		get { return AudioListener.volume; }
		set { AudioListener.volume = value; }
	}

	public void PlaySoundEffect(AudioClip clip, float volume = 1, float delay = 0)
	{
		PlayEffect(clip, clip ? clip.name : null, volume, delay);
	}

	public void PlaySoundEffect(string path, float volume = 1, float delay = 0)
	{
		PlayEffect(Resources.Load<AudioClip>(path), path, volume, delay);
	}

	public string PlayMusic(AudioClip clip, float volume = 1, bool loop = true, bool dontDestroy = false)
	{
		return StartMusic(clip, clip ? clip.name : null, volume, loop, dontDestroy);
	}

	public string PlayMusic(string path, float volume = 1, bool loop = true, bool dontDestroy = false)
	{
		return StartMusic(Resources.Load<AudioClip>(path), path, volume, loop, dontDestroy);
	}

	public void StopMusicByGUID(string guid)
	{
		Music music;
		if (guid != null && m_musics.TryGetValue(guid, out music))
		{
			m_musics.Remove(guid);
			music.source.Stop();
			Destroy(music.source);
		}
	}

	public void StopMusicByPath(string path)
	{
		foreach (KeyValuePair<string, Music> pair in new List<KeyValuePair<string, Music>>(m_musics))
		{
			if (pair.Value.path == path)
			{
				StopMusicByGUID(pair.Key);
			}
		}
	}

	// false: stop the effects (also those still waiting for their delay) and the voices and music,
	// keeping the background music and the music played with dontDestroy; true: stop those as well
	public void StopAll(bool includeBgMusic)
	{
		StopAllCoroutines();
		if (m_effectSource)
		{
			m_effectSource.Stop();
		}
		foreach (KeyValuePair<string, Music> pair in new List<KeyValuePair<string, Music>>(m_musics))
		{
			if (includeBgMusic || !pair.Value.dontDestroy)
			{
				StopMusicByGUID(pair.Key);
			}
		}
		if (includeBgMusic && m_bgSource)
		{
			m_bgSource.Stop();
		}
	}

	public void PlayBgMusic(AudioClip clip, bool loop)
	{
		StartBgMusic(clip, clip ? clip.name : null, loop);
	}

	public void PlayBgMusic(string path, bool loop)
	{
		StartBgMusic(Resources.Load<AudioClip>(path), path, loop);
	}

	private void PlayEffect(AudioClip clip, string path, float volume, float delay)
	{
		if (!clip)
		{
			return;
		}
		if (delay > 0)
		{
			StartCoroutine(DelayEffect(clip, path, volume, delay));
			return;
		}
		if (!m_effectSource)
		{
			m_effectSource = NewSource();
		}
		Debug.Log("[audio] " + path);
		m_effectSource.PlayOneShot(clip, volume);
	}

	private IEnumerator DelayEffect(AudioClip clip, string path, float volume, float delay)
	{
		yield return new WaitForSeconds(delay);
		PlayEffect(clip, path, volume, 0);
	}

	private string StartMusic(AudioClip clip, string path, float volume, bool loop, bool dontDestroy)
	{
		string guid = Guid.NewGuid().ToString();
		if (!clip)
		{
			return guid;
		}
		foreach (KeyValuePair<string, Music> pair in new List<KeyValuePair<string, Music>>(m_musics))
		{
			if (!pair.Value.source.isPlaying)
			{
				StopMusicByGUID(pair.Key);
			}
		}
		Music music = new Music();
		music.path = path;
		music.dontDestroy = dontDestroy;
		music.source = NewSource();
		music.source.clip = clip;
		music.source.volume = volume;
		music.source.loop = loop;
		m_musics[guid] = music;
		Debug.Log("[audio] " + path);
		music.source.Play();
		return guid;
	}

	private void StartBgMusic(AudioClip clip, string path, bool loop)
	{
		if (!clip)
		{
			return;
		}
		if (!m_bgSource)
		{
			m_bgSource = NewSource();
		}
		if (m_bgSource.clip == clip && m_bgSource.isPlaying)
		{
			return;
		}
		m_bgSource.Stop();
		m_bgSource.clip = clip;
		m_bgSource.loop = loop;
		Debug.Log("[audio] " + path);
		m_bgSource.Play();
	}

	private AudioSource NewSource()
	{
		AudioSource source = gameObject.AddComponent<AudioSource>();
		source.playOnAwake = false;
		return source;
	}
}
