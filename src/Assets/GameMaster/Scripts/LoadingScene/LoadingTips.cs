/*
 * Downloads a tab-separated list of loading tips, then each tip's image, adding one page to a
 * snapping scroll view for every image that loads. The first tip's title and message appear once
 * the loop reaches it. After each snap, the tip whose index equals the page number is shown.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using util;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace loading
{
  public class LoadingTips : MonoBehaviour
  {

    [SerializeField]
    private ScrollRectSnap scrollRectSnap;

    [SerializeField]
    private Image original;

    [SerializeField]
    private Text title;

    [SerializeField]
    private Text message;

    private List<LoadingData> loadingDatas = new List<LoadingData>();

    private void Start()
    {
      StartCoroutine(LoadAndSetup());
    }

    private void OnEnable()
    {
      // Subscribing in OnEnable and unsubscribing in OnDisable keeps the handler attached only
      // while this object is active.
      scrollRectSnap.OnFinishSnap += OnFinishSnap;
    }

    private void OnDisable()
    {
      scrollRectSnap.OnFinishSnap -= OnFinishSnap;
    }

    private IEnumerator LoadAndSetup()
    {

      string url = URL.GetLoadingDataPath;
      string data = string.Empty;
      using (var www = new WWW(url))
      {
        yield return www;
        data = www.text;
      }

      // Normalising line endings first lets CRLF text split into clean lines; blank lines are
      // skipped.
      data = data.GetLineEndingToLF();
      string[] lines = data.Split('\n');
      foreach (string d in lines)
      {
        if (string.IsNullOrEmpty(d)) continue;
        loadingDatas.Add(new LoadingData(d));
      }


      for (int i = 0; i < loadingDatas.Count; ++i)
      {
        LoadingData ld = loadingDatas[i];

        string imgURL = URL.GetLoadingImagePath(ld.fileName);
        using (var www = new WWW(imgURL))
        {

          // Images load one at a time; a download error, a missing texture or a placeholder
          // texture skips that page.
          yield return www;

          if (www.error != null) continue;
          if (www.texture == null) continue;
          if (www.texture.IsRedQuestionMark()) continue;

          Image img = scrollRectSnap.content.InstantiateChild<Image>(original.gameObject);
          // Uses the whole texture with a centred pivot and 100 pixels per unit.
          img.sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0.5f, 0.5f), 100);

        }

        // The first tip's text is shown even if its image failed.
        if (i == 0)
        {
          title.text = ld.title;
          message.text = ld.message.GetBRtoLF();
        }
      }
    }

    private void OnFinishSnap(int page)
    {
      LoadingData ld = loadingDatas[page];
      title.text = ld.title;
      message.text = ld.message.GetBRtoLF();
    }
  }

  public class LoadingData
  {
    public int id;
    public string fileName;
    public string title;
    public string message;

    /// <summary>
    /// Expects at least four tab-separated fields, the first being an integer id; int.Parse throws
    /// otherwise.
    /// </summary>
    public LoadingData(string data)
    {
      string[] dataStrings = data.Split('\t');
      id = int.Parse(dataStrings[0]);
      fileName = dataStrings[1];
      title = dataStrings[2];
      message = dataStrings[3];
    }
  }
}
