/*
 * Sets up the temple menu screen. Start plays the music, sets the title and beginner board and
 * locks or unlocks the kishin button. OnEnable counts the characters that need treatment or
 * revival. It shows those counts on two badges and passes their total to the menu manager.
 */
using UnityEngine;
using UnityEngine.UI;

public class TempleScene : MonoBehaviour
{
    [Header("Inspector")]
    [SerializeField] private common.Navigator navigator;
    [SerializeField] private string sceneName;
    [SerializeField] private GameObject beginnerBoard;  // 初心者なら表示する板
    [SerializeField] GameObject treatmentFukidashi;
    [SerializeField] Text treatmentCount;   // fukidashi数量
    [SerializeField] GameObject reviveFukidashi;
    [SerializeField] Text reviveCount;      // fukidashi数量

    [SerializeField] Button kishinButton;
    [SerializeField] GameObject kishinLockCover;

    [Header("Prefab")]
    [SerializeField] private SceneTitle sceneTitle;


    void Start()
    {
        AudioManager.instance.PlayBGM("temple", 0.95f);

        GameManager.instance.InitMenuScene();

        // シーンタイトルを反映させる
        sceneTitle.SetInformation(sceneName);

        // プレイヤーが初心者か判定を反映させる
        beginnerBoard.SetActive(GameManager.instance.isBeginner);

        //-----
        // 「鬼神」ボタン
        bool unlock = (GameManager.instance.kishin_disabled_flg != 1);
        // Only a flag value of exactly 1 locks the button and shows the cover.
        kishinButton.interactable = unlock;
        kishinLockCover.SetActive(!unlock);

        SetNavigator();
    }

    void OnEnable()
    {
        int treatCounter = 0, reviveCounter = 0;
        CharacterDatabase.IsNeedTemple(out treatCounter, out reviveCounter);

        // 治療通知
        this.treatmentFukidashi.SetActive(treatCounter > 0);
        // The badge text stops at "99", but the real counts still go to the menu. Example: with
        // 120 to treat and 5 to revive, the badges show 99 and 5 and the menu gets 125.
        this.treatmentCount.text = (treatCounter > 99) ? "99" : treatCounter.ToString();

        // 蘇生通知
        this.reviveFukidashi.SetActive(reviveCounter > 0);
        this.reviveCount.text = (reviveCounter > 99) ? "99" : reviveCounter.ToString();

        // The total is recalculated each time the scene is enabled, so the menu count stays
        // current.
        MenuManager.instance.SetTempleCount(treatCounter + reviveCounter);
    }

    public void ChangeSubScene(string sceneName)
    {
        AudioManager.instance.PlayYes();

        GameManager.instance.ChangeSubScene(sceneName);
    }

    // 矢印類を作成する
    private void SetNavigator()
    {
        navigator.SetInformation();
    }
}
