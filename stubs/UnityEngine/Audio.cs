// Stand-in for UnityEngine's audio: there is no speaker here, so a clip that starts prints a line
// "sound: NAME"; isPlaying lasts until Stop or the length of the last clip started (one-shots too)
// runs out.
using System;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length;
		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public enum AudioRolloffMode { Logarithmic, Linear }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float maxDistance = 500f;
		public AudioRolloffMode rolloffMode;
		float until = -1f;

		public bool isPlaying { get { return Time.realtimeSinceStartup < until; } }
		public void Play()
		{
			if (clip == null) return;
			Console.WriteLine("sound: " + clip.name);
			until = Time.realtimeSinceStartup + clip.length;
		}
		public void Stop() { until = -1f; }
		public void PlayOneShot(AudioClip c, float volumeScale = 1f)
		{
			if (c == null) return;
			Console.WriteLine("sound: " + c.name);
			until = Math.Max(until, Time.realtimeSinceStartup + c.length);
		}
	}

	public static class AudioListener
	{
		public static float volume = 1f;
	}
}
