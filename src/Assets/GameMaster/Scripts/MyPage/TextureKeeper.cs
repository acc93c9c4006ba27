/*
 * Keeps banner sprites in a static dictionary keyed by URL, so a banner loaded once survives scene
 * changes. GetBanner returns null until AddBanner has stored that URL.
 */
using UnityEngine;
using System.Collections.Generic;

namespace MyPage
{
  /// <summary>
  /// 読み込んだお知らせバナーの画像をURLごとに保管する（シーンをまたいでも再読み込みしない）
  /// </summary>
  public static class TextureKeeper
  {
    //バナー画像は、URL.GetBannerImagePathのURLに対応
    private static Dictionary<string, Sprite> bannerDict = new Dictionary<string, Sprite>();

    /// <summary>
    /// バナー画像を保管する
    /// </summary>
    public static void AddBanner(string url, Sprite sprite)
    {
      // Assigning by index replaces any sprite already stored for the URL instead of throwing.
      bannerDict[url] = sprite;
    }

    /// <summary>
    /// 保管したバナー画像を返す（まだ読み込んでいなければnull）
    /// </summary>
    public static Sprite GetBanner(string url)
    {
      Sprite sprite;
      if (bannerDict.TryGetValue(url, out sprite))
      {
        return sprite;
      }
      return null;
    }
  }
}
