using UnityEngine;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

/// <summary>
/// 端末情報を格納したstatic class
/// </summary>
public static class Device {
	
    /// <summary>
    /// クッキー 
    /// </summary>
	static Dictionary<string, string> Cookies = new Dictionary<string, string>();

    /// <summary>
    /// 端末ID
    /// </summary>
	static Guid guid;

    /// <summary>
    /// Gets the identifier.
    /// </summary>
    /// <value>The identifier.</value>
	public static string Identifier { get; private set; }
	
    /// <summary>
    /// 端末の種類 1:ios 2:android 3:windows  4:mac
    /// </summary>
    /// <value>The type.</value>
	public static int Type { get; private set; }
	
    /// <summary>
    /// OSのバージョン
    /// </summary>
    /// <value>The version.</value>
	public static string Version { get; private set; }

    /// <summary>
    /// アプリケーションバージョン
    /// </summary>
    /// <value>The application version.</value>
	public static string ApplicationVersion { get; private set; }

    /// <summary>
    /// 使用言語
    /// </summary>
    /// <value>The language.</value>
    public static string Language { get; private set; }

    /// <summary>
    /// ログインコード
    /// </summary>
    /// <value>The login identifier.</value>
	public static string LoginId { get; private set; }

	/// <summary>
    /// トークンのゲッター
	/// </summary>
	/// <value>The token.</value>
	public static string Token { get; set; }

	/// <summary>
	/// UniqIDのゲッター
	/// </summary>
	/// <value>The validate unique identifier.</value>
	public static string ValidateUniqId { get; set; }

    /// <summary>
    /// マスタデータのバージョン
    /// </summary>
    public static string MstVersion { get; set; }

    /// <summary>
    /// POSTのヘッダゲッター
    /// </summary>
    /// <value>The net header.</value>
    public static Dictionary<string, string> NetHeader
	{ 
		// Builds a new dictionary on every read. The Cookie entry is always present and is empty
		// when nothing is stored. It lists only these three keys, in this fixed order, each ending
		// in a semicolon, e.g. "ValidateUniqId=a;PHPSESSID=b;".
		get
		{
			var headers = new Dictionary<string, string>();
			headers["Cookie"] = string.Empty;

			if (Cookies.ContainsKey ("ValidateUniqId")) {
				headers ["Cookie"] += "ValidateUniqId=" + Cookies ["ValidateUniqId"] + ";";
			}
			if (Cookies.ContainsKey ("PHPSESSID")) {
				headers ["Cookie"] += "PHPSESSID=" + Cookies ["PHPSESSID"] + ";";
			}
			if (Cookies.ContainsKey ("path")) {
				headers ["Cookie"] += "path=" + Cookies ["path"] + ";";
			}

			return headers;
		}
	}

	#region Cookie settings

    /// <summary>
    /// クッキーのセッター
    /// </summary>
    /// <param name="key">Key.</param>
    /// <param name="value">Value.</param>
	public static void SetCookie(string key, string value)
	{
		// Overwrites any earlier value for the key. Keys other than ValidateUniqId, PHPSESSID and
		// path are stored but never sent by NetHeader.
		Cookies [key] = value;
	}

	#endregion

	#region Initializer

    /// <summary>
    /// イニシャライザ
    /// </summary>
    static Device()
    {
        // Runs once, before the first access to any member of Device.
        Initialize();
    }

    /// <summary>
    /// イニシャライザ
    /// </summary>
    public static void Initialize()
	{
        Version = string.Empty;
        // Version is read before the OS checks because the fallback branch below replaces it.
        Version = GetVersion();

        //unity4.5系の場合は、SystemInfo.operatingSystemから取得できない場合がある
        if (UnityEngine.SystemInfo.operatingSystem.Contains ("Windows")) {//windows
			Type = 3;
		}
		else if (UnityEngine.SystemInfo.operatingSystem.Contains ("Mac")) {//mac
			Type = 4;
		}
		else if (UnityEngine.SystemInfo.operatingSystem.Contains ("Android")) {//android
			Type = 2;
		}
        else if (UnityEngine.SystemInfo.operatingSystem.Contains("iPhone") || UnityEngine.SystemInfo.operatingSystem.Contains("iOS")) { //ios
            Type = 1;
		}
		else {
			// Unrecognised OS: Type is -1 and Version becomes "0.0.0", whatever GetVersion
			// returned.
			Type = -1;
            Version = "0.0.0";
        }



        ApplicationVersion = def.GameSystem.Version();
        LoginId = PlayerPrefsHelper.LoginID;
        MstVersion = PlayerPrefsHelper.MasterVersion;
		Identifier = GetDeviceId();
        Language = "jp";
    }

    /// <summary>
    /// デバイスIDゲッター
    /// </summary>
    /// <returns>The device identifier.</returns>
	static string GetDeviceId()
	{
		var deviceId = PlayerPrefsHelper.DeviceID;
		// new Guid throws ArgumentNullException on null and FormatException on text not in GUID
		// form, so the stored DeviceID must already be a GUID string.
		guid = new Guid(deviceId);
		if (guid == Guid.Empty)
		{
			// The new id is written back so later launches reuse it.
			guid = Guid.NewGuid();
			deviceId = guid.ToString();
			PlayerPrefsHelper.DeviceID = deviceId;
		}
		return deviceId;
	}

    /// <summary>
    /// ログインIDセッター
    /// </summary>
    /// <param name="loginId">Login identifier.</param>
	public static void SetLoginId(string loginId)
	{
		if(string.IsNullOrEmpty(loginId))
		{
            // Empty input is logged and ignored. The previous LoginId stays both in memory and in
            // PlayerPrefsHelper.
            Debug.LogError("SetLoginId : loginId is NullOrEmpty");
            return;
		}
		LoginId = loginId;
		PlayerPrefsHelper.LoginID = loginId;
	}

    /// <summary>
    /// マスタのバージョンセッター
    /// </summary>
    /// <param name="version">Version.</param>
	public static void SetMstVersion(string version)
	{
		if(string.IsNullOrEmpty(version))
		{
			Debug.LogError("SetMstVersion is NullOrEmpty");
			return;
		}
		MstVersion = version;
		PlayerPrefsHelper.MasterVersion = version;
	}

    /// <summary>
    /// マスターバージョンのリセット
    /// </summary>
	public static void DeleteMstVersion()
	{
		// Both the stored value and the in-memory value are set to "1.0".
		PlayerPrefsHelper.MasterVersion = "1.0";
		MstVersion = "1.0";
	}

    #endregion

    #region OS version

    /// <summary>
    /// OSのバージョンゲッター
    /// </summary>
    /// <returns>The version.</returns>
    private static string GetVersion()
    {
        // Spaces become underscores, so "Android OS 10" turns into "Android_OS_10".
        return UnityEngine.SystemInfo.operatingSystem.Replace(" ", "_");
    }


    #endregion
}
