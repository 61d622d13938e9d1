// Stand-in for the Unity engine's ParticleSystem (play state, lifetime, main/emission modules, one live particle), written from the game's calls.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ParticleSystemSimulationSpace
	{
		Local = 0
	}

	public enum ParticleSystemStopBehavior
	{
		StopEmittingAndClear = 0,
		StopEmitting = 1
	}

	public enum ParticleSystemCurveMode
	{
		Constant = 0
	}

	public enum ParticleSystemGradientMode
	{
		Color = 0
	}

	/// <summary>Per-frame clock for particle systems and audio sources, hooked into the player loop once.</summary>
	internal static class MediaClock
	{
		internal static readonly List<ParticleSystem> systems = new List<ParticleSystem>();
		internal static readonly List<AudioSource> sources = new List<AudioSource>();

		static MediaClock()
		{
			PlayerLoop.AddSystem(Tick);
		}

		static void Tick()
		{
			foreach (ParticleSystem ps in systems.ToArray())
			{
				if (ps != null)
				{
					ps.Tick(Time.deltaTime);
				}
			}
			foreach (AudioSource src in sources.ToArray())
			{
				if (src != null)
				{
					src.Tick(Time.unscaledDeltaTime);
				}
			}
		}
	}

	public class ParticleSystem : Component
	{
		public struct MinMaxCurve
		{
			public ParticleSystemCurveMode mode;
			public float constantMin;
			public float constantMax;
			public float curveMultiplier;

			public MinMaxCurve(float constant)
			{
				this.mode = ParticleSystemCurveMode.Constant;
				this.constantMin = constant;
				this.constantMax = constant;
				this.curveMultiplier = constant;
			}

			public float constant
			{
				get { return this.constantMax; }
				set { this.constantMax = value; this.constantMin = value; this.curveMultiplier = value; }
			}

			public static implicit operator MinMaxCurve(float constant)
			{
				return new MinMaxCurve(constant);
			}
		}

		public struct MinMaxGradient
		{
			public ParticleSystemGradientMode mode;
			public Color colorMin;
			public Color colorMax;

			public MinMaxGradient(Color color)
			{
				this.mode = ParticleSystemGradientMode.Color;
				this.colorMin = color;
				this.colorMax = color;
			}

			public Color color
			{
				get { return this.colorMax; }
				set { this.colorMax = value; this.colorMin = value; }
			}

			public static implicit operator MinMaxGradient(Color color)
			{
				return new MinMaxGradient(color);
			}
		}

		public struct Particle
		{
			public Vector3 position;
			public float startSize;
			public Color32 startColor;
			public float remainingLifetime;
			public float startLifetime;

			/// <summary>
			/// Size and colour stay at their start values here, since no over-lifetime module is
			/// modelled in this stub; Unity evaluates the system's size and colour over the
			/// particle's lifetime.
			/// </summary>
			public float GetCurrentSize(ParticleSystem system)
			{
				return this.startSize;
			}

			public Color32 GetCurrentColor(ParticleSystem system)
			{
				return this.startColor;
			}
		}

		public struct MainModule
		{
			private readonly ParticleSystem ps;

			internal MainModule(ParticleSystem ps)
			{
				this.ps = ps;
			}

			public float duration { get { return this.ps.m_Duration; } set { this.ps.m_Duration = value; } }
			public bool loop { get { return this.ps.m_Loop; } set { this.ps.m_Loop = value; } }
			public bool playOnAwake { get { return this.ps.m_PlayOnAwake; } set { this.ps.m_PlayOnAwake = value; } }
			public MinMaxCurve startLifetime { get { return this.ps.m_StartLifetime; } set { this.ps.m_StartLifetime = value; } }
			public MinMaxCurve startSpeed { get { return this.ps.m_StartSpeed; } set { this.ps.m_StartSpeed = value; } }
			public MinMaxCurve startSize { get { return this.ps.m_StartSize; } set { this.ps.m_StartSize = value; } }
			public MinMaxGradient startColor { get { return this.ps.m_StartColor; } set { this.ps.m_StartColor = value; } }
			public ParticleSystemSimulationSpace simulationSpace { get { return this.ps.m_SimulationSpace; } set { this.ps.m_SimulationSpace = value; } }
		}

		public struct EmissionModule
		{
			private readonly ParticleSystem ps;

			internal EmissionModule(ParticleSystem ps)
			{
				this.ps = ps;
			}

			public MinMaxCurve rateOverDistance { get { return this.ps.m_RateOverDistance; } set { this.ps.m_RateOverDistance = value; } }
		}

		private float m_Duration = 5f;
		private bool m_Loop = true;
		private bool m_PlayOnAwake = true;
		private MinMaxCurve m_StartDelay = 0f;
		private MinMaxCurve m_StartLifetime = 5f;
		private MinMaxCurve m_StartSpeed = 5f;
		private MinMaxCurve m_StartSize = 1f;
		private MinMaxGradient m_StartColor = Color.white;
		private ParticleSystemSimulationSpace m_SimulationSpace;
		private bool m_EmissionEnabled = true;
		private MinMaxCurve m_RateOverDistance = 0f;

		// Runtime state: a clock of its own, the emission window and when the last particle dies.
		private float clock;
		private float playStart;
		private float deadline;
		private bool playing;
		private bool paused;
		private bool emitting;
		private bool wasActive;
		private bool controlled;
		private Particle[] custom;

		public MainModule main { get { return new MainModule(this); } }
		public EmissionModule emission { get { return new EmissionModule(this); } }
		public float startDelay { get { return this.m_StartDelay.constant; } set { this.m_StartDelay = value; } }
		public bool isPlaying { get { return this.playing && !this.paused; } }
		public bool isStopped { get { return !this.playing && !this.paused; } }
		public bool isEmitting { get { return this.emitting && !this.paused; } }

		public int particleCount
		{
			get
			{
				if (this.custom != null)
				{
					return this.custom.Length;
				}
				// At most one particle is modelled, and rateOverDistance never changes the count;
				// Unity counts every live particle. The count is 1 while emitting past the start
				// delay or until the deadline left by the last emission, else 0. For example, with
				// lifetime 5 and Stop at clock 2, the deadline becomes 7 and the count stays 1
				// until clock 7.
				bool live = this.m_StartLifetime.constant > 0f && ((this.emitting && this.m_EmissionEnabled && this.clock - this.playStart >= this.m_StartDelay.constant) || this.clock < this.deadline);
				return live ? 1 : 0;
			}
		}

		internal override void OnEngineAdded()
		{
			this.clock = this.playStart = this.deadline = 0f;
			this.playing = this.paused = this.emitting = this.wasActive = this.controlled = false;
			this.custom = null;
			MediaClock.systems.Add(this);
		}

		internal override void OnEngineRemoved()
		{
			MediaClock.systems.Remove(this);
		}

		private IEnumerable<ParticleSystem> Family(bool withChildren)
		{
			return withChildren ? (IEnumerable<ParticleSystem>)this.GetComponentsInChildren<ParticleSystem>() : new ParticleSystem[] { this };
		}

		public void Play()
		{
			this.Play(true);
		}

		public void Play(bool withChildren)
		{
			foreach (ParticleSystem ps in this.Family(withChildren))
			{
				ps.controlled = true;
				if (ps.paused)
				{
					ps.paused = false;
				}
				else if (!ps.playing)
				{
					ps.playing = true;
					ps.emitting = true;
					ps.playStart = ps.clock;
				}
			}
		}

		public void Stop()
		{
			this.Stop(true, ParticleSystemStopBehavior.StopEmitting);
		}

		public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior = ParticleSystemStopBehavior.StopEmitting)
		{
			foreach (ParticleSystem ps in this.Family(withChildren))
			{
				ps.controlled = true;
				if (ps.emitting)
				{
					ps.deadline = Math.Max(ps.deadline, ps.clock + ps.m_StartLifetime.constant);
				}
				ps.playing = ps.paused = ps.emitting = false;
				if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear)
				{
					ps.Clear(false);
				}
			}
		}

		public void Clear(bool withChildren = true)
		{
			foreach (ParticleSystem ps in this.Family(withChildren))
			{
				ps.deadline = ps.clock;
				ps.custom = null;
			}
		}

		public bool IsAlive(bool withChildren = true)
		{
			foreach (ParticleSystem ps in this.Family(withChildren))
			{
				ps.SyncActive();
				if (ps.emitting || ps.clock < ps.deadline || ps.custom != null)
				{
					return true;
				}
			}
			return false;
		}

		public int GetParticles(Particle[] particles)
		{
			int n = Math.Min(this.particleCount, particles.Length);
			for (int i = 0; i < n; i++)
			{
				if (this.custom != null)
				{
					particles[i] = this.custom[i];
					continue;
				}
				// The particle sits at the origin in local space, or at the transform in other
				// spaces, and never moves because startSpeed is not used; Unity moves particles at
				// their start speed.
				particles[i] = new Particle
				{
					position = this.m_SimulationSpace == ParticleSystemSimulationSpace.Local ? Vector3.zero : this.transform.position,
					startSize = this.m_StartSize.constant,
					startColor = this.m_StartColor.color,
					startLifetime = this.m_StartLifetime.constant,
					remainingLifetime = this.emitting ? this.m_StartLifetime.constant : this.deadline - this.clock
				};
			}
			return n;
		}

		/// <summary>Advances the clock; plays on activation (playOnAwake), ends a non-looping run after duration + lifetime.</summary>
		internal void Tick(float dt)
		{
			bool active = this.SyncActive();
			if (!active || this.paused)
			{
				return;
			}
			this.Advance(dt);
		}

		// Plays on activation (playOnAwake) at once, as the engine does, not at the next tick.
		private bool SyncActive()
		{
			bool active = this.gameObject.activeInHierarchy;
			if (active != this.wasActive)
			{
				this.wasActive = active;
				if (active && this.m_PlayOnAwake && !this.controlled)
				{
					this.Play(false);
				}
				if (!active)
				{
					this.playing = this.paused = this.emitting = this.controlled = false;
					this.Clear(false);
				}
			}
			return active;
		}

		private void Advance(float dt)
		{
			this.clock += dt;
			if (this.emitting)
			{
				this.deadline = Math.Max(this.deadline, this.clock + this.m_StartLifetime.constant);
				float end = this.playStart + this.m_StartDelay.constant + this.m_Duration;
				if (!this.m_Loop && this.clock >= end)
				{
					this.emitting = false;
					this.deadline = end + this.m_StartLifetime.constant;
				}
			}
			if (this.custom != null)
			{
				return;
			}
			if (!this.emitting && this.clock >= this.deadline)
			{
				this.playing = false;
			}
		}
	}

	public class ParticleSystemRenderer : Renderer
	{
		public Material trailMaterial;

		// A new particle renderer draws with the engine's default particle material.
		public ParticleSystemRenderer()
		{
			this.sharedMaterial = new Material(Shader.Find("Particles/Standard Unlit"));
		}
	}
}
