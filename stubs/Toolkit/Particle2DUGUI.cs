// Plain stand-in for the toolkit's Particle2DUGUI (particles drawn on a UI canvas): nothing is
// drawn; it records whether it is playing.
using System;
using UnityEngine;

public class Particle2DUGUI : MonoBehaviour
{
	[NonSerialized] bool m_Playing;
	public bool isPlaying { get { return m_Playing; } }
	public void Play() { m_Playing = true; }
	public void Stop(bool clear) { m_Playing = false; }
}
