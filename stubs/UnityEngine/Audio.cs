// Stand-in for Unity audio: clips with a length and sources that "play" (in unscaled time) until it has passed.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		private readonly float clipLength;

		public AudioClip(string name, float length)
		{
			this.name = name;
			clipLength = length;
		}

		public float length
		{
			get { return clipLength; }
		}
	}

	public class AudioSource : Behaviour
	{
		private bool playing;
		private float delay;

		public AudioClip clip { get; set; }

		public float volume { get; set; } = 1f;

		public bool loop { get; set; }

		public float time { get; set; }

		public bool isPlaying
		{
			get { return playing; }
		}

		public void Play()
		{
			Play(0);
		}

		// The delay is in samples at 44.1 kHz.
		public void Play(ulong delay)
		{
			if ((object)clip != null)
			{
				playing = true;
				this.delay = delay / 44100f;
			}
		}

		public void Stop()
		{
			playing = false;
			time = 0f;
		}

		internal void Advance(float dt)
		{
			if (!playing)
			{
				return;
			}
			if (!live || (object)clip == null)
			{
				Stop();
				return;
			}
			if (delay > 0f)
			{
				delay -= dt;
				return;
			}
			time += dt;
			if (time >= clip.length)
			{
				if (loop && clip.length > 0f)
				{
					time %= clip.length;
				}
				else
				{
					Stop();
				}
			}
		}
	}
}
