/*
 * Provides coroutine fades of a full-screen black image, which the caller runs with
 * StartCoroutine; the image starts hidden.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace menu
{
  public class MenuCover : MonoBehaviour
  {

    public Image black;

    void Start()
    {
      black.gameObject.SetActive(false);
    }

    public IEnumerator FadeIn()
    {
      black.gameObject.SetActive(true);
      float alpha = 0;
      while (alpha < 1f)
      {
        // Steps by 0.1 per frame, so a fade-in takes about ten frames.
        alpha += 0.1f;
        if (alpha > 1f) alpha = 1f;
        black.color = new Color(0, 0, 0, alpha);
        yield return null;
      }

    }

    public IEnumerator FadeOut()
    {
      black.gameObject.SetActive(true);
      float alpha = 1f;
      while (alpha > 0)
      {
        // Steps by 0.13 per frame, reaching zero on the eighth frame, after which the image is
        // hidden again.
        alpha -= 0.130f;
        if (alpha < 0f) alpha = 0f;
        black.color = new Color(0, 0, 0, alpha);
        yield return null;
      }
      black.gameObject.SetActive(false);
    }
  }
}
