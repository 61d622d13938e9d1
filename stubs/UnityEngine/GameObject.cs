// Stand-in for the Unity engine's GameObject, written from the game's calls.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> All = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		private Transform m_Transform;
		private bool m_ActiveSelf = true;

		public GameObject() : this("New Game Object", false)
		{
		}

		public GameObject(string name) : this(name, false)
		{
		}

		internal GameObject(string name, bool rectTransform)
		{
			this.name = name;
			this.m_Transform = rectTransform ? new RectTransform() : new Transform();
			this.m_Transform.m_GameObject = this;
			this.components.Add(this.m_Transform);
			GameObject.All.Add(this);
		}

		public Transform transform
		{
			get { return this.m_Transform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		/// <summary>
		/// Any int is stored here; Unity accepts only layers 0 to 31 and logs an error for any
		/// other value.
		/// </summary>
		public int layer { get; set; }

		/// <summary>
		/// Any string is stored here; Unity throws when the tag is not defined in the project's tag
		/// list.
		/// </summary>
		public string tag { get; set; } = "Untagged";

		public bool activeSelf
		{
			get { return this.m_ActiveSelf; }
		}

		public bool activeInHierarchy
		{
			get
			{
				if (!this.m_ActiveSelf || this.isDestroyed)
				{
					return false;
				}
				Transform p = this.m_Transform.parent;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (this.m_ActiveSelf == value || this.isDestroyed)
			{
				return;
			}
			bool was = this.activeInHierarchy;
			this.m_ActiveSelf = value;
			bool now = this.activeInHierarchy;
			if (was != now)
			{
				this.PropagateActive(now);
			}
		}

		internal void SetActiveRaw(bool value)
		{
			this.m_ActiveSelf = value;
		}

		internal void PropagateActive(bool active)
		{
			foreach (Component c in this.components.ToArray())
			{
				if (c.isDestroyed)
				{
					continue;
				}
				if (c is MonoBehaviour mb)
				{
					if (active)
					{
						mb.EngineActivate();
					}
					else
					{
						mb.EngineDeactivate();
						PlayerLoop.StopCoroutines(mb, null);
					}
				}
				else
				{
					c.OnEngineActiveChanged(active);
				}
				if (this.activeInHierarchy != active)
				{
					return;
				}
			}
			foreach (Transform child in this.m_Transform.children.ToArray())
			{
				if (child.gameObject.m_ActiveSelf && child.gameObject.activeInHierarchy == active)
				{
					child.gameObject.PropagateActive(active);
				}
			}
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)this.AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
			{
				Debug.LogError("AddComponent: cannot add '" + componentType + "' to " + this.name);
				return null;
			}
			if (typeof(Transform).IsAssignableFrom(componentType))
			{
				return componentType == typeof(RectTransform) ? this.EnsureRectTransform() : this.m_Transform;
			}
			foreach (RequireComponent req in componentType.GetCustomAttributes<RequireComponent>(true))
			{
				foreach (Type t in new Type[] { req.m_Type0, req.m_Type1, req.m_Type2 })
				{
					if (t != null && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && this.GetComponent(t) == null)
					{
						this.AddComponent(t);
					}
					else if (t == typeof(RectTransform))
					{
						this.EnsureRectTransform();
					}
				}
			}
			Component c;
			try
			{
				c = (Component)Activator.CreateInstance(componentType, true);
			}
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw();
				throw;
			}
			c.m_GameObject = this;
			this.components.Add(c);
			c.OnEngineAdded();
			if (c is MonoBehaviour mb)
			{
				PlayerLoop.Register(mb);
				if (this.activeInHierarchy)
				{
					mb.EngineActivate();
				}
			}
			return c;
		}

		// UI components live on a RectTransform: the plain Transform is swapped for one, keeping place and children.
		internal RectTransform EnsureRectTransform()
		{
			if (this.m_Transform is RectTransform rt)
			{
				return rt;
			}
			Transform old = this.m_Transform;
			RectTransform r = new RectTransform();
			r.m_GameObject = this;
			r.localPosition = old.localPosition;
			r.localRotation = old.localRotation;
			r.localScale = old.localScale;
			Transform parent = old.parent;
			if (parent != null)
			{
				int index = old.GetSiblingIndex();
				old.SetParentRaw(null);
				r.SetParentRaw(parent);
				r.SetSiblingIndex(index);
			}
			foreach (Transform child in old.children.ToArray())
			{
				child.SetParentRaw(r);
			}
			this.components[this.components.IndexOf(old)] = r;
			this.m_Transform = r;
			old.isDestroyed = true;
			return r;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in this.components)
			{
				if (c is T t)
				{
					return t;
				}
			}
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in this.components)
			{
				if (type.IsInstanceOfType(c))
				{
					return c;
				}
			}
			return null;
		}

		private void Collect<T>(List<T> list, bool children, bool includeInactive)
		{
			if (!includeInactive && children && !this.activeInHierarchy)
			{
				return;
			}
			foreach (Component c in this.components)
			{
				if (c is T t)
				{
					list.Add(t);
				}
			}
			if (children)
			{
				foreach (Transform child in this.m_Transform.children)
				{
					child.gameObject.Collect(list, true, includeInactive);
				}
			}
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			T[] all = this.GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> list = new List<T>();
			this.Collect(list, true, includeInactive);
			return list.ToArray();
		}

		public T GetComponentInParent<T>(bool includeInactive = false)
		{
			T[] all = this.GetComponentsInParent<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInParent<T>(bool includeInactive = false)
		{
			List<T> list = new List<T>();
			for (Transform t = this.m_Transform; t != null; t = t.parent)
			{
				if (includeInactive || t.gameObject.activeInHierarchy)
				{
					t.gameObject.Collect(list, false, true);
				}
			}
			return list.ToArray();
		}

		public static GameObject Find(string name)
		{
			string[] parts = name.TrimStart('/').Split('/');
			string rest = string.Join("/", parts, 1, parts.Length - 1);
			foreach (GameObject go in GameObject.All.ToArray())
			{
				if (go.name != parts[0] || !go.activeInHierarchy || (name.StartsWith("/") && go.transform.parent != null))
				{
					continue;
				}
				if (parts.Length == 1)
				{
					return go;
				}
				Transform found = go.transform.Find(rest);
				if (found != null && found.gameObject.activeInHierarchy)
				{
					return found.gameObject;
				}
			}
			return null;
		}

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!this.Deliver(methodName, value) && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		// Hands the message to every live MonoBehaviour of this object while it is active.
		private bool Deliver(string methodName, object value)
		{
			bool received = false;
			if (!this.isDestroyed && this.activeInHierarchy)
			{
				foreach (Component c in this.components.ToArray())
				{
					if (c is MonoBehaviour mb && !mb.isDestroyed)
					{
						received |= Messages.Send(mb, methodName, value);
					}
				}
			}
			return received;
		}

		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			List<GameObject> targets = new List<GameObject>();
			this.Collect(targets, this);
			bool received = false;
			foreach (GameObject go in targets)
			{
				received |= go.Deliver(methodName, parameter);
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
			{
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
			}
		}

		private void Collect(List<GameObject> list, GameObject go)
		{
			list.Add(go);
			foreach (Transform child in go.m_Transform.children)
			{
				this.Collect(list, child.gameObject);
			}
		}

		internal void DestroyTree()
		{
			if (this.activeInHierarchy)
			{
				this.PropagateActive(false);
			}
			this.DestroyRecursive();
			this.m_Transform.SetParentRaw(null);
		}

		private void DestroyRecursive()
		{
			foreach (Component c in this.components.ToArray())
			{
				if (!(c is Transform))
				{
					this.DestroyComponentCore(c);
				}
			}
			foreach (Transform child in this.m_Transform.children.ToArray())
			{
				child.gameObject.DestroyRecursive();
			}
			this.isDestroyed = true;
			this.m_Transform.isDestroyed = true;
			GameObject.All.Remove(this);
		}

		internal void DestroyComponent(Component c)
		{
			this.DestroyComponentCore(c);
			this.components.Remove(c);
		}

		private void DestroyComponentCore(Component c)
		{
			if (c.isDestroyed)
			{
				return;
			}
			if (c is MonoBehaviour mb)
			{
				mb.EngineDeactivate();
				PlayerLoop.StopCoroutines(mb, null);
				if (mb.awoken)
				{
					Messages.Call(mb.Msg.OnDestroy, mb);
				}
			}
			c.isDestroyed = true;
			c.OnEngineRemoved();
		}
	}
}
