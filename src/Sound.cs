/*
 * Serializable settings for one named audio clip: volume, pitch, loop and music flag, plus a
 * runtime AudioSource hidden from the inspector.
 */
using UnityEngine.Audio;
using System;
using UnityEngine;

[System.Serializable]
public class Sound
{

	public string name;

	public AudioClip clip;

	[Range(0f, 1f)]
	public float volume;
	[Range(.1f, 3f)]
	public float pitch;

	public bool loop;

    public bool music = false;

    [HideInInspector]
	public AudioSource source;

}
