// Stands in for part of the Unity engine: AudioClip and AudioSource (silent; plays are recorded in AudioSource.Played).
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	public class AudioSource : Behaviour
	{
		// What was played, e.g. "PlayOneShot hit" or "Play bgm"; the example or a test clears it.
		public static readonly List<string> Played = new List<string>();
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		public void Play() { Played.Add("Play " + Name(clip)); }
		public void PlayOneShot(AudioClip clip) { Played.Add("PlayOneShot " + Name(clip)); }
		static string Name(AudioClip c) => c != null ? c.name : "null";
	}
}
