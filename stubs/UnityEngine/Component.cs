// Stand-in for the Unity engine's Component, Behaviour and MonoBehaviour, written from the game's calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_GameObject;

		public GameObject gameObject
		{
			get { return this.m_GameObject; }
		}

		public Transform transform
		{
			get { return this.m_GameObject?.transform; }
		}

		public override string name
		{
			get { return this.m_GameObject != null ? this.m_GameObject.name : base.name; }
			set
			{
				if (this.m_GameObject != null)
				{
					this.m_GameObject.name = value;
				}
				else
				{
					base.name = value;
				}
			}
		}

		public T GetComponent<T>()
		{
			return this.m_GameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			return this.m_GameObject.GetComponentInChildren<T>(includeInactive);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return this.m_GameObject.GetComponentsInChildren<T>(includeInactive);
		}

		public T GetComponentInParent<T>(bool includeInactive = false)
		{
			return this.m_GameObject.GetComponentInParent<T>(includeInactive);
		}

		// Engine hooks for engine-side components (physics, particles, audio...).
		internal virtual void OnEngineAdded()
		{
		}

		internal virtual void OnEngineRemoved()
		{
		}

		internal virtual void OnEngineActiveChanged(bool active)
		{
		}

		internal virtual void InitEngineState(GameObject owner, Component source)
		{
			this.m_GameObject = owner;
		}
	}

	public class Behaviour : Component
	{
		internal bool m_Enabled = true;

		public bool enabled
		{
			get { return this.m_Enabled; }
			set
			{
				if (this.m_Enabled == value)
				{
					return;
				}
				this.m_Enabled = value;
				this.OnEnabledChanged();
			}
		}

		public bool isActiveAndEnabled
		{
			get { return this.m_Enabled && !this.isDestroyed && this.m_GameObject != null && this.m_GameObject.activeInHierarchy; }
		}

		internal virtual void OnEnabledChanged()
		{
		}

		internal override void InitEngineState(GameObject owner, Component source)
		{
			base.InitEngineState(owner, source);
			this.m_Enabled = !(source is Behaviour b) || b.m_Enabled;
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;
		internal bool enableCalled;
		private Messages messages;

		internal Messages Msg
		{
			get { return this.messages ??= Messages.For(this.GetType()); }
		}

		internal override void InitEngineState(GameObject owner, Component source)
		{
			base.InitEngineState(owner, source);
			this.awoken = false;
			this.started = false;
			this.enableCalled = false;
			this.messages = null;
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null)
			{
				throw new NullReferenceException("routine is null");
			}
			if (this.isDestroyed || this.m_GameObject == null || !this.m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + this.name + "' is inactive!");
				return null;
			}
			return PlayerLoop.StartCoroutine(this, routine);
		}

		public void StopAllCoroutines()
		{
			PlayerLoop.StopCoroutines(this, null);
		}

		internal override void OnEnabledChanged()
		{
			if (!this.awoken || this.isDestroyed || !this.m_GameObject.activeInHierarchy)
			{
				return;
			}
			if (this.m_Enabled)
			{
				this.EngineActivate();
			}
			else
			{
				this.EngineDeactivate();
			}
		}

		internal void EngineActivate()
		{
			if (!this.awoken)
			{
				this.awoken = true;
				Messages.Call(this.Msg.Awake, this);
			}
			if (this.m_Enabled && !this.enableCalled && !this.isDestroyed && this.m_GameObject.activeInHierarchy)
			{
				this.enableCalled = true;
				Messages.Call(this.Msg.OnEnable, this);
			}
		}

		internal void EngineDeactivate()
		{
			if (this.enableCalled)
			{
				this.enableCalled = false;
				Messages.Call(this.Msg.OnDisable, this);
			}
		}
	}

	// Engine messages found by reflection on the concrete type (private, protected and inherited methods).
	internal sealed class Messages
	{
		private static readonly Dictionary<Type, Messages> cache = new Dictionary<Type, Messages>();
		private static readonly Dictionary<(Type, string), List<MethodInfo>> named = new Dictionary<(Type, string), List<MethodInfo>>();
		internal MethodInfo Awake, OnEnable, OnDisable, Start, Update, FixedUpdate, LateUpdate, OnDestroy;

		internal static Messages For(Type type)
		{
			if (!Messages.cache.TryGetValue(type, out Messages m))
			{
				m = new Messages();
				m.Awake = Messages.Find(type, "Awake");
				m.OnEnable = Messages.Find(type, "OnEnable");
				m.OnDisable = Messages.Find(type, "OnDisable");
				m.Start = Messages.Find(type, "Start");
				m.Update = Messages.Find(type, "Update");
				m.FixedUpdate = Messages.Find(type, "FixedUpdate");
				m.LateUpdate = Messages.Find(type, "LateUpdate");
				m.OnDestroy = Messages.Find(type, "OnDestroy");
				Messages.cache[type] = m;
			}
			return m;
		}

		private static MethodInfo Find(Type type, string name)
		{
			foreach (MethodInfo mi in Messages.Named(type, name))
			{
				if (mi.GetParameters().Length == 0)
				{
					return mi;
				}
			}
			return null;
		}

		// All methods of that name, most derived first; a virtual is listed once (at its most derived override).
		internal static List<MethodInfo> Named(Type type, string name)
		{
			if (Messages.named.TryGetValue((type, name), out List<MethodInfo> list))
			{
				return list;
			}
			list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (mi.Name != name || mi.IsGenericMethodDefinition || mi.GetParameters().Length > 1)
					{
						continue;
					}
					MethodInfo baseDef = mi.GetBaseDefinition();
					if (mi.IsVirtual && list.Exists(x => x.IsVirtual && x.GetBaseDefinition().MetadataToken == baseDef.MetadataToken && x.GetBaseDefinition().Module == baseDef.Module))
					{
						continue;
					}
					list.Add(mi);
				}
			}
			Messages.named[(type, name)] = list;
			return list;
		}

		internal static object Call(MethodInfo method, object target, object[] args = null)
		{
			if (method == null)
			{
				return null;
			}
			try
			{
				return method.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
				return null;
			}
		}

		// SendMessage semantics: one receiver per behaviour; a 1-parameter method gets the value.
		internal static bool Send(MonoBehaviour target, string name, object value)
		{
			List<MethodInfo> methods = Messages.Named(target.GetType(), name);
			foreach (MethodInfo mi in methods)
			{
				ParameterInfo[] ps = mi.GetParameters();
				if (ps.Length == 1)
				{
					Type pt = ps[0].ParameterType;
					if (value == null ? !pt.IsValueType : pt.IsInstanceOfType(value))
					{
						Messages.Call(mi, target, new object[] { value });
						return true;
					}
				}
			}
			foreach (MethodInfo mi in methods)
			{
				if (mi.GetParameters().Length == 0)
				{
					Messages.Call(mi, target, null);
					return true;
				}
			}
			return false;
		}
	}
}
