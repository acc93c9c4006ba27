public static class ExtensionString
{
	/// <summary>
	/// 文字列をリッチテキストの色タグで囲む
	/// </summary>
	/// <param name="color">色（"yellow"、"#e7bd2c" など）</param>
	public static string AddColorTag (this string me, string color) {
		return "<color=" + color + ">" + me + "</color>";
	}

	/// <summary>
	/// &lt;br&gt; を改行(LF)に置き換える
	/// </summary>
	public static string GetBRtoLF (this string me) {
		return me.Replace("<br>", "\n");
	}

	/// <summary>
	/// 改行コード(CRLF、CR)をLFに揃える
	/// </summary>
	public static string GetLineEndingToLF (this string me) {
		return me.Replace("\r\n", "\n").Replace("\r", "\n");
	}
}
