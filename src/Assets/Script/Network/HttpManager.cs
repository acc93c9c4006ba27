/*
 * Posts a request object as a form in a coroutine, saves cookies from the reply on Device, then
 * decrypts the body with AES and hands the JSON to the callback. Network errors and decryption
 * failures both reach the callback as an empty string. A null callback means the result is
 * dropped.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Text;

/// <summary>
/// サーバとの通信.
/// 送信データをフォームにしてPOSTし、受け取ったデータを復号してコールバックへ渡す.
/// 通信できなかった場合は空文字を渡す(ResponseHelperが通信エラーを表示する).
/// </summary>
public class HttpManager : util.MonoSingleton<HttpManager>
{
	void Awake()
	{
		// Only the component that is the singleton instance stays. A duplicate destroys itself
		// (the component, not its GameObject), and the kept one survives scene loads.
		if (this != HttpManager.instance)
		{
			Destroy(this);
			return;
		}

		DontDestroyOnLoad(this.gameObject);
	}

	/// <summary>
	/// POST送信
	/// </summary>
	/// <param name="url">送信先</param>
	/// <param name="sendData">送信データ</param>
	/// <param name="callback">受け取ったJSON(通信エラーなら空文字)を渡す</param>
	public void Post<T>(string url, T sendData, Action<string> callback) where T : send.SendBase
	{
		StartCoroutine(PostCoroutine(url, sendData, callback));
	}

	IEnumerator PostCoroutine(string url, send.SendBase sendData, Action<string> callback)
	{
		var form = new WWWForm();
		sendData.AddForm(form);

		//request debug
		Debug.Log(url + System.Environment.NewLine + Encoding.UTF8.GetString(form.data).Replace("%5b", "[").Replace("%5d", "]").Replace("&", "\n"));

		string json = string.Empty;

		using (WWW www = new WWW(url, form.data, Device.NetHeader))
		{
			yield return www;

			if (string.IsNullOrEmpty(www.error))
			{
				//cookieをDeviceに保存する
				if (www.responseHeaders.ContainsKey("SET-COOKIE"))
				{
					// Example: "sid=abc; path=/; HttpOnly" calls SetCookie("sid", "abc") and
					// SetCookie("path", "/"). HttpOnly is skipped because it has no "=".
					var cookieArray = www.responseHeaders["SET-COOKIE"].Split(new string[] { "; " }, System.StringSplitOptions.None);
					foreach (string str in cookieArray)
					{
						if (str.IndexOf("=") < 0)
						{ continue; }

						var cookieSplitArray = str.Split(new string[] { "=" }, System.StringSplitOptions.None);
						Device.SetCookie(cookieSplitArray[0], cookieSplitArray[1]);
					}
				}

				//受け取ったデータを復号する(復号できないデータは通信エラー扱い)
				try
				{
					// Decryption runs only on a reply without an error, so json stays empty on any
					// network failure.
					json = AES.DecryptAES(www.text);
				}
				catch (Exception e)
				{
					Debug.LogError("HttpManager : DecryptAES Error -> " + url + System.Environment.NewLine + e.Message);
					json = string.Empty;
				}
			}
			else
			{
				Debug.LogWarning("HttpManager : " + url + " -> " + www.error);
			}
		}

		// This runs after the using block has disposed the WWW, so only the decoded string leaves
		// the coroutine.
		if (callback != null)
		{
			callback(json);
		}
	}
}
