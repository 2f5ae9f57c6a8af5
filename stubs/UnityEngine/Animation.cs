// Stand-in for Unity's legacy Animation: named clips with lengths, play/cross-fade/queue, states advanced in scaled time.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		private readonly float clipLength;

		public AnimationClip(string name, float length)
		{
			this.name = name;
			clipLength = length;
		}

		public float length
		{
			get { return clipLength; }
		}
	}

	[Serializable]
	public class AnimationState
	{
		internal AnimationClip clip;
		internal bool playing;

		public string name { get; internal set; }

		public float speed { get; set; } = 1f;

		public float time { get; set; }

		public float length
		{
			get { return clip.length; }
		}
	}

	public class Animation : Behaviour
	{
		private readonly List<AnimationState> states = new List<AnimationState>();
		private readonly List<string> queue = new List<string>();

		// The default clip; the first one added when not set.
		public AnimationClip clip { get; set; }

		public AnimationState this[string name]
		{
			get { return states.Find(s => s.name == name); }
		}

		public bool isPlaying
		{
			get { return states.Exists(s => s.playing); }
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			AnimationState s = this[newName];
			if (s == null)
			{
				s = new AnimationState { name = newName };
				states.Add(s);
			}
			s.clip = clip;
			if ((object)this.clip == null)
			{
				this.clip = clip;
			}
		}

		public AnimationClip GetClip(string name)
		{
			AnimationState s = this[name];
			return s == null ? null : s.clip;
		}

		public bool IsPlaying(string name)
		{
			AnimationState s = this[name];
			return s != null && s.playing;
		}

		public bool Play()
		{
			AnimationState s = states.Find(x => (object)x.clip == clip);
			return s != null && Play(s.name);
		}

		// Stops the others; a state already playing goes on without rewinding, as in Unity.
		public bool Play(string animation)
		{
			AnimationState s = this[animation];
			if (s == null)
			{
				return false;
			}
			queue.Clear();
			foreach (AnimationState other in states)
			{
				if (other != s && other.playing)
				{
					other.playing = false;
					other.time = 0f;
				}
			}
			s.playing = true;
			return true;
		}

		public void CrossFade(string animation)
		{
			// Switches at once, just like Play, with no fade; Unity blends over 0.3 seconds by
			// default.
			Play(animation);
		}

		public AnimationState CrossFadeQueued(string animation)
		{
			// Gives back the named state itself, where Unity returns a queued copy of it.
			AnimationState s = this[animation];
			if (s != null)
			{
				if (isPlaying)
				{
					queue.Add(animation);
				}
				else
				{
					Play(animation);
				}
			}
			return s;
		}

		internal void Advance(float dt)
		{
			if (!live)
			{
				return;
			}
			foreach (AnimationState s in states)
			{
				if (!s.playing)
				{
					continue;
				}
				s.time += dt * s.speed;
				// There is no wrap mode, so a state always stops and rewinds at its end, where
				// Unity can loop or clamp it.
				if (s.speed >= 0f ? s.time >= s.length : s.time <= 0f)
				{
					s.playing = false;
					s.time = 0f;
				}
			}
			if (!isPlaying && queue.Count > 0)
			{
				AnimationState next = this[queue[0]];
				queue.RemoveAt(0);
				next.playing = true;
			}
		}
	}
}
