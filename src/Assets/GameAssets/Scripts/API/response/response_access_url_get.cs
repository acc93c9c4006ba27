using System;

namespace response
{
	[Serializable]
	/// <summary>
	/// 全画面共通パラメータを取得するためのベースになるクラス
	/// </summary>
	/// <remarks>
	/// JSONの情報を取得できます。
	/// </remarks>
	public class response_AccessUrlGet : ResponseBase
	{
		/// <summary>
		/// Inherits message, store_url, appli_version, relogin_flg and trn_player from
		/// ResponseBase, so IsError and IsRelogin apply to this response too.
		/// </summary>
		public AccessUrl		access_url;
	}

	[Serializable]
	/// <summary>
	/// アクセスURL情報
	/// </summary>
	public class AccessUrl
	{
		/// <summary>WebViewでアクセスするURL(Web日本)</summary>
		public string			web;
		/// <summary>WebViewでアクセスするURL(Game内WebView)</summary>
		public string			game;
		/// <summary>素材をダウンロードするためのURL</summary>
		public string			resource;
		/// <summary>通信を行うURL</summary>
		public string			site;
		/// <summary>ストア情報</summary>
		public string			store;
		/// <summary>APPバージョン情報</summary>
		public string			appli_version;

		/// <summary>webViewでの切り替えを有効にするか</summary>
		public bool is_enabled_changeover;
	}
}
