/*
 * Downloads one banner image, caches it as a sprite under its URL, then reports back and destroys
 * itself. The callback receives only the URL, so the receiver checks the cache to learn whether
 * the load worked.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;

namespace MyPage
{
  public class BannerLoader : MonoBehaviour
  {
    private Action<string> callback;

    void Start()
    {

    }

    public void Setup(string url, Action<string> callback)
    {
      this.callback = callback;
      StartCoroutine(MainLoop(url));
    }

    private IEnumerator MainLoop(string url)
    {

      // The loop body always breaks, so the download runs exactly once.
      while (true)
      {
        using (var www = new WWW(url))
        {
          yield return www;
          if (www.error != null) break;
          if (www.texture == null) break;
          if (www.texture.IsRedQuestionMark()) break;
          Sprite sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f), 100);
          TextureKeeper.AddBanner(url, sprite);
          break;
        }
      }

      // Also called on failure.
      if (callback != null) callback(url);

      Destroy(this.gameObject, 0.1f);
    }
  }
}
