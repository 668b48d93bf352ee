// Stand-in for Unity's UnityEngine.AudioSource/AudioClip (Unity can't run here): no sound device; playback is timed by Time.time and each play is noted as "sound: <clip>".
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		public float length { get; private set; }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
			new AudioClip { name = name, length = frequency > 0 ? lengthSamples / (float)frequency : 0f };
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		bool playing;
		float startAt, offset;

		/// <summary>
		/// Negative pitch still moves the position forward here, scaled by its size, whereas Unity
		/// plays the clip backwards.
		/// </summary>
		float Elapsed => Mathf.Max(0f, Time.time - startAt) * Mathf.Abs(pitch);

		/// Playback position in seconds.
		public float time
		{
			get
			{
				if (!playing || clip == null || clip.length <= 0f) return offset;
				float t = offset + Elapsed;
				return loop ? t % clip.length : Mathf.Min(t, clip.length);
			}
			set
			{
				offset = clip == null ? 0f : Mathf.Clamp(value, 0f, clip.length);
				if (Time.time > startAt) startAt = Time.time;
			}
		}

		public bool isPlaying => playing && clip != null && clip.length > 0f && (loop || offset + Elapsed < clip.length);

		public void PlayDelayed(float delay)
		{
			playing = clip != null;
			offset = 0f;
			startAt = Time.time + Mathf.Max(0f, delay);
			if (playing) UnityHost.Note("sound: " + clip.name + (delay > 0f ? $" (in {delay:0.##} s)" : ""));
		}

		public void Stop() { playing = false; offset = 0f; }

		public void Pause() { offset = time; playing = false; }
	}
}
