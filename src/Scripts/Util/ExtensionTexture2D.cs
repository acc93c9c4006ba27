/*
 * Checks only the size, so a real 8x8 image also counts as the failed-load texture.
 */
using UnityEngine;

public static class ExtensionTexture2D
{
	/// <summary>
	/// 画像でないデータを読み込んだ時のテクスチャ（8x8の赤い？マーク）かどうか
	/// </summary>
	public static bool IsRedQuestionMark (this Texture2D me) {
		return me.width == 8 && me.height == 8;
	}
}
