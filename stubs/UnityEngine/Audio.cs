// Stand-ins for Unity's sound, as state holders: AudioSource plays until stopped, AudioClip is a named
// placeholder, AudioMixer keeps its exposed parameters.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		/// <summary>A blank placeholder clip with a name.</summary>
		public AudioClip(string name) { this.name = name; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;

		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		private readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

		public AudioMixer(string name) { this.name = name; }

		public bool SetFloat(string parameter, float value)
		{
			parameters[parameter] = value;
			return true;
		}

		public bool GetFloat(string parameter, out float value)
		{
			return parameters.TryGetValue(parameter, out value);
		}
	}

	public class AudioMixerSnapshot : Object
	{
		public AudioMixer audioMixer { get; private set; }

		public AudioMixerSnapshot(AudioMixer mixer, string name)
		{
			audioMixer = mixer;
			this.name = name;
		}

		public void TransitionTo(float timeToReach) { }
	}
}
