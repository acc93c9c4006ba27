using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Microsoft.Data.Sqlite;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Plays the game as README starts it: the game-server stand-in on a free loopback port, then the example with
	/// typed lines, its HTTP pointed at the stand-in by http_proxy and its saved data in a folder of its own.
	/// </summary>
	public sealed class Play : IDisposable
	{
		static readonly string root = FindRoot();
		/// <summary>
		/// The build configuration, named by the folder above the target folder (bin/Debug/net10.0
		/// gives Debug).
		/// </summary>
		static readonly string config = new DirectoryInfo(AppContext.BaseDirectory).Parent.Name;

		/// <summary>The modal dialog's Yes button (the dialogs stand first in the hierarchy, Yes first among their buttons).</summary>
		public const string Yes = "tap Button#0.OnPointerClick";
		/// <summary>Closes a modal dialog's message.</summary>
		public const string Close = "tap ModalDialog#0.OnClick_Close";
		/// <summary>Option's change-over and player-info buttons (its first live buttons while no review is registered).</summary>
		public const string ChangeOverButton = "tap Button#0.OnPointerClick", PlayerInfoButton = "tap Button#1.OnPointerClick";

		/// <summary>A new player registered and logged in, past the login bonus, at MyPage.</summary>
		public static readonly string[] NewPlayer =
		{
			"tap OnClick_StartButton", "tap OnClick_TermsYes", "tap OnClick_Skip", "tap OnClick_RegisterButton",
			"tap OnClick_RegisterYesButton", "tap OnClick_End", "tap OnClick_StartButton",
			"tap OnClick_StratButton", "tap OnClick_StratButton", "tap OnClick_StratButton",
		};

		/// <summary>A later run of the same player: logged in, at MyPage (or Capture when captured warriors wait).</summary>
		public static readonly string[] LoggedIn = { "tap OnClick_StartButton", "tap OnClick_StratButton" };

		/// <summary>The typed lines of a play: single lines and runs of lines, in order.</summary>
		public static string[] Lines(params object[] parts)
		{
			// A part that is neither a string nor a run of strings throws on the cast.
			return parts.SelectMany(p => p is string line ? new[] { line } : (IEnumerable<string>)p).ToArray();
		}

		/// <summary>A line that marks the output (the player answers an unknown handler with a line naming it).</summary>
		public static string Mark(string name)
		{
			return "tap ___" + name;
		}

		/// <summary>What was printed after the mark up to the next one.</summary>
		public static string After(string output, string name)
		{
			string mark = "no live behaviour has a method ___";
			// The newline makes the match exact, so mark A is not found inside mark AB.
			int start = output.IndexOf(mark + name + "\n", StringComparison.Ordinal);
			Assert.True(start >= 0, "mark " + name + " not reached");
			// Skips the mark, the name and the newline: with the 34-character mark and name A,
			// that is 36 characters.
			start += mark.Length + name.Length + 1;
			int end = output.IndexOf(mark, start, StringComparison.Ordinal);
			return end < 0 ? output.Substring(start) : output.Substring(start, end - start);
		}

		public readonly string DataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		readonly Process server;
		readonly int port;

		/// <summary>The http_proxy setting that points the game at this play's server.</summary>
		public string Proxy { get { return "http://127.0.0.1:" + port; } }

		public Play()
		{
			Directory.CreateDirectory(DataPath);
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			server = Process.Start(Start("stubs/GameServer", "GameServer", port.ToString()));
			server.StandardOutput.ReadLine();
			for (int i = 0; i < 100; i++)
			{
				try { using (new TcpClient("127.0.0.1", port)) return; }
				catch (SocketException) { Thread.Sleep(100); }
			}
			throw new InvalidOperationException("the game-server stand-in did not start");
		}

		/// <summary>Runs the game from its first scene with these typed lines; returns what it printed.</summary>
		public string Run(params string[] lines)
		{
			ProcessStartInfo info = Start("example", "example", "");
			info.Environment["http_proxy"] = Proxy;
			info.Environment["UNITY_PERSISTENT_DATA_PATH"] = DataPath;
			using (Process game = Process.Start(info))
			{
				// Standard error is drained while standard output is read, so neither pipe fills
				// up and stalls the game.
				var errors = game.StandardError.ReadToEndAsync();
				game.StandardInput.Write(string.Join("\n", lines) + "\nquit\n");
				game.StandardInput.Close();
				string output = game.StandardOutput.ReadToEnd();
				// Five minutes at most; the kill takes the whole process tree.
				if (!game.WaitForExit(300000)) game.Kill(true);
				return output + errors.Result;
			}
		}

		/// <summary>Plays in the test's own process instead (tests of collection "Engine", which read the game's objects):
		/// the engine's HTTP and saved data pointed at this play's, Title loaded; then Here types the lines.</summary>
		public void StartHere()
		{
			Environment.SetEnvironmentVariable("http_proxy", Proxy);
			Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", DataPath);
			// the game reads its saved device state and opens its local database once a process: this play's, afresh
			Device.Initialize();
			SqliteManager.Reset();
			Engine.Reset();
			Engine.LoadScene("Title");
		}

		/// <summary>Types the lines into the engine of the test's own process; returns what they printed.</summary>
		public static string Here(params string[] lines)
		{
			return string.Concat(lines.Select(Engine.Run));
		}

		/// <summary>The first column of the first row of a query on the game's local database (null when none).</summary>
		public object Query(string sql)
		{
			// Unpooled, the connection releases the database file when closed, so Dispose can
			// delete the folder.
			using (SqliteConnection db = new SqliteConnection("Data Source=" + Path.Combine(DataPath, "Local.db") + ";Pooling=false"))
			{
				db.Open();
				SqliteCommand command = db.CreateCommand();
				command.CommandText = sql;
				return command.ExecuteScalar();
			}
		}

		static ProcessStartInfo Start(string project, string name, string args)
		{
			// For example root/stubs/GameServer/bin/Debug/net10.0/GameServer.dll followed by the
			// port.
			ProcessStartInfo info = new ProcessStartInfo("dotnet", Path.Combine(root, project, "bin", config, "net10.0", name + ".dll") + " " + args);
			info.RedirectStandardInput = info.RedirectStandardOutput = info.RedirectStandardError = true;
			info.UseShellExecute = false;
			return info;
		}

		static string FindRoot()
		{
			DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
			while (!File.Exists(Path.Combine(dir.FullName, "Game.sln"))) dir = dir.Parent;
			return dir.FullName;
		}

		public void Dispose()
		{
			try { server.Kill(true); } catch (InvalidOperationException) { }
			server.Dispose();
			try { Directory.Delete(DataPath, true); } catch (IOException) { }
		}
	}
}
