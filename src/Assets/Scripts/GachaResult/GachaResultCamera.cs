using UnityEngine;

public class GachaResultCamera : MonoBehaviour {

    [SerializeField]
    private float aspectWidth = 1080;
    [SerializeField]
    private float aspectHeight = 1920;

    void Awake()
    {
        // カメラのコンポーネントを取得
        var camera = gameObject.GetComponent<Camera>();

        // getting inspector value aspect
        var fixedAspect = aspectHeight / aspectWidth;
        // current aspect
        var currentAspect = (float)Screen.height / (float)Screen.width;

        var scaleHeight = 1f;

        // The target is 1920/1080 = 1.778. On a 1080x1600 screen (1.481), the viewport width is
        // 0.833 at x = 0.083, giving side bars. On a 1080x2340 screen (2.167), the height is 0.821
        // at y = 0.090, giving top and bottom bars.
        if (fixedAspect > currentAspect)
        {
            // compare inspector aspect and current aspect, current aspect is the smaller.
            scaleHeight = currentAspect / fixedAspect;
            // set to guest width
            camera.rect = new Rect((1f - scaleHeight) / 2f, 0, scaleHeight, 1f);
        }
        else
        {
            // compare inspector aspect and current aspect, current aspect is the bigger.
            var scaleWidth = fixedAspect / currentAspect;
            // set to guest heigth
            camera.rect = new Rect(0, (1f - scaleWidth) / 2f, 1f, scaleWidth);
        }
    }
}
