/*
 * Adds an event at 1.7 seconds to the Animator's first clip that calls ShowPhoto. ShowPhoto
 * activates the target objects and shrinks the WhiteFlower object on screens whose height-to-width
 * ratio is under 1.6.
 */
using UnityEngine;

public class PhotoCanvasAnimationEvent : MonoBehaviour
{
    public Animator BlossomAnimator;
    public GameObject[] TargetObjects;

    void Start()
    {
        var animationEvent = new AnimationEvent();
        animationEvent.time = 1.7f; // 開始フレームと終了フレームの間
        animationEvent.functionName = "ShowPhoto";
 
        var clip = BlossomAnimator.runtimeAnimatorController.animationClips[0];
        // Clearing the events first stops a second Start from adding a duplicate event to the
        // shared clip.
        clip.events = null;
        clip.AddEvent(animationEvent);
    }

    public void ShowPhoto()
    {
        foreach (var targetObject in TargetObjects)
        {
            targetObject.SetActive(true);

            // 画面自体がだいぶ小さいからWindowsで下が切れないように少し縮小する
            if (targetObject.name == "WhiteFlower" && 1.0f * Screen.height / Screen.width < 1.6f)
            {
                // For example, 1080×1920 gives 1.78 and keeps full scale, while 768×1024 gives
                // 1.33 and scales the object to 0.75.
                targetObject.transform.localScale = new Vector3(0.75f, 0.75f, 1.0f);
            }
        }
    }
}
