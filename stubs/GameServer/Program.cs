// Part of the game-server stand-in (the real game server is not available): the host, routing, AES and form decoding.
// `dotnet run --project stubs/GameServer -- PORT` listens on 127.0.0.1:PORT. The game reaches it as its http_proxy, so a
// request names any host; every answer is the AES-encrypted (Base64) JSON text of the response class its caller parses.
global using Row = System.Collections.Generic.Dictionary<string, object>;

using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace GameServer
{
	public static class Program
	{
		static readonly Dictionary<string, Func<Ctx, Row>> routes = new Dictionary<string, Func<Ctx, Row>>();

		static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

		public static void Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : 5080;
			Master.Load(Path.Combine(AppContext.BaseDirectory, "master.json"));

			AccountHandlers.Register(routes);
			DungeonHandlers.Register(routes);
			ShopHandlers.Register(routes);
			TempleHandlers.Register(routes);
			QuestHandlers.Register(routes);

			var builder = WebApplication.CreateBuilder(new string[0]);
			builder.Logging.ClearProviders();
			builder.WebHost.UseUrls("http://127.0.0.1:" + port);
			var app = builder.Build();
			app.Run(Handle);
			app.Start();
			Console.WriteLine("game-server stand-in listening on 127.0.0.1:" + port);
			app.WaitForShutdown();
		}

		static async Task Handle(HttpContext http)
		{
			string path = http.Request.Path.Value ?? "/";
			if (!HttpMethods.IsPost(http.Request.Method))
			{
				await Assets.Serve(http, path);
				return;
			}

			var form = new Dictionary<string, string>();
			if (http.Request.HasFormContentType)
			{
				var read = await http.Request.ReadFormAsync();
				foreach (var kv in read)
				{
					form[kv.Key] = Aes128.Decrypt(kv.Value.ToString());
				}
			}

			// web = http://HOST/api/, game = http://HOST/game/: the endpoint is the rest of the path
			string name = path.Trim('/');
			int slash = name.IndexOf('/');
			if (slash > 0 && (name.StartsWith("api/") || name.StartsWith("game/")))
			{
				name = name.Substring(slash + 1);
			}

			var ctx = new Ctx(form, http.Request.Host.Value, DateTimeOffset.UtcNow.ToOffset(R.Japan).DateTime);
			Row answer;
			Func<Ctx, Row> handler;
			if (!routes.TryGetValue(name, out handler))
			{
				http.Response.StatusCode = 404;
				answer = Resp.Error("存在しないAPIです", 404);
			}
			else
			{
				try
				{
					// one request at a time: the players' rows are plain lists
					lock (routes)
					{
						answer = handler(ctx);
					}
				}
				catch (GameError e)
				{
					answer = Resp.Error(e.Message, e.Code);
				}
				catch (Exception e)
				{
					Console.Error.WriteLine(e);
					answer = Resp.Error("サーバーエラーが発生しました", 1);
				}
			}
			if (!answer.ContainsKey("message"))
			{
				answer["message"] = new Row { ["message"] = "", ["code"] = 0 };
			}

			string json = JsonSerializer.Serialize(answer, jsonOptions);
			Console.WriteLine("POST " + name + " " + (answer["message"] is Row m && (string)m["message"] != "" ? "error: " + m["message"] : "ok"));
			if (ctx.SessionId != null)
			{
				http.Response.Headers.Append("Set-Cookie", "PHPSESSID=" + ctx.SessionId + "; path=/");
			}
			http.Response.ContentType = "text/plain; charset=utf-8";
			await http.Response.WriteAsync(Aes128.Encrypt(json));
		}
	}

	/// <summary>One request: its decrypted form fields, the host it named and the player its client_info names.</summary>
	public class Ctx
	{
		public readonly Dictionary<string, string> Form;
		public readonly string Host;
		public readonly DateTime Now;
		public string SessionId;
		Player player;

		public Ctx(Dictionary<string, string> form, string host, DateTime now)
		{
			Form = form;
			Host = host;
			Now = now;
		}

		/// <summary>The player named by client_info[login_id], checked against the token its login issued.</summary>
		public Player P
		{
			get
			{
				if (player == null)
				{
					player = Players.Find(F("client_info[login_id]"));
					if (player == null)
					{
						throw new GameError("プレイヤー情報が見つかりません\nタイトルに戻ります", 2);
					}
					if (player.Token == null || player.Token != F("client_info[token]"))
					{
						throw new GameError("通信の有効期限が切れました\nタイトルに戻ります", 2);
					}
					SessionId = player.SessionId;
				}
				return player;
			}
		}

		public string F(string key)
		{
			string v;
			return Form.TryGetValue(key, out v) ? v : null;
		}

		/// <summary>A number field the request must carry.</summary>
		public long L(string key)
		{
			long v;
			if (!long.TryParse(F(key), out v))
			{
				throw new GameError("リクエストが正しくありません(" + key + ")", 400);
			}
			return v;
		}

		/// <summary>The values of key prefix[0]suffix, prefix[1]suffix ... in index order.</summary>
		public List<string> Indexed(string prefix, string suffix)
		{
			var found = new SortedDictionary<int, string>();
			foreach (var kv in Form)
			{
				if (!kv.Key.StartsWith(prefix + "[") || !kv.Key.EndsWith("]" + suffix))
				{
					continue;
				}
				string index = kv.Key.Substring(prefix.Length + 1, kv.Key.Length - prefix.Length - 2 - suffix.Length);
				int i;
				if (int.TryParse(index, out i))
				{
					found[i] = kv.Value;
				}
			}
			return new List<string>(found.Values);
		}
	}

	/// <summary>A rule the request breaks: answered with the game's error envelope.</summary>
	public class GameError : Exception
	{
		public readonly int Code;

		public GameError(string message, int code = 1) : base(message)
		{
			Code = code;
		}
	}

	public static class Resp
	{
		public static Row Ok()
		{
			return new Row { ["message"] = new Row { ["message"] = "", ["code"] = 0 } };
		}

		/// <summary>An answer that also carries trn_player: the client writes it and refreshes its status bar.</summary>
		public static Row WithPlayer(Player p)
		{
			Row r = Ok();
			r["trn_player"] = p.Info;
			return r;
		}

		public static Row Error(string message, int code)
		{
			return new Row { ["message"] = new Row { ["message"] = message, ["code"] = code } };
		}
	}

	/// <summary>AES as src/Scripts/Common/AES.cs does it: 128-bit key (UTF-8 of the literal), ECB, PKCS7, Base64.</summary>
	public static class Aes128
	{
		static readonly byte[] key = Encoding.UTF8.GetBytes("REPLACE_WITH_KEY");

		public static string Encrypt(string text)
		{
			using (Aes aes = Aes.Create())
			{
				aes.Key = key;
				return Convert.ToBase64String(aes.EncryptEcb(Encoding.UTF8.GetBytes(text), PaddingMode.PKCS7));
			}
		}

		public static string Decrypt(string base64)
		{
			try
			{
				using (Aes aes = Aes.Create())
				{
					aes.Key = key;
					byte[] data = Convert.FromBase64String(base64.Replace(' ', '+'));
					return Encoding.UTF8.GetString(aes.DecryptEcb(data, PaddingMode.PKCS7)).TrimEnd('\0');
				}
			}
			catch (FormatException)
			{
				return base64;
			}
			catch (CryptographicException)
			{
				return base64;
			}
		}
	}
}
