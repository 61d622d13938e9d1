// Stand-in for Steamworks.NET callbacks and call results (Callback<T>, CallResult<T>, SteamAPI.RunCallbacks), written from the game's calls.
using System.Collections.Generic;

namespace Steamworks
{
	// A callback listener: every queued callback of type T is handed to each live listener when SteamAPI.RunCallbacks runs.
	public sealed class CallbackHandle<T> where T : struct
	{
		public delegate void DispatchDelegate(T param);

		private static readonly List<CallbackHandle<T>> live = CallbackRegistry.NewList<CallbackHandle<T>>();

		private DispatchDelegate func;

		// Create: registers a listener. A listener made again for the same method replaces the earlier one (which the real library would drop when collected).
		public static CallbackHandle<T> Create(DispatchDelegate func)
		{
			CallbackHandle<T>.live.RemoveAll(h => h.func == func);
			CallbackHandle<T> handle = new CallbackHandle<T>();
			handle.func = func;
			CallbackHandle<T>.live.Add(handle);
			return handle;
		}

		internal static void Dispatch(T value)
		{
			foreach (CallbackHandle<T> handle in CallbackHandle<T>.live.ToArray())
			{
				handle.func(value);
			}
		}
	}

	// A call-result listener: receives the result of the one call it was last set to.
	public sealed class CallResultHandle<T> where T : struct
	{
		public delegate void APIDispatchDelegate(T param, bool bIOFailure);

		private static readonly List<CallResultHandle<T>> live = CallbackRegistry.NewList<CallResultHandle<T>>();

		private APIDispatchDelegate func;

		private SteamAPICall_t call;

		public static CallResultHandle<T> Create(APIDispatchDelegate func)
		{
			CallResultHandle<T> handle = new CallResultHandle<T>();
			handle.func = func;
			return handle;
		}

		// Set: waits for the given call (a new call replaces the one pending).
		public void Set(SteamAPICall_t hAPICall, APIDispatchDelegate func = null)
		{
			if (func != null)
			{
				this.func = func;
			}
			this.call = hAPICall;
			if (!CallResultHandle<T>.live.Contains(this))
			{
				CallResultHandle<T>.live.Add(this);
			}
		}

		internal static void Dispatch(SteamAPICall_t call, T value, bool ioFailure)
		{
			foreach (CallResultHandle<T> handle in CallResultHandle<T>.live.ToArray())
			{
				if (handle.call.Equals(call))
				{
					handle.call = SteamAPICall_t.Invalid;
					CallResultHandle<T>.live.Remove(handle);
					if (handle.func != null)
					{
						handle.func(value, ioFailure);
					}
				}
			}
		}
	}

	// The queue of callbacks and call results waiting for RunCallbacks, and the listener lists that Reset empties.
	internal static class CallbackRegistry
	{
		private static readonly List<System.Collections.IList> lists = new List<System.Collections.IList>();

		private static List<System.Action> queue = new List<System.Action>();

		private static ulong nextCall = 1UL;

		internal static List<H> NewList<H>()
		{
			List<H> list = new List<H>();
			CallbackRegistry.lists.Add(list);
			return list;
		}

		internal static void PostCallback<T>(T value) where T : struct
		{
			CallbackRegistry.queue.Add(delegate
			{
				CallbackHandle<T>.Dispatch(value);
			});
		}

		// Queues a call result; as in Steam, it is also posted to callback listeners of its type.
		internal static SteamAPICall_t PostCallResult<T>(T value) where T : struct
		{
			SteamAPICall_t call = new SteamAPICall_t(CallbackRegistry.nextCall++);
			CallbackRegistry.queue.Add(delegate
			{
				CallResultHandle<T>.Dispatch(call, value, false);
				CallbackHandle<T>.Dispatch(value);
			});
			return call;
		}

		internal static void Run()
		{
			List<System.Action> pending = CallbackRegistry.queue;
			CallbackRegistry.queue = new List<System.Action>();
			foreach (System.Action action in pending)
			{
				action();
			}
		}

		internal static void Reset()
		{
			CallbackRegistry.queue.Clear();
			foreach (System.Collections.IList list in CallbackRegistry.lists)
			{
				list.Clear();
			}
		}
	}

	public static class SteamAPI
	{
		public static bool Init()
		{
			return true;
		}

		// Delivers the callbacks and call results queued so far (those queued while delivering wait for the next run).
		public static void RunCallbacks()
		{
			CallbackRegistry.Run();
		}
	}
}
