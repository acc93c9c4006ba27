// Stand-in for the iTween plug-in (tweens; engine not available here): a tween ends at once. The target takes the end
// value now; on the next frame (Unity would call back on a later frame) `onupdate` gets the end value and `oncomplete`
// is sent to `oncompletetarget` (else the target), unless Stop was called for the target first. Delays are not waited.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

public static class iTween
{
	public enum EaseType
	{
		linear,
		spring,
		easeInQuad,
		easeOutQuad,
		easeInQuart,
		easeOutQuart,
	}

	/// <summary>A tween whose callbacks are still to come.</summary>
	class Tween
	{
		public GameObject target;
		public bool stopped;
	}

	static readonly List<Tween> running = new List<Tween>();

	/// <summary>Makes the argument table from key, value pairs.</summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable(args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			hash[args[i]] = args[i + 1];
		}
		return hash;
	}

	/// <summary>Moves to "x"/"y"/"z". The game always moves "islocal"; the engine stand-in keeps local positions
	/// only, so the move is local.</summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		Dictionary<string, object> a = Read(args);
		target.transform.localPosition = WithXYZ(target.transform.localPosition, a);
		Finish(target, a, null);
	}

	/// <summary>Moves from the given place to where the target is: it ends where it is now.</summary>
	public static void MoveFrom(GameObject target, Hashtable args)
	{
		Finish(target, Read(args), null);
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		Dictionary<string, object> a = Read(args);
		target.transform.localScale = WithXYZ(target.transform.localScale, a);
		Finish(target, a, null);
	}

	/// <summary>Scales from the given scale to the target's own: it ends at its scale now.</summary>
	public static void ScaleFrom(GameObject target, Hashtable args)
	{
		Finish(target, Read(args), null);
	}

	/// <summary>Tweens a value from "from" to "to": `onupdate` gets "to".</summary>
	public static void ValueTo(GameObject target, Hashtable args)
	{
		Dictionary<string, object> a = Read(args);
		Finish(target, a, a.ContainsKey("to") ? a["to"] : null);
	}

	public static void Stop(GameObject target)
	{
		Stop(target, false);
	}

	/// <summary>Stops the target's tweens (and its children's): their callbacks will not come.</summary>
	public static void Stop(GameObject target, bool includeChildren)
	{
		foreach (Tween tween in running)
		{
			if (ReferenceEquals(tween.target, target) || (includeChildren && IsUnder(tween.target, target)))
			{
				tween.stopped = true;
			}
		}
	}

	static bool IsUnder(GameObject child, GameObject parent)
	{
		if (child == null)
		{
			return false;
		}
		for (Transform t = child.transform.parent; t != null; t = t.parent)
		{
			if (ReferenceEquals(t.gameObject, parent))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>The arguments with their keys in lower case ("easeType" and "easetype" are one key).</summary>
	static Dictionary<string, object> Read(Hashtable args)
	{
		Dictionary<string, object> a = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
		foreach (DictionaryEntry e in args)
		{
			a[e.Key.ToString()] = e.Value;
		}
		return a;
	}

	static Vector3 WithXYZ(Vector3 v, Dictionary<string, object> a)
	{
		return new Vector3(
			a.ContainsKey("x") ? Convert.ToSingle(a["x"]) : v.x,
			a.ContainsKey("y") ? Convert.ToSingle(a["y"]) : v.y,
			a.ContainsKey("z") ? Convert.ToSingle(a["z"]) : v.z);
	}

	/// <summary>The tween is over: its callbacks come on the next frame unless it is stopped before.</summary>
	static void Finish(GameObject target, Dictionary<string, object> a, object value)
	{
		running.RemoveAll(t => t.target == null);
		Tween tween = new Tween { target = target };
		running.Add(tween);
		PluginRunner.NextFrame(() =>
		{
			running.Remove(tween);
			if (tween.stopped || target == null)
			{
				return;
			}
			if (a.ContainsKey("onupdate"))
			{
				Send(CallbackTarget(a, "onupdatetarget", target), a["onupdate"].ToString(), value);
			}
			if (a.ContainsKey("oncomplete") && !tween.stopped)
			{
				Send(CallbackTarget(a, "oncompletetarget", target), a["oncomplete"].ToString(),
					a.ContainsKey("oncompleteparams") ? a["oncompleteparams"] : null);
			}
		});
	}

	static GameObject CallbackTarget(Dictionary<string, object> a, string key, GameObject target)
	{
		return a.ContainsKey(key) && a[key] is GameObject go ? go : target;
	}

	/// <summary>Calls the method of that name on every behaviour of the object, as SendMessage does (any access).</summary>
	static void Send(GameObject go, string method, object arg)
	{
		if (go == null)
		{
			return;
		}
		foreach (MonoBehaviour behaviour in go.GetComponents<MonoBehaviour>())
		{
			for (Type type = behaviour.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
			{
				MethodInfo m = FindMethod(type, method);
				if (m == null)
				{
					continue;
				}
				ParameterInfo[] ps = m.GetParameters();
				object[] values = ps.Length == 0 ? null : new object[] { ConvertArg(arg, ps[0].ParameterType) };
				try
				{
					m.Invoke(behaviour, values);
				}
				catch (TargetInvocationException e)
				{
					ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				}
				break;
			}
		}
	}

	static MethodInfo FindMethod(Type type, string name)
	{
		foreach (MethodInfo m in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
		{
			if (m.Name == name && m.GetParameters().Length <= 1)
			{
				return m;
			}
		}
		return null;
	}

	static object ConvertArg(object value, Type type)
	{
		if (value == null || type.IsInstanceOfType(value) || !(value is IConvertible))
		{
			return value ?? (type.IsValueType ? Activator.CreateInstance(type) : null);
		}
		return Convert.ChangeType(value, type);
	}
}
