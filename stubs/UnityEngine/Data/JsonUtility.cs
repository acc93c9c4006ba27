// Stand-in for Unity's JsonUtility (engine not available here): reads a JSON object into a new T by Unity's
// rules: public fields and [SerializeField] private ones (base class fields too, not properties, not readonly or
// [NonSerialized] ones) of the types Unity serializes: numbers, bool, string, enums (as numbers), [Serializable]
// classes and structs, and arrays / List<> of those. Unknown keys are ignored; missing keys, and values of the wrong
// kind, keep the field's initial value. As in Unity, a class, array or list field is never left null: a missing or
// null one becomes an empty instance (to a nesting depth of 10), and a null string becomes "".
// Invalid JSON throws ArgumentException.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public static class JsonUtility
	{
		private const int MaxDepth = 10;

		public static T FromJson<T>(string json)
		{
			JsonDocument doc;
			try
			{
				doc = JsonDocument.Parse(json);
			}
			catch (JsonException e)
			{
				throw new ArgumentException("JSON parse error: " + e.Message);
			}
			using (doc)
			{
				if (doc.RootElement.ValueKind != JsonValueKind.Object)
				{
					throw new ArgumentException("JSON must represent an object type.");
				}
				object obj = New(typeof(T));
				Fill(obj, doc.RootElement, 0);
				return (T)obj;
			}
		}

		private static object New(Type type)
		{
			if (type.IsValueType || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
			{
				return Activator.CreateInstance(type, true);
			}
			return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
		}

		/// <summary>The fields Unity serializes, base class first.</summary>
		private static List<FieldInfo> Fields(Type type)
		{
			List<FieldInfo> fields = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				List<FieldInfo> own = new List<FieldInfo>();
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					bool shown = f.IsPublic || f.IsDefined(typeof(SerializeField), false);
					if (shown && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && Serializable(f.FieldType))
					{
						own.Add(f);
					}
				}
				fields.InsertRange(0, own);
			}
			return fields;
		}

		private static Type Element(Type type)
		{
			if (type.IsArray && type.GetArrayRank() == 1)
			{
				return type.GetElementType();
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				return type.GetGenericArguments()[0];
			}
			return null;
		}

		private static bool Serializable(Type type)
		{
			Type element = Element(type);
			if (element != null)
			{
				return Element(element) == null && Plain(element);
			}
			return Plain(type);
		}

		private static bool Plain(Type type)
		{
			if (type.IsPrimitive || type.IsEnum || type == typeof(string))
			{
				return true;
			}
			return !type.IsAbstract && !type.IsGenericType && type.Assembly != typeof(object).Assembly
				&& !typeof(Object).IsAssignableFrom(type) && type.IsDefined(typeof(SerializableAttribute), false);
		}

		private static bool IsComposite(Type type)
		{
			return !type.IsPrimitive && !type.IsEnum && type != typeof(string);
		}

		private static void Fill(object obj, JsonElement json, int depth)
		{
			foreach (FieldInfo f in Fields(obj.GetType()))
			{
				object current = f.GetValue(obj);
				JsonElement value;
				if (json.ValueKind == JsonValueKind.Object && json.TryGetProperty(f.Name, out value))
				{
					current = Read(f.FieldType, value, current, depth + 1);
				}
				else if (current == null && IsComposite(f.FieldType))
				{
					current = Empty(f.FieldType, depth + 1);
				}
				f.SetValue(obj, current);
			}
		}

		/// <summary>An empty array or list, or a new instance whose own class fields are filled the same way.</summary>
		private static object Empty(Type type, int depth)
		{
			Type element = Element(type);
			if (type.IsArray)
			{
				return Array.CreateInstance(element, 0);
			}
			if (element != null)
			{
				return Activator.CreateInstance(type);
			}
			if (depth > MaxDepth)
			{
				return null;
			}
			object obj = New(type);
			Fill(obj, default(JsonElement), depth);
			return obj;
		}

		private static object Read(Type type, JsonElement json, object current, int depth)
		{
			Type element = Element(type);
			if (element != null)
			{
				if (json.ValueKind != JsonValueKind.Array)
				{
					return json.ValueKind == JsonValueKind.Null || current == null ? Empty(type, depth) : current;
				}
				IList list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(element));
				foreach (JsonElement item in json.EnumerateArray())
				{
					object itemValue = element.IsValueType ? Activator.CreateInstance(element) : null;
					list.Add(Read(element, item, itemValue, depth + 1));
				}
				if (!type.IsArray)
				{
					return list;
				}
				Array array = Array.CreateInstance(element, list.Count);
				list.CopyTo(array, 0);
				return array;
			}
			if (type == typeof(string))
			{
				if (json.ValueKind == JsonValueKind.String)
				{
					return json.GetString();
				}
				return json.ValueKind == JsonValueKind.Null ? "" : current;
			}
			if (type == typeof(bool))
			{
				if (json.ValueKind == JsonValueKind.True || json.ValueKind == JsonValueKind.False)
				{
					return json.GetBoolean();
				}
				return current;
			}
			if (type.IsPrimitive || type.IsEnum)
			{
				return json.ValueKind == JsonValueKind.Number ? Number(type, json, current) : current;
			}
			if (json.ValueKind == JsonValueKind.Object)
			{
				object obj = current ?? New(type);
				Fill(obj, json, depth);
				return obj;
			}
			return json.ValueKind == JsonValueKind.Null || current == null ? Empty(type, depth) : current;
		}

		private static object Number(Type type, JsonElement json, object current)
		{
			if (type == typeof(float))
			{
				return (float)json.GetDouble();
			}
			if (type == typeof(double))
			{
				return json.GetDouble();
			}
			long whole;
			if (!json.TryGetInt64(out whole))
			{
				return current;
			}
			Type target = type.IsEnum ? Enum.GetUnderlyingType(type) : type;
			try
			{
				object number = Convert.ChangeType(whole, target);
				return type.IsEnum ? Enum.ToObject(type, number) : number;
			}
			catch (OverflowException)
			{
				return current;
			}
		}
	}
}
