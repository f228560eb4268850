// Stand-in for the Unity engine (not Unity itself): audio is silent. Clips are named placeholders
// of a length; sources keep their settings and whether they are playing.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	public enum AudioRolloffMode { Logarithmic, Linear }

	/// <summary>A one-shot stops after its clip's length; a loop plays until stopped.</summary>
	public sealed class AudioSource : Behaviour
	{
		public float volume = 1, pitch = 1, pan, minDistance = 1, maxDistance = 500;
		public bool loop, playOnAwake = true;
		public AudioClip clip;
		public AudioRolloffMode rolloffMode;
		private bool playing;
		private float remaining;

		public bool isPlaying { get { return playing && enabled; } }

		public void Play()
		{
			playing = true;
			remaining = clip == null ? 0 : clip.length;
		}

		public void Stop() { playing = false; }

		public void PlayOneShot(AudioClip clip) { }

		internal override void Tick()
		{
			if (playing && !loop && (remaining -= Time.deltaTime) <= 0) playing = false;
		}
	}
}
