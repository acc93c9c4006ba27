/*
 * int and long extensions for locale-independent number text and for reading a flag as a bool.
 */
using System.Globalization;

public static class ExtensionNumber
{
	/// <summary>
	/// 3桁ごとにカンマを入れた文字列（1,234,567）
	/// </summary>
	public static string ToCommaFormat (this int me) {
		// The invariant culture keeps a comma separator on every device locale. "#,0" prints "0"
		// for zero and "-1,234" for -1234.
		return me.ToString("#,0", CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// 3桁ごとにカンマを入れた文字列（1,234,567）
	/// </summary>
	public static string ToCommaFormat (this long me) {
		return me.ToString("#,0", CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// 指定の桁数になるまで先頭を0で埋めた文字列（5.ToZeroPadding(3) → "005"）
	/// </summary>
	public static string ToZeroPadding (this int me, int digits) {
		return me.ToString("D" + digits, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// フラグの数値をboolに（0以外ならtrue）
	/// </summary>
	public static bool ToBool (this int me) {
		return me != 0;
	}
}
