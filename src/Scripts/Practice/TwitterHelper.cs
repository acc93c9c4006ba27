using UnityEngine;

/// <summary>
/// Twitter への投稿
/// </summary>
public static class TwitterHelper
{
    /// <summary>
    /// 投稿画面のURL
    /// </summary>
    private const string TWEET_URL = "https://twitter.com/intent/tweet?text=";

    /// <summary>
    /// 文章を投稿画面で開く
    /// </summary>
    /// <param name="text">投稿する文章</param>
    public static void Share(string text)
    {
        Application.OpenURL(TWEET_URL + System.Uri.EscapeDataString(text));
    }
}
