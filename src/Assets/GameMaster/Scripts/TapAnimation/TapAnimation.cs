/*
 * Places a tap effect at a canvas position and destroys it after one second.
 */
using UnityEngine;

public class TapAnimation : MonoBehaviour
{
  [SerializeField]
  private RectTransform rectTransform;

  public void SetInformation(Vector2 v)
  {
    rectTransform.anchoredPosition = v;
    Destroy(this.gameObject, 1.0f);

  }
}
