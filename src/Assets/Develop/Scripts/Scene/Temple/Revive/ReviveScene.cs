/*
 * Scene root of the revive screen: prepares the menu scene on Awake and switches back to the
 * Temple sub scene on return.
 */
using UnityEngine;
using def;

public class ReviveScene : MonoBehaviour
{
    private void Awake()
    {
        GameManager.instance.InitMenuScene();
    }

    public void ChangeSubScene(string sceneName)
    {
        GameManager.instance.ChangeSubScene(sceneName);
    }

    // 戻るボタン処理
    public void OnClick_ReturnButton()
    {
        AudioManager.instance.PlayReturn();

        ChangeSubScene("Temple");
    }
}
