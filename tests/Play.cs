using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Microsoft.Data.Sqlite;

namespace Game.Tests
{
	/// <summary>
	/// Plays the game as README starts it: the game-server stand-in on a free loopback port, then the example with
	/// typed lines, its HTTP pointed at the stand-in by http_proxy and its saved data in a folder of its own.
	/// </summary>
	public sealed class Play : IDisposable
	{
		static readonly string root = FindRoot();
		static readonly string config = new DirectoryInfo(AppContext.BaseDirectory).Parent.Name;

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
				var errors = game.StandardError.ReadToEndAsync();
				game.StandardInput.Write(string.Join("\n", lines) + "\nquit\n");
				game.StandardInput.Close();
				string output = game.StandardOutput.ReadToEnd();
				if (!game.WaitForExit(300000)) game.Kill(true);
				return output + errors.Result;
			}
		}

		/// <summary>The first column of the first row of a query on the game's local database (null when none).</summary>
		public object Query(string sql)
		{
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
