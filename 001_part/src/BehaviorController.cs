using System.Collections.Generic;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

/// <summary>
/// Plays the cinematic "moments" (ultimate, big hurt, death): a sequence of camera tasks
/// (category "a3ftg") run one after the other, one tick per simulation step (Tick), on the moment's
/// target fighter. ResetMomentState sets the moment playing and, on the host, SetMomentPropertyValue logs
/// the frame the moment starts at; PlayMomentComplete ends a moment (Complete).
/// </summary>
public class BehaviorController : MonoBehaviour
{
	public enum MomentKind
	{
		Ult,
		BigHurt,
		Die
	}

	private static BehaviorController instance;

	public Character Target;

	/// <summary>
	/// Strength of the moment, 0..1 (BigHurtCameraEnter lerps with it).
	/// </summary>
	public float Strength;

	public ParticleSystem PrimaryParticles;

	public ParticleSystem SecondaryParticles;

	public GameObject EffectRoot;

	private readonly Queue<Task> pending = new Queue<Task>();

	private Task current;

	private bool playing;

	public static BehaviorController Instance()
	{
		return BehaviorController.instance;
	}

	/// <summary>
	/// Creates the controller with its moment effects (an effect root holding the two particle
	/// systems, hidden until a moment shows it, and played by the tasks).
	/// </summary>
	public static BehaviorController Create()
	{
		GameObject root = new GameObject("BehaviorController");
		BehaviorController controller = root.AddComponent<BehaviorController>();
		controller.EffectRoot = new GameObject("MomentEffects");
		controller.EffectRoot.transform.SetParent(root.transform, false);
		GameObject primary = new GameObject("PrimaryParticles");
		primary.transform.SetParent(controller.EffectRoot.transform, false);
		controller.PrimaryParticles = primary.AddComponent<ParticleSystem>();
		GameObject secondary = new GameObject("SecondaryParticles");
		secondary.transform.SetParent(controller.EffectRoot.transform, false);
		controller.SecondaryParticles = secondary.AddComponent<ParticleSystem>();
		foreach (ParticleSystem particles in new[] { controller.PrimaryParticles, controller.SecondaryParticles })
		{
			// the moment's tasks play them
			ParticleSystem.MainModule main = particles.main;
			main.playOnAwake = false;
		}
		controller.EffectRoot.SetActive(false);
		return controller;
	}

	private void Awake()
	{
		BehaviorController.instance = this;
	}

	private void OnDestroy()
	{
		if (BehaviorController.instance == this)
		{
			BehaviorController.instance = null;
		}
	}

	public bool IsPlaying()
	{
		return this.playing;
	}

	/// <summary>
	/// Starts a moment on a fighter; a moment still playing is cut short.
	/// </summary>
	public void PlayMoment(MomentKind kind, Character target, float strength)
	{
		this.Stop();
		this.Target = target;
		this.Strength = Mathf.Clamp01(strength);
		this.playing = true;
		this.pending.Enqueue(new ResetMomentState());
		if (MomentDriver.Instance())
		{
			this.pending.Enqueue(new SetMomentPropertyValue());
		}
		switch (kind)
		{
		case MomentKind.Ult:
			this.EffectRoot.transform.position = target.transform.position;
			this.EffectRoot.SetActive(true);
			this.PrimaryParticles.Play(true);
			this.pending.Enqueue(new CameraEnter());
			this.pending.Enqueue(new CameraUltBounce());
			break;
		case MomentKind.BigHurt:
			this.pending.Enqueue(new BigHurtCameraEnter());
			break;
		case MomentKind.Die:
			this.pending.Enqueue(new DieCameraEnter());
			break;
		}
		this.pending.Enqueue(new CameraExit());
		this.pending.Enqueue(new PlayMomentComplete());
	}

	/// <summary>
	/// Runs the current task once; a task that has finished ends and the next one starts.
	/// </summary>
	public void Tick()
	{
		while (this.current != null || this.pending.Count > 0)
		{
			if (this.current == null)
			{
				this.current = this.pending.Dequeue();
				this.current.OnAwake();
				this.current.OnStart();
			}
			TaskStatus status = this.current.OnUpdate();
			if (status == TaskStatus.Running)
			{
				return;
			}
			this.current.OnEnd();
			this.current = null;
		}
	}

	private void Stop()
	{
		if (this.current != null)
		{
			this.current.OnEnd();
			this.current = null;
		}
		foreach (Task task in this.pending)
		{
			// a moment cut short still gets its exit's end (its target's overlay back on, the effects hidden)
			if (task is CameraExit)
			{
				task.OnEnd();
			}
		}
		this.pending.Clear();
	}

	/// <summary>
	/// The moment has played out.
	/// </summary>
	public void Complete()
	{
		this.playing = false;
	}

	/// <summary>
	/// A moment's start: it plays until PlayMomentComplete.
	/// </summary>
	public void MarkPlaying()
	{
		this.playing = true;
	}
}
