// Part of the plug-in stand-ins (not a Unity or vendor type): runs a plug-in's callback on a later frame, as the
// plug-in would, from a coroutine on a hidden DontDestroyOnLoad object (made again if the engine was reset).
using System;
using System.Collections;
using UnityEngine;

internal class PluginRunner : MonoBehaviour
{
	static PluginRunner instance;

	/// <summary>Runs <paramref name="action"/> on the next frame.</summary>
	internal static void NextFrame(Action action)
	{
		if (instance == null)
		{
			GameObject go = new GameObject("PluginRunner");
			DontDestroyOnLoad(go);
			instance = go.AddComponent<PluginRunner>();
		}
		instance.StartCoroutine(Run(action));
	}

	static IEnumerator Run(Action action)
	{
		yield return null;
		action();
	}
}
