// Stand-in for the Unity engine's audio (AudioClip, AudioSource playing for its clip's length), written from the game's calls.
using System;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		private int m_Samples;
		private int m_Frequency;

		public float length { get { return this.m_Frequency > 0 ? (float)this.m_Samples / this.m_Frequency : 0f; } }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.m_Samples = lengthSamples;
			clip.m_Frequency = frequency;
			return clip;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool playOnAwake = true;
		public float time;
		private bool playing;
		private bool paused;
		private bool wasActive;
		private bool controlled;

		public bool isPlaying { get { return this.playing && !this.paused; } }

		internal override void OnEngineAdded()
		{
			this.playing = this.paused = this.wasActive = this.controlled = false;
			this.time = 0f;
			MediaClock.sources.Add(this);
		}

		internal override void OnEngineRemoved()
		{
			MediaClock.sources.Remove(this);
		}

		public void Play()
		{
			this.controlled = true;
			this.paused = false;
			this.time = 0f;
			this.playing = this.clip != null && this.clip.length > 0f;
		}

		public void Stop()
		{
			this.controlled = true;
			this.playing = this.paused = false;
			this.time = 0f;
		}

		/// <summary>Advances play time; plays on activation (playOnAwake); ends at the clip's length unless looping.</summary>
		internal void Tick(float dt)
		{
			bool active = this.enabled && this.gameObject.activeInHierarchy;
			if (active != this.wasActive)
			{
				this.wasActive = active;
				if (active && this.playOnAwake && !this.controlled)
				{
					this.Play();
				}
				if (!active)
				{
					this.playing = this.paused = this.controlled = false;
				}
			}
			if (!active || this.paused)
			{
				return;
			}
			// Time always runs forward here by the size of pitch, so a negative pitch plays like a
			// positive one; Unity plays the clip backwards at a negative pitch.
			float step = dt * Math.Abs(this.pitch);
			if (!this.playing || this.clip == null)
			{
				this.playing = false;
				return;
			}
			this.time += step;
			if (this.time >= this.clip.length)
			{
				if (this.loop)
				{
					this.time %= this.clip.length;
				}
				else
				{
					this.playing = false;
					this.time = 0f;
				}
			}
		}
	}
}
