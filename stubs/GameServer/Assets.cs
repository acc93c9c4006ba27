// Part of the game-server stand-in (the real game server is not available): answers the GETs of the resource and site
// URLs the game fetches (loading/loadingData.txt, loading|continue|banner images, android/*.unity3d bundles, web pages).
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;

namespace GameServer
{
	public static class Assets
	{
		/// <summary>A 1x1 transparent PNG.</summary>
		static readonly byte[] png = Convert.FromBase64String(
			"iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8/5+hHgAHggJ/PchI7wAAAABJRU5ErkJggg==");

		public static async Task Serve(HttpContext http, string path)
		{
			Console.WriteLine("GET " + path);
			if (path.EndsWith("/loading/loadingData.txt"))
			{
				// no loading tips: LoadingTips skips empty lines
				http.Response.ContentType = "text/plain; charset=utf-8";
				await http.Response.WriteAsync(string.Empty);
			}
			else if (path.EndsWith(".png") || path.EndsWith(".jpg"))
			{
				http.Response.ContentType = "image/png";
				await http.Response.Body.WriteAsync(png, 0, png.Length);
			}
			else if (path.EndsWith(".unity3d"))
			{
				// the art is missing: a bundle is a few placeholder bytes, the engine stand-in gives blank assets for it;
				// the tutorial's bundle holds its slide script (a text asset: the engine stand-in reads the bundle's text)
				byte[] bundle = System.Text.Encoding.UTF8.GetBytes(path.EndsWith("/tutorial/tutorial_data.unity3d")
					? (string)Master.Server["tutorial_data"] : "UnityFS placeholder " + path);
				http.Response.ContentType = "application/octet-stream";
				await http.Response.Body.WriteAsync(bundle, 0, bundle.Length);
			}
			else if (path.StartsWith("/site/") || path.StartsWith("/store/"))
			{
				http.Response.ContentType = "text/html; charset=utf-8";
				await http.Response.WriteAsync("<html><body>" + path + "</body></html>");
			}
			else
			{
				http.Response.StatusCode = 404;
			}
		}
	}
}
