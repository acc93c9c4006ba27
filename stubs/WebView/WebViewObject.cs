// Stand-in for the unity-webview plug-in's WebViewObject (no web view here): keeps what the game sets and logs the
// URL it would show to standard error ("WebView: <url>").
using System;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
	Action<string> callback;
	string userAgent;
	int left, top, right, bottom;
	string url;
	bool visible;

	/// <summary>Sets the page's message callback and the user agent; the other arguments are the plug-in's options
	/// (transparency, error and load callbacks, engine choice) that a stand-in without a page has no use for.</summary>
	public void Init(Action<string> cb, bool transparent, string ua, Action<string> err, Action<string> ld, bool option)
	{
		callback = cb;
		userAgent = ua;
	}

	public void SetMargins(int left, int top, int right, int bottom)
	{
		this.left = left;
		this.top = top;
		this.right = right;
		this.bottom = bottom;
	}

	public void LoadURL(string url)
	{
		this.url = url;
		Console.Error.WriteLine("WebView: " + url);
	}

	public void SetVisibility(bool v)
	{
		visible = v;
	}

	/// <summary>What the shown page sends the game (Unity.call(message) in its script), as the plug-in hands it on.</summary>
	public void CallFromJS(string message)
	{
		if (callback != null)
		{
			callback(message);
		}
	}
}
