// The engine's part for a person or a test (Unity's player is not available here): loads the first scene, runs
// frames until nothing is waiting, and reads typed lines: tap, type, scroll, shake, show, wait, quit. Not a Unity type.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>Loads the scene, then runs one typed command a line until `quit` or the end of input.</summary>
		public static void Play(string sceneName, TextReader input, TextWriter output)
		{
			LoadScene(sceneName);
			string line;
			while ((line = input.ReadLine()) != null)
			{
				line = line.Trim();
				if (line.Length == 0) continue;
				if (line == "quit") return;
				Execute(line, output);
				Settle();
				output.Flush();
			}
		}

		/// <summary>Destroys every object (DontDestroyOnLoad ones too) and clears frames, waits and time.</summary>
		public static void Reset() { EngineLoop.Reset(); }

		/// <summary>Loads a scene (single mode) and runs frames until settled.</summary>
		public static void LoadScene(string sceneName)
		{
			SceneManagement.SceneManager.LoadScene(sceneName);
			Settle();
		}

		/// <summary>Runs one command as Play would and returns what it printed.</summary>
		public static string Run(string line)
		{
			StringWriter output = new StringWriter();
			Execute(line.Trim(), output);
			Settle();
			return output.ToString();
		}

		/// <summary>Runs frames until nothing waits within a few game seconds (capped).</summary>
		public static void Settle() { EngineLoop.Settle(); }

		public static void RunFrames(int n) { EngineLoop.RunFrames(n); }

		static void Execute(string line, TextWriter output)
		{
			string command = line, rest = "";
			int space = line.IndexOf(' ');
			if (space >= 0) { command = line.Substring(0, space); rest = line.Substring(space + 1).Trim(); }
			switch (command)
			{
				case "tap": Tap(rest, output); break;
				case "type": TypeText(rest, output); break;
				case "scroll": Scroll(rest, output); break;
				case "shake":
					Input.shaken = true;
					EngineLoop.Frame();
					Input.shaken = false;
					break;
				case "show": Show(output); break;
				case "wait":
					if (float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
						RunFrames((int)Math.Ceiling(seconds / Time.Step - 1e-3));
					else output.WriteLine("wait: seconds expected, got '" + rest + "'");
					break;
				case "quit": break;
				default: output.WriteLine("unknown command: " + line); break;
			}
			EngineLoop.EndOfFrame();
		}

		/// <summary>Live behaviours (active, not destroyed) depth-first over the open scenes.</summary>
		static List<MonoBehaviour> LiveInHierarchy()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject root in EngineLoop.roots.ToArray())
				foreach (GameObject g in root.tr.Subtree(false))
					foreach (Component c in g.components)
						if (c is MonoBehaviour mb && !mb.destroyed) list.Add(mb);
			return list;
		}

		static void Tap(string rest, TextWriter output)
		{
			string target = rest, arg = null;
			int space = rest.IndexOf(' ');
			if (space >= 0) { target = rest.Substring(0, space); arg = rest.Substring(space + 1).Trim(); }
			if (target.Length == 0) { output.WriteLine("tap: METHOD [ARG] or Class#N.METHOD [ARG] expected"); return; }

			MonoBehaviour receiver = null;
			MethodInfo method = null;
			int hash = target.IndexOf('#');
			if (hash >= 0)
			{
				string className = target.Substring(0, hash);
				int dot = target.IndexOf('.', hash);
				if (dot < 0 || !int.TryParse(target.Substring(hash + 1, dot - hash - 1), out int n))
				{
					output.WriteLine("tap: Class#N.METHOD expected, got '" + target + "'");
					return;
				}
				string name = target.Substring(dot + 1);
				List<MonoBehaviour> found = LiveInHierarchy().FindAll(mb => IsNamed(mb.GetType(), className));
				if (n < 0 || n >= found.Count)
				{
					output.WriteLine("no live " + className + "#" + n + " (" + found.Count + " live)");
					return;
				}
				receiver = found[n];
				method = Handler(receiver.GetType(), name, arg != null, false);
				if (method == null) { output.WriteLine(className + "#" + n + " has no method " + name); return; }
			}
			else
			{
				foreach (bool publicOnly in new[] { true, false })
				{
					for (int i = EngineLoop.behaviours.Count - 1; i >= 0 && method == null; i--)
					{
						MonoBehaviour mb = EngineLoop.behaviours[i];
						if (mb.destroyed || !mb.go.activeInHierarchy) continue;
						method = Handler(mb.GetType(), target, arg != null, publicOnly);
						if (method != null) receiver = mb;
					}
					if (method != null) break;
				}
				if (method == null) { output.WriteLine("no live behaviour has a method " + target); return; }
			}

			object[] args = null;
			ParameterInfo[] ps = method.GetParameters();
			if (ps.Length == 1 && arg != null)
			{
				try { args = new object[] { ConvertArg(arg, ps[0].ParameterType) }; }
				catch (Exception) { output.WriteLine("tap: cannot pass '" + arg + "' as " + ps[0].ParameterType.Name + " to " + method.Name); return; }
			}
			Messages.Invoke(receiver, method, args);
		}

		static bool IsNamed(Type type, string name)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				if (t.Name == name || t.FullName == name) return true;
			return false;
		}

		/// <summary>The instance method of that name taking no parameter or one (the one taking the arg preferred when given).</summary>
		static MethodInfo Handler(Type type, string name, bool withArg, bool publicOnly)
		{
			BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly;
			if (!publicOnly) flags |= BindingFlags.NonPublic;
			MethodInfo none = null, one = null;
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(flags))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					int n = m.GetParameters().Length;
					if (n == 0 && none == null) none = m;
					if (n == 1 && one == null) one = m;
				}
			}
			return withArg ? (one ?? none) : (none ?? one);
		}

		static object ConvertArg(string arg, Type type)
		{
			if (type == typeof(string) || type == typeof(object)) return arg;
			if (type.IsEnum)
				return long.TryParse(arg, out long number) ? Enum.ToObject(type, number) : Enum.Parse(type, arg, true);
			if (type == typeof(bool)) return arg == "1" || bool.Parse(arg == "0" ? "false" : arg);
			if (typeof(Component).IsAssignableFrom(type)) return LiveInHierarchy().FindAll(type.IsInstanceOfType)[int.Parse(arg)];
			return Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
		}

		static void TypeText(string rest, TextWriter output)
		{
			string field = rest, text = "";
			int space = rest.IndexOf(' ');
			if (space >= 0) { field = rest.Substring(0, space); text = rest.Substring(space + 1); }
			for (int i = EngineLoop.behaviours.Count - 1; i >= 0; i--)
			{
				MonoBehaviour mb = EngineLoop.behaviours[i];
				if (mb.destroyed || !mb.go.activeInHierarchy || mb.go.objectName != field) continue;
				try { if (mb.EngineType(text)) return; }
				catch (Exception e) { EngineLoop.LogException(e); return; }
			}
			output.WriteLine("no live input field " + field);
		}

		static void Scroll(string rest, TextWriter output)
		{
			if (!int.TryParse(rest, out int row)) { output.WriteLine("scroll: row expected, got '" + rest + "'"); return; }
			for (int i = EngineLoop.behaviours.Count - 1; i >= 0; i--)
			{
				MonoBehaviour mb = EngineLoop.behaviours[i];
				if (!mb.destroyed && mb.go.activeInHierarchy && mb.EngineScroll(row)) return;
			}
			output.WriteLine("no live list to scroll");
		}

		/// <summary>Prints the shown texts of active objects, depth-first over the open scenes and dialogs.</summary>
		static void Show(TextWriter output)
		{
			foreach (GameObject root in EngineLoop.roots.ToArray())
			{
				foreach (GameObject g in root.tr.Subtree(false))
				{
					foreach (Component c in g.components)
					{
						if (c.destroyed || (c is Behaviour b && !b.enabled)) continue;
						string text = c.EngineShowText();
						if (!string.IsNullOrEmpty(text)) output.WriteLine(text.Replace("\r\n", " ").Replace('\n', ' '));
					}
				}
			}
		}
	}
}
