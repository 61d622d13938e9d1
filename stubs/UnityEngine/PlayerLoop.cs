// Stand-in for the Unity engine's player loop, Time and coroutines, written from the game's calls (driven by the host).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		internal static double timeD;
		internal static double fixedTimeD;
		internal static double unscaledD;
		internal static bool inFixed;
		private static float frameDelta;
		private static float unscaledFrameDelta;

		public static float time
		{
			get { return (float)(Time.inFixed ? Time.fixedTimeD : Time.timeD); }
		}

		public static float deltaTime
		{
			get { return Time.inFixed ? Time.fixedDeltaTime : Time.frameDelta; }
		}

		/// <summary>
		/// Each fixed step starts at 1/60 of a second. Unity's default fixed timestep is 0.02
		/// seconds.
		/// </summary>
		public static float fixedDeltaTime { get; set; } = 1f / 60f;

		public static float unscaledTime
		{
			get { return (float)Time.unscaledD; }
		}

		public static float unscaledDeltaTime
		{
			get { return Time.unscaledFrameDelta; }
		}

		/// <summary>
		/// This counts the frame time that the host feeds in, the same sum as unscaledTime. It is
		/// not wall-clock time, as it is in Unity.
		/// </summary>
		public static float realtimeSinceStartup
		{
			get { return (float)Time.unscaledD; }
		}

		public static int frameCount { get; private set; }

		public static float timeScale { get; set; } = 1f;

		internal static void BeginFrame(float dt)
		{
			Time.frameCount++;
			Time.unscaledFrameDelta = dt;
			Time.frameDelta = dt * Time.timeScale;
			Time.unscaledD += dt;
			Time.timeD += Time.frameDelta;
		}

		internal static bool BeginFixedStep()
		{
			// Nothing here limits the catch-up, so one long frame runs every fixed step that fits
			// into it. Unity clamps a frame's time to Time.maximumDeltaTime, which limits the
			// number of fixed steps per frame.
			if (Time.fixedTimeD + Time.fixedDeltaTime > Time.timeD + 1e-6)
			{
				return false;
			}
			Time.fixedTimeD += Time.fixedDeltaTime;
			Time.inFixed = true;
			return true;
		}

		internal static void ResetState()
		{
			Time.timeD = Time.fixedTimeD = Time.unscaledD = 0;
			Time.inFixed = false;
			Time.frameDelta = Time.unscaledFrameDelta = 0f;
			Time.frameCount = 0;
			Time.timeScale = 1f;
			Time.fixedDeltaTime = 1f / 60f;
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	public class AsyncOperation : YieldInstruction
	{
		public virtual bool isDone { get; internal set; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal enum Wait
		{
			Frame,
			Seconds,
			EndOfFrame,
			Fixed,
			Routine,
			Async
		}

		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal readonly List<Coroutine> waiters = new List<Coroutine>();
		internal bool done;
		internal Wait wait;
		internal int yieldFrame;
		internal double resumeTime;
		internal object waitOn;

		internal Coroutine()
		{
		}
	}

	// The host drives the engine: one call of Frame() runs one frame of the player loop.
	public static class PlayerLoop
	{
		private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		private static readonly List<Coroutine> coroutines = new List<Coroutine>();
		private static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
		private static readonly List<Action> systems = new List<Action>();
		private static readonly List<Action> resetHooks = new List<Action>();

		public static Action OnTweenStep;

		public static void AddSystem(Action perFrame)
		{
			if (!PlayerLoop.systems.Contains(perFrame))
			{
				PlayerLoop.systems.Add(perFrame);
			}
		}

		public static void AddResetHook(Action reset)
		{
			if (!PlayerLoop.resetHooks.Contains(reset))
			{
				PlayerLoop.resetHooks.Add(reset);
			}
		}

		public static void Frames(int n)
		{
			for (int i = 0; i < n; i++)
			{
				PlayerLoop.Frame();
			}
		}

		public static void Frame()
		{
			PlayerLoop.Frame(1f / 60f);
		}

		public static void Frame(float deltaTime)
		{
			Time.BeginFrame(deltaTime);
			PlayerLoop.RunStarts();
			while (Time.BeginFixedStep())
			{
				PlayerLoop.CallAll(2);
				PlayerLoop.ResumeCoroutines(Coroutine.Wait.Fixed);
				Time.inFixed = false;
			}
			PlayerLoop.RunStarts();
			PlayerLoop.CallAll(1);
			foreach (Action system in PlayerLoop.systems.ToArray())
			{
				PlayerLoop.Guard(system);
			}
			PlayerLoop.ResumeCoroutines(Coroutine.Wait.Frame);
			if (PlayerLoop.OnTweenStep != null)
			{
				PlayerLoop.Guard(PlayerLoop.OnTweenStep);
			}
			PlayerLoop.CallAll(3);
			PlayerLoop.ResumeCoroutines(Coroutine.Wait.EndOfFrame);
			// Queued destroys happen only after the WaitForEndOfFrame coroutines have resumed.
			// Unity destroys objects after the Update loop and before rendering, so ahead of those
			// coroutines.
			PlayerLoop.RunDestroyQueue();
			Input.EndFrame();
		}

		// Destroys every object and puts time, input, random and the hooked engine parts back to their start.
		public static void Reset()
		{
			foreach (GameObject go in GameObject.All.ToArray())
			{
				if (go.transform.parent == null && !go.isDestroyed)
				{
					try
					{
						go.DestroyTree();
					}
					catch (Exception e)
					{
						Debug.LogException(e);
					}
				}
			}
			GameObject.All.Clear();
			PlayerLoop.behaviours.Clear();
			PlayerLoop.coroutines.Clear();
			PlayerLoop.destroyQueue.Clear();
			Time.ResetState();
			Input.ResetState();
			Random.InitState(0);
			Screen.width = 1920;
			Screen.height = 1080;
			Application.LastOpenedUrl = null;
			foreach (Action hook in PlayerLoop.resetHooks.ToArray())
			{
				hook();
			}
		}

		private static void Guard(Action action)
		{
			try
			{
				action();
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
		}

		internal static void Register(MonoBehaviour mb)
		{
			PlayerLoop.behaviours.Add(mb);
		}

		internal static void ScheduleDestroy(Object obj, double at)
		{
			PlayerLoop.destroyQueue.Add(new KeyValuePair<Object, double>(obj, at));
		}

		private static void RunDestroyQueue()
		{
			double now = Time.timeD + 1e-6;
			List<KeyValuePair<Object, double>> due = PlayerLoop.destroyQueue.FindAll(e => e.Value <= now);
			PlayerLoop.destroyQueue.RemoveAll(e => e.Value <= now);
			foreach (KeyValuePair<Object, double> e in due)
			{
				Object.DestroyNow(e.Key);
			}
			PlayerLoop.destroyQueue.RemoveAll(e => e.Key.isDestroyed);
		}

		private static MonoBehaviour[] Live()
		{
			PlayerLoop.behaviours.RemoveAll(mb => mb.isDestroyed);
			return PlayerLoop.behaviours.ToArray();
		}

		private static void RunStarts()
		{
			foreach (MonoBehaviour mb in PlayerLoop.Live())
			{
				if (!mb.started && mb.awoken && !mb.isDestroyed && mb.isActiveAndEnabled)
				{
					mb.started = true;
					if (Messages.Call(mb.Msg.Start, mb) is IEnumerator routine && mb.isActiveAndEnabled)
					{
						mb.StartCoroutine(routine);
					}
				}
			}
		}

		private static void CallAll(int which)
		{
			foreach (MonoBehaviour mb in PlayerLoop.Live())
			{
				if (!mb.started || mb.isDestroyed || !mb.isActiveAndEnabled)
				{
					continue;
				}
				Messages m = mb.Msg;
				Messages.Call(which == 1 ? m.Update : which == 2 ? m.FixedUpdate : m.LateUpdate, mb);
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine();
			co.owner = owner;
			co.routine = routine;
			co.stack.Push(routine);
			PlayerLoop.coroutines.Add(co);
			PlayerLoop.Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine)
		{
			foreach (Coroutine co in PlayerLoop.coroutines.ToArray())
			{
				if (co.owner == owner && (routine == null || co.routine == routine))
				{
					PlayerLoop.Finish(co);
				}
			}
		}

		internal static void Finish(Coroutine co)
		{
			if (co.done)
			{
				return;
			}
			co.done = true;
			PlayerLoop.coroutines.Remove(co);
			foreach (Coroutine waiter in co.waiters.ToArray())
			{
				if (!waiter.done && waiter.waitOn == co)
				{
					waiter.waitOn = null;
					PlayerLoop.Step(waiter);
				}
			}
			co.waiters.Clear();
		}

		private static void ResumeCoroutines(Coroutine.Wait phase)
		{
			foreach (Coroutine co in PlayerLoop.coroutines.ToArray())
			{
				if (co.done)
				{
					continue;
				}
				if (co.owner.isDestroyed || !co.owner.gameObject.activeInHierarchy)
				{
					PlayerLoop.Finish(co);
					continue;
				}
				bool resume;
				switch (co.wait)
				{
					case Coroutine.Wait.Frame:
						resume = phase == Coroutine.Wait.Frame && Time.frameCount > co.yieldFrame;
						break;
					case Coroutine.Wait.Seconds:
						resume = phase == Coroutine.Wait.Frame && Time.frameCount > co.yieldFrame && Time.timeD + 1e-6 >= co.resumeTime;
						break;
					case Coroutine.Wait.Async:
						resume = phase == Coroutine.Wait.Frame && ((AsyncOperation)co.waitOn).isDone;
						break;
					case Coroutine.Wait.Routine:
						resume = false;
						break;
					default:
						resume = co.wait == phase;
						break;
				}
				if (resume)
				{
					PlayerLoop.Step(co);
				}
			}
		}

		private static void Step(Coroutine co)
		{
			while (!co.done)
			{
				IEnumerator top = co.stack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					PlayerLoop.Finish(co);
					return;
				}
				if (co.done)
				{
					return;
				}
				if (!more)
				{
					co.stack.Pop();
					if (co.stack.Count == 0)
					{
						PlayerLoop.Finish(co);
						return;
					}
					continue;
				}
				object current = top.Current;
				co.yieldFrame = Time.frameCount;
				co.waitOn = null;
				switch (current)
				{
					case IEnumerator nested:
						co.stack.Push(nested);
						continue;
					case WaitForSeconds w:
						co.wait = Coroutine.Wait.Seconds;
						co.resumeTime = (Time.inFixed ? Time.fixedTimeD : Time.timeD) + w.seconds;
						return;
					case WaitForEndOfFrame _:
						co.wait = Coroutine.Wait.EndOfFrame;
						return;
					case WaitForFixedUpdate _:
						co.wait = Coroutine.Wait.Fixed;
						return;
					case Coroutine other:
						if (other.done)
						{
							continue;
						}
						co.wait = Coroutine.Wait.Routine;
						co.waitOn = other;
						other.waiters.Add(co);
						return;
					case AsyncOperation op:
						co.wait = Coroutine.Wait.Async;
						co.waitOn = op;
						return;
					default:
						co.wait = Coroutine.Wait.Frame;
						return;
				}
			}
		}
	}
}
