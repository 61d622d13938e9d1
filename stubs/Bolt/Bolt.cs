// Stand-in for Photon Bolt (Bolt, BoltInternal), written from the game's calls.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// Marks a MonoBehaviour that Bolt creates once when it starts.
[AttributeUsage(AttributeTargets.Class)]
public sealed class BoltGlobalBehaviourAttribute : Attribute
{
}

namespace BoltInternal
{
	public interface IDebugDrawer
	{
		void IsEditor(bool isEditor);

		void SelectGameObject(GameObject gameObject);

		void Indent(int level);

		void Label(string text);

		void LabelBold(string text);

		void LabelField(string text, object value);

		void Separator();
	}
}

namespace Bolt
{
	public class GlobalEventListener : MonoBehaviour
	{
		public virtual void BoltStartBegin()
		{
		}
	}

	// Collects what the debug drawer shows, in order.
	public static class DebugInfo
	{
		public static readonly List<string> Labels = new List<string>();

		public static readonly List<string> BoldLabels = new List<string>();

		public static readonly List<KeyValuePair<string, object>> Fields = new List<KeyValuePair<string, object>>();

		static DebugInfo()
		{
			PlayerLoop.AddResetHook(DebugInfo.Clear);
		}

		public static void Label(string text)
		{
			DebugInfo.Labels.Add(text);
		}

		public static void LabelBold(string text)
		{
			DebugInfo.BoldLabels.Add(text);
		}

		public static void LabelField(string text, object value)
		{
			DebugInfo.Fields.Add(new KeyValuePair<string, object>(text, value));
		}

		private static void Clear()
		{
			DebugInfo.Labels.Clear();
			DebugInfo.BoldLabels.Clear();
			DebugInfo.Fields.Clear();
		}
	}

	// Host-side start of the stand-in (in place of BoltLauncher.StartServer).
	public static class BoltStandIn
	{
		private static readonly MethodInfo AddComponentMethod = Array.Find(typeof(GameObject).GetMethods(), m => m.Name == "AddComponent" && m.IsGenericMethodDefinition && m.GetParameters().Length == 0);

		// Creates one GameObject per [BoltGlobalBehaviour] MonoBehaviour type in the loaded assemblies, then calls BoltStartBegin on every live GlobalEventListener; returns the created objects.
		public static List<GameObject> Start()
		{
			List<GameObject> created = new List<GameObject>();
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try
				{
					types = assembly.GetTypes();
				}
				catch (ReflectionTypeLoadException e)
				{
					types = e.Types;
				}
				foreach (Type type in types)
				{
					if (type == null || type.IsAbstract || !typeof(MonoBehaviour).IsAssignableFrom(type) || !type.IsDefined(typeof(BoltGlobalBehaviourAttribute), false))
					{
						continue;
					}
					GameObject gameObject = new GameObject(type.Name);
					UnityEngine.Object.DontDestroyOnLoad(gameObject);
					BoltStandIn.AddComponentMethod.MakeGenericMethod(type).Invoke(gameObject, null);
					created.Add(gameObject);
				}
			}
			foreach (GlobalEventListener listener in UnityEngine.Object.FindObjectsOfType<GlobalEventListener>())
			{
				listener.BoltStartBegin();
			}
			return created;
		}
	}
}
