// Stand-in for Unity's WWW (engine not available here): a real HTTP request made with HttpClient on a background
// task; `yield return www` waits until it is done. GET without post data, POST with it (a form by default). The
// proxy named by the http_proxy environment variable (read at each request) carries every request, whatever the
// host. error is null on success, else the status line ("404 Not Found") or the failure's message. Response header
// names are upper-cased as Unity gives them (repeated headers joined with "; "), plus STATUS. A downloaded image
// gives a texture of its size (PNG or JPEG; anything else gives Unity's 8 x 8 "?" texture); a download that
// succeeded gives an asset bundle of blank assets. LoadFromCacheOrDownload skips the network for a bundle version
// already cached in this run.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction, IDisposable
	{
		private static readonly Dictionary<string, HttpClient> s_Clients = new Dictionary<string, HttpClient>();
		private static int s_InFlight;

		private readonly string m_Url;
		private readonly CancellationTokenSource m_Cancel = new CancellationTokenSource();
		private volatile bool m_Done;
		private byte[] m_Bytes = new byte[0];
		private string m_Error;
		private readonly Dictionary<string, string> m_Headers = new Dictionary<string, string>();
		private Texture2D m_Texture;
		private AssetBundle m_Bundle;

		public WWW(string url) : this(url, null, null)
		{
		}

		public WWW(string url, WWWForm form) : this(url, form.data, null)
		{
		}

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			m_Url = url;
			Start(postData, headers, null);
		}

		private WWW(string url, Action onSuccess)
		{
			m_Url = url;
			if (onSuccess == null)
			{
				m_Done = true;
				return;
			}
			Start(null, null, onSuccess);
		}

		/// <summary>An asset bundle download, from this run's cache when that version was downloaded before.</summary>
		public static WWW LoadFromCacheOrDownload(string url, Hash128 hash, uint crc)
		{
			if (Caching.IsVersionCached(url, hash))
			{
				return new WWW(url, (Action)null);
			}
			return new WWW(url, () => Caching.Add(url, hash));
		}

		/// <summary>True while any request is on its way (the frame loop may give it real time).</summary>
		internal static bool EnginePending { get { return Volatile.Read(ref s_InFlight) > 0; } }

		public override bool keepWaiting { get { return !m_Done; } }

		public bool isDone { get { return m_Done; } }

		public string error { get { return m_Done ? m_Error : null; } }

		public string text
		{
			get
			{
				if (!m_Done)
				{
					return "";
				}
				using (StreamReader reader = new StreamReader(new MemoryStream(m_Bytes), Encoding.UTF8, true))
				{
					return reader.ReadToEnd();
				}
			}
		}

		public Dictionary<string, string> responseHeaders
		{
			get { return m_Done ? m_Headers : new Dictionary<string, string>(); }
		}

		public Texture2D texture
		{
			get
			{
				if (!m_Done)
				{
					return null;
				}
				if (m_Texture == null)
				{
					int width, height;
					if (m_Error != null || !ImageSize(m_Bytes, out width, out height))
					{
						width = 8;
						height = 8;
					}
					m_Texture = new Texture2D(width, height);
					m_Texture.name = Path.GetFileName(new Uri(m_Url).AbsolutePath);
				}
				return m_Texture;
			}
		}

		public AssetBundle assetBundle
		{
			get
			{
				if (!m_Done || m_Error != null)
				{
					return null;
				}
				if (m_Bundle == null)
				{
					m_Bundle = new AssetBundle { m_Bytes = m_Bytes };
					m_Bundle.name = Path.GetFileName(new Uri(m_Url).AbsolutePath);
				}
				return m_Bundle;
			}
		}

		public void Dispose()
		{
			m_Cancel.Cancel();
		}

		private void Start(byte[] postData, Dictionary<string, string> headers, Action onSuccess)
		{
			HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, m_Url);
			if (postData != null)
			{
				request.Content = new ByteArrayContent(postData);
				request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
			}
			if (headers != null)
			{
				foreach (KeyValuePair<string, string> header in headers)
				{
					if (request.Content != null && header.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
					{
						request.Content.Headers.Remove(header.Key);
						request.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
					}
					else
					{
						request.Headers.TryAddWithoutValidation(header.Key, header.Value);
					}
				}
			}
			HttpClient client = Client();
			Interlocked.Increment(ref s_InFlight);
			Task.Run(async () =>
			{
				try
				{
					using (HttpResponseMessage response = await client.SendAsync(request, m_Cancel.Token))
					{
						m_Bytes = await response.Content.ReadAsByteArrayAsync(m_Cancel.Token);
						m_Headers["STATUS"] = "HTTP/" + response.Version + " " + (int)response.StatusCode + " " + response.ReasonPhrase;
						foreach (KeyValuePair<string, IEnumerable<string>> header in response.Headers)
						{
							m_Headers[header.Key.ToUpperInvariant()] = string.Join("; ", header.Value);
						}
						foreach (KeyValuePair<string, IEnumerable<string>> header in response.Content.Headers)
						{
							m_Headers[header.Key.ToUpperInvariant()] = string.Join("; ", header.Value);
						}
						if ((int)response.StatusCode >= 400)
						{
							m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
						}
						else if (onSuccess != null)
						{
							onSuccess();
						}
					}
				}
				catch (Exception e)
				{
					m_Error = e.Message;
				}
				finally
				{
					request.Dispose();
					m_Done = true;
					Interlocked.Decrement(ref s_InFlight);
				}
			});
		}

		/// <summary>A client that sends through the http_proxy of the moment (or directly when there is none).</summary>
		private static HttpClient Client()
		{
			string proxy = Environment.GetEnvironmentVariable("http_proxy");
			if (string.IsNullOrEmpty(proxy))
			{
				proxy = Environment.GetEnvironmentVariable("HTTP_PROXY") ?? "";
			}
			lock (s_Clients)
			{
				HttpClient client;
				if (!s_Clients.TryGetValue(proxy, out client))
				{
					SocketsHttpHandler handler = new SocketsHttpHandler();
					handler.UseCookies = false;
					handler.AutomaticDecompression = DecompressionMethods.All;
					handler.UseProxy = proxy != "";
					if (proxy != "")
					{
						handler.Proxy = new EveryHostProxy(new Uri(proxy));
					}
					client = new HttpClient(handler);
					s_Clients[proxy] = client;
				}
				return client;
			}
		}

		private class EveryHostProxy : IWebProxy
		{
			private readonly Uri m_Proxy;

			public EveryHostProxy(Uri proxy)
			{
				m_Proxy = proxy;
			}

			public ICredentials Credentials { get; set; }

			public Uri GetProxy(Uri destination)
			{
				return m_Proxy;
			}

			public bool IsBypassed(Uri host)
			{
				return false;
			}
		}

		/// <summary>The pixel size in a PNG or JPEG header.</summary>
		private static bool ImageSize(byte[] data, out int width, out int height)
		{
			width = height = 0;
			if (data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
			{
				width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
				height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
				return true;
			}
			if (data.Length < 4 || data[0] != 0xFF || data[1] != 0xD8)
			{
				return false;
			}
			int i = 2;
			while (i + 9 < data.Length && data[i] == 0xFF)
			{
				byte marker = data[i + 1];
				int length = (data[i + 2] << 8) | data[i + 3];
				bool frame = marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC;
				if (frame)
				{
					height = (data[i + 5] << 8) | data[i + 6];
					width = (data[i + 7] << 8) | data[i + 8];
					return true;
				}
				i += 2 + length;
			}
			return false;
		}
	}
}
