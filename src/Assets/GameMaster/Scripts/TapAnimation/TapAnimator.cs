/*
 * Spawns a tap effect under this object on each left mouse press, converting the screen position
 * to canvas coordinates centred on the canvas middle.
 */
using UnityEngine;

public class TapAnimator : MonoBehaviour
{

  [SerializeField]
  private TapAnimation tapAnimation;

  [SerializeField]
  private RectTransform canvas;

  private Camera commonCamera;

  private int index;

  void Update()
  {
    if (Input.GetMouseButtonDown(0))
    {
      if (commonCamera == null) commonCamera = FindObjectOfType<Camera>();
      if (commonCamera == null) return;

      Vector3 worldPos = commonCamera.ScreenToWorldPoint(Input.mousePosition);
      var view = commonCamera.WorldToViewportPoint(worldPos);
      // Viewport 0..1 maps onto the canvas size centred at zero; on a 1080x1920 canvas, viewport
      // (1, 1) gives (540, 960).
      var pos = new Vector2(view.x * canvas.sizeDelta.x - canvas.sizeDelta.x * 0.5f, view.y * canvas.sizeDelta.y - canvas.sizeDelta.y * 0.5f);

      TapAnimation tap = this.transform.InstantiateChild<TapAnimation>(tapAnimation.gameObject);
      tap.SetInformation(pos);
    }
  }

}
