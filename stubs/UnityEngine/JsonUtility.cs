// Stand-in for the Unity engine's JsonUtility, written from the game's calls (public and [SerializeField] fields, by reflection).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
	public static class JsonUtility
	{
		public static string ToJson(object obj, bool prettyPrint)
		{
			if (obj == null)
			{
				return "";
			}
			using MemoryStream ms = new MemoryStream();
			using (Utf8JsonWriter w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = prettyPrint, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
			{
				JsonUtility.WriteObject(w, obj);
			}
			return Encoding.UTF8.GetString(ms.ToArray());
		}

		public static T FromJson<T>(string json)
		{
			return (T)JsonUtility.FromJson(json, typeof(T));
		}

		public static object FromJson(string json, Type type)
		{
			if (string.IsNullOrEmpty(json))
			{
				return null;
			}
			// Any type with a constructor is created here, MonoBehaviour types included; Unity's
			// FromJson throws an ArgumentException for types derived from UnityEngine.Object.
			object obj = Activator.CreateInstance(type, true);
			JsonUtility.FromJsonOverwrite(json, obj);
			return obj;
		}

		public static void FromJsonOverwrite(string json, object objectToOverwrite)
		{
			using JsonDocument doc = JsonDocument.Parse(json);
			JsonUtility.ReadInto(doc.RootElement, objectToOverwrite);
		}

		private static IEnumerable<FieldInfo> Fields(Type type)
		{
			List<Type> chain = new List<Type>();
			for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(ValueType); t = t.BaseType)
			{
				chain.Insert(0, t);
			}
			foreach (Type t in chain)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Only the field is checked here, not its type: a field of a custom class
					// without [Serializable] is still written and read, while Unity leaves such a
					// field out.
					if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField))))
					{
						yield return f;
					}
				}
			}
		}

		private static void WriteObject(Utf8JsonWriter w, object obj)
		{
			w.WriteStartObject();
			foreach (FieldInfo f in JsonUtility.Fields(obj.GetType()))
			{
				w.WritePropertyName(f.Name);
				JsonUtility.WriteValue(w, f.GetValue(obj), f.FieldType);
			}
			w.WriteEndObject();
		}

		private static void WriteValue(Utf8JsonWriter w, object v, Type type)
		{
			if (type == typeof(string))
			{
				w.WriteStringValue((string)v ?? "");
			}
			else if (type == typeof(bool))
			{
				w.WriteBooleanValue((bool)v);
			}
			else if (type == typeof(float))
			{
				w.WriteNumberValue((float)v);
			}
			else if (type == typeof(double))
			{
				w.WriteNumberValue((double)v);
			}
			else if (type.IsEnum || type.IsPrimitive)
			{
				w.WriteNumberValue(Convert.ToDecimal(v));
			}
			else if (typeof(Object).IsAssignableFrom(type))
			{
				w.WriteStartObject();
				w.WriteNumber("instanceID", v is Object o && o ? o.GetInstanceID() : 0);
				w.WriteEndObject();
			}
			else if (v is IList list)
			{
				Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
				w.WriteStartArray();
				foreach (object item in list)
				{
					JsonUtility.WriteValue(w, item, element);
				}
				w.WriteEndArray();
			}
			else if (v == null)
			{
				w.WriteStartObject();
				w.WriteEndObject();
			}
			else
			{
				JsonUtility.WriteObject(w, v);
			}
		}

		private static void ReadInto(JsonElement e, object target)
		{
			if (e.ValueKind != JsonValueKind.Object)
			{
				return;
			}
			foreach (FieldInfo f in JsonUtility.Fields(target.GetType()))
			{
				if (e.TryGetProperty(f.Name, out JsonElement value))
				{
					f.SetValue(target, JsonUtility.ReadValue(value, f.FieldType, f.GetValue(target)));
				}
			}
		}

		private static object ReadValue(JsonElement e, Type type, object current)
		{
			if (type == typeof(string))
			{
				return e.ValueKind == JsonValueKind.String ? e.GetString() : current;
			}
			if (type == typeof(bool))
			{
				return e.ValueKind == JsonValueKind.True || (e.ValueKind == JsonValueKind.Number && e.GetDouble() != 0);
			}
			if (type.IsEnum)
			{
				return e.ValueKind == JsonValueKind.Number ? Enum.ToObject(type, e.GetInt64()) : current;
			}
			if (type.IsPrimitive)
			{
				return e.ValueKind == JsonValueKind.Number ? Convert.ChangeType(e.GetDouble(), type) : current;
			}
			if (typeof(Object).IsAssignableFrom(type))
			{
				return current;
			}
			if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
			{
				if (e.ValueKind != JsonValueKind.Array)
				{
					return current;
				}
				Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
				IList items = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
				foreach (JsonElement item in e.EnumerateArray())
				{
					items.Add(JsonUtility.ReadValue(item, element, element.IsValueType ? Activator.CreateInstance(element) : null));
				}
				if (!type.IsArray)
				{
					return items;
				}
				Array array = Array.CreateInstance(element, items.Count);
				items.CopyTo(array, 0);
				return array;
			}
			if (e.ValueKind != JsonValueKind.Object)
			{
				return current;
			}
			object obj = current ?? Activator.CreateInstance(type, true);
			JsonUtility.ReadInto(e, obj);
			return obj;
		}
	}
}
