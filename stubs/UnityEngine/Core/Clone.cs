// Stand-in for Unity's Object.Instantiate (engine not available here): a deep copy of an object with its
// components, their serialized values and its child objects. References into the copied hierarchy point to the
// copies; references outside stay. A prefab template's copy is live and active.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Clone
	{
		internal static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			if (!Object.Alive(original))
			{
				throw new ArgumentException("The Object you want to instantiate is null.");
			}
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if ((object)source == null) return (T)original.CloneAsset();

			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			Lifecycle.Suspend();
			try
			{
				GameObject copy = CopyTree(source, map);
				copy.objectName = source.objectName + "(Clone)";
				copy.activeFlag = source.activeFlag;
				foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
					if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
				copy.tr.parentTr = null;	// the copied Transform fields name the original's parent: the copy has none yet
				if (Object.Alive(parent)) copy.tr.Attach(parent);
				else EngineLoop.AddRoot(copy, null);
				Lifecycle.Refresh(copy);
				return (T)map[original];
			}
			finally { Lifecycle.Resume(); }
		}

		static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(source.objectName, false);
			copy.activeFlag = source.activeFlag;
			map[source] = copy;
			map[source.tr] = copy.tr;
			copy.tr.localPosition = source.tr.localPosition;
			copy.tr.localScale = source.tr.localScale;
			RectTransform rs = (RectTransform)source.tr, rc = (RectTransform)copy.tr;
			rc.anchoredPosition = rs.anchoredPosition;
			rc.sizeDelta = rs.sizeDelta;
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component cc = copy.Attach(c.GetType());
				if (c is Behaviour b) ((Behaviour)cc).enabledFlag = b.enabledFlag;
				map[c] = cc;
			}
			foreach (Transform child in source.tr.children)
				if (!child.destroyed) CopyTree(child.go, map).tr.Attach(copy.tr);
			return copy;
		}

		/// <summary>Copies the values Unity would copy: serialized fields of game types, all fields of engine types.</summary>
		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); t != null && !Wiring.IsCoreType(t); t = t.BaseType)
			{
				bool engineType = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!engineType && !Wiring.IsSerialized(f)) continue;
					if (CopyValue(f.GetValue(from), map, out object v)) f.SetValue(to, v);
				}
			}
		}

		/// <summary>The copy of a field value; false when the value is not copied (the copy keeps its own): delegates,
		/// .NET collections other than arrays and List, classes that are not [Serializable].</summary>
		static bool CopyValue(object value, Dictionary<object, object> map, out object copy)
		{
			copy = value;
			if (value == null || value is string || value.GetType().IsValueType) return true;
			if (value is Object o)
			{
				if (map.TryGetValue(o, out object mapped)) copy = mapped;
				return true;
			}
			if (value is Delegate) return false;
			if (map.TryGetValue(value, out object seen)) { copy = seen; return true; }
			Type type = value.GetType();
			if (value is Array array)
			{
				Array a = Array.CreateInstance(type.GetElementType(), array.Length);
				map[value] = a;
				for (int i = 0; i < array.Length; i++)
					if (CopyValue(array.GetValue(i), map, out object e)) a.SetValue(e, i);
				copy = a;
				return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(type);
				map[value] = list;
				foreach (object item in (IList)value)
					if (CopyValue(item, map, out object e)) list.Add(e);
				copy = list;
				return true;
			}
			bool engineClass = type.Assembly == typeof(Object).Assembly
				&& !typeof(YieldInstruction).IsAssignableFrom(type) && !typeof(CustomYieldInstruction).IsAssignableFrom(type);
			bool serializable = type.IsDefined(typeof(SerializableAttribute), false) && !(type.Namespace ?? "").StartsWith("System");
			if (!engineClass && !serializable) return false;
			object obj = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
				? Activator.CreateInstance(type, true)
				: RuntimeHelpers.GetUninitializedObject(type);
			map[value] = obj;
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (CopyValue(f.GetValue(value), map, out object v)) f.SetValue(obj, v);
			copy = obj;
			return true;
		}
	}
}
