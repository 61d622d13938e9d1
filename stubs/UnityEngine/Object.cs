// Stand-in for the Unity engine's Object (identity, destroy, instantiate), written from the game's calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver,
		DontRequireReceiver
	}

	public class Object
	{
		private static int nextInstanceId = 1;
		private int instanceId = Object.nextInstanceId++;
		private string objectName = "";
		internal bool isDestroyed;

		public virtual string name
		{
			get { return this.objectName; }
			set { this.objectName = value; }
		}

		public int GetInstanceID()
		{
			return this.instanceId;
		}

		public override string ToString()
		{
			return this.name + " (" + this.GetType().FullName + ")";
		}

		public override bool Equals(object other)
		{
			if (other == null)
			{
				return this.isDestroyed;
			}
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode()
		{
			return this.instanceId;
		}

		internal static bool IsAlive(Object o)
		{
			return !ReferenceEquals(o, null) && !o.isDestroyed;
		}

		public static implicit operator bool(Object exists)
		{
			return Object.IsAlive(exists);
		}

		public static bool operator ==(Object x, Object y)
		{
			bool xa = Object.IsAlive(x);
			bool ya = Object.IsAlive(y);
			if (!xa || !ya)
			{
				return xa == ya;
			}
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		public static void Destroy(Object obj)
		{
			Object.Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if (!Object.IsAlive(obj))
			{
				return;
			}
			PlayerLoop.ScheduleDestroy(obj, Time.timeD + Math.Max(0f, t));
		}

		public static void DestroyImmediate(Object obj)
		{
			Object.DestroyNow(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if (!Object.IsAlive(obj))
			{
				return;
			}
			if (obj is GameObject go)
			{
				go.DestroyTree();
			}
			else if (obj is Transform tr)
			{
				Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead: " + tr.name);
			}
			else if (obj is Component c)
			{
				c.gameObject.DestroyComponent(c);
			}
			else
			{
				obj.isDestroyed = true;
			}
		}

		/// <summary>
		/// This is empty here. In Unity the target is moved to a scene that is kept across scene
		/// loads, but this stub does nothing with it.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> found = new List<T>();
			foreach (GameObject go in GameObject.All)
			{
				if (!go.activeInHierarchy)
				{
					continue;
				}
				if (go is T g)
				{
					found.Add(g);
				}
				foreach (Component c in go.components)
				{
					if (c is T t && (!(c is Behaviour b) || b.enabled))
					{
						found.Add(t);
					}
				}
			}
			return found.ToArray();
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Object.Clone(original, null, false, null, null);
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			return (T)Object.Clone(original, parent, false, null, null);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Object.Clone(original, null, true, position, rotation);
		}

		// ---- cloning ----

		private static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
		{
			if (!Object.IsAlive(original))
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject sourceGo = original as GameObject ?? (original as Component)?.gameObject;
			if (sourceGo == null)
			{
				// Unity copies an object with no GameObject through its serializer. This stub
				// instead calls a constructor that takes the same type, if one exists, and
				// otherwise clones every instance field with CopyFields.
				Object copy;
				ConstructorInfo copyCtor = original.GetType().GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new Type[] { original.GetType() }, null);
				if (copyCtor != null)
				{
					copy = (Object)copyCtor.Invoke(new object[] { original });
				}
				else
				{
					Dictionary<object, object> plainMap = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
					copy = (Object)original.MemberwiseClone();
					copy.instanceId = Object.nextInstanceId++;
					plainMap[original] = copy;
					Object.CopyFields(original, copy, original.GetType(), typeof(Object), plainMap);
				}
				copy.objectName = original.objectName + "(Clone)";
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root = Object.CloneShell(sourceGo, map, pairs);
			root.name = sourceGo.name + "(Clone)";
			foreach (KeyValuePair<Component, Component> pair in pairs)
			{
				Object.CopyFields(pair.Key, pair.Value, pair.Key.GetType(), Object.EngineBase(pair.Key), map);
			}
			Transform src = sourceGo.transform;
			Transform dst = root.transform;
			if (position.HasValue)
			{
				dst.SetParentRaw(parent);
				dst.position = position.Value;
				dst.rotation = rotation.Value;
			}
			else if (parent != null && !worldPositionStays)
			{
				dst.SetParentRaw(parent);
			}
			else
			{
				Vector3 p = src.position;
				Quaternion r = src.rotation;
				dst.SetParentRaw(parent);
				dst.position = p;
				dst.rotation = r;
			}
			foreach (KeyValuePair<Component, Component> pair in pairs)
			{
				pair.Value.OnEngineAdded();
				if (pair.Value is MonoBehaviour mb)
				{
					PlayerLoop.Register(mb);
				}
			}
			if (root.activeInHierarchy)
			{
				root.PropagateActive(true);
			}
			return (Object)map[original];
		}

		private static Type EngineBase(Component c)
		{
			if (c is MonoBehaviour)
			{
				return typeof(MonoBehaviour);
			}
			if (c is Transform)
			{
				return c is RectTransform ? typeof(Transform) : c.GetType();
			}
			if (c is Behaviour)
			{
				return typeof(Behaviour);
			}
			return typeof(Component);
		}

		private static GameObject CloneShell(GameObject source, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject copy = new GameObject(source.name, source.transform is RectTransform);
			copy.layer = source.layer;
			copy.tag = source.tag;
			copy.SetActiveRaw(source.activeSelf);
			map[source] = copy;
			Transform st = source.transform;
			Transform ct = copy.transform;
			map[st] = ct;
			ct.localPosition = st.localPosition;
			ct.localRotation = st.localRotation;
			ct.localScale = st.localScale;
			if (st is RectTransform)
			{
				pairs.Add(new KeyValuePair<Component, Component>(st, ct));
			}
			foreach (Component c in source.components)
			{
				if (c is Transform || c.isDestroyed)
				{
					continue;
				}
				// Unlike Unity, no constructor or field initializer runs for the copied component.
				// CopyFields later copies every instance field, including private and
				// non-serialized ones, and also copies List, HashSet, Queue and Dictionary
				// contents, whereas Unity's Instantiate carries over only serialized data.
				Component cc = (Component)RuntimeHelpers.GetUninitializedObject(c.GetType());
				cc.instanceId = Object.nextInstanceId++;
				cc.objectName = "";
				cc.InitEngineState(copy, c);
				copy.components.Add(cc);
				map[c] = cc;
				pairs.Add(new KeyValuePair<Component, Component>(c, cc));
			}
			foreach (Transform child in st.children.ToArray())
			{
				GameObject childCopy = Object.CloneShell(child.gameObject, map, pairs);
				childCopy.transform.SetParentRaw(ct);
			}
			return copy;
		}

		private static readonly Dictionary<(Type, Type), FieldInfo[]> fieldCache = new Dictionary<(Type, Type), FieldInfo[]>();

		private static FieldInfo[] FieldsOf(Type type, Type stopAt)
		{
			if (Object.fieldCache.TryGetValue((type, stopAt), out FieldInfo[] fields))
			{
				return fields;
			}
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != stopAt && t != typeof(object); t = t.BaseType)
			{
				list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
			}
			fields = list.ToArray();
			Object.fieldCache[(type, stopAt)] = fields;
			return fields;
		}

		private static void CopyFields(object source, object target, Type type, Type stopAt, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in Object.FieldsOf(type, stopAt))
			{
				f.SetValue(target, Object.CopyValue(f.GetValue(source), map));
			}
		}

		private static object CopyValue(object value, Dictionary<object, object> map)
		{
			if (value == null)
			{
				return null;
			}
			if (value is Object uo)
			{
				return map.TryGetValue(uo, out object mapped) ? mapped : uo;
			}
			Type type = value.GetType();
			if (type.IsPrimitive || type.IsEnum || value is string || value is Delegate || value is Type)
			{
				return value;
			}
			if (!type.IsValueType && map.TryGetValue(value, out object done))
			{
				return done;
			}
			if (value is Array array)
			{
				Array copy = (Array)array.Clone();
				map[value] = copy;
				if (array.Rank == 1 && !type.GetElementType().IsPrimitive)
				{
					for (int i = 0; i < array.Length; i++)
					{
						copy.SetValue(Object.CopyValue(array.GetValue(i), map), i);
					}
				}
				return copy;
			}
			if (type.IsGenericType)
			{
				Type def = type.GetGenericTypeDefinition();
				if (def == typeof(List<>) || def == typeof(HashSet<>) || def == typeof(Queue<>))
				{
					object copy = Activator.CreateInstance(type);
					map[value] = copy;
					MethodInfo add = type.GetMethod(def == typeof(Queue<>) ? "Enqueue" : "Add");
					foreach (object item in (IEnumerable)value)
					{
						add.Invoke(copy, new object[] { Object.CopyValue(item, map) });
					}
					return copy;
				}
				if (def == typeof(Dictionary<,>))
				{
					IDictionary copy = (IDictionary)Activator.CreateInstance(type);
					map[value] = copy;
					foreach (DictionaryEntry e in (IDictionary)value)
					{
						copy[Object.CopyValue(e.Key, map)] = Object.CopyValue(e.Value, map);
					}
					return copy;
				}
			}
			if (type.IsDefined(typeof(SerializableAttribute), false) && !type.IsPrimitive && (type.Namespace == null || !type.Namespace.StartsWith("System")))
			{
				object copy = RuntimeHelpers.GetUninitializedObject(type);
				if (!type.IsValueType)
				{
					map[value] = copy;
				}
				Object.CopyFields(value, copy, type, typeof(object), map);
				return copy;
			}
			return value;
		}
	}
}
