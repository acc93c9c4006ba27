/*
 * Sets up the shop menu scene. Awake asks GameManager to prepare the menu scene. Start plays the
 * shop BGM, sets the scene title, unlocks buttons and sets the navigator. The blacksmith and
 * enchant buttons depend on the series id of the latest open normal dungeon, and the photo button
 * depends on a PlayerPrefsHelper flag. Each locked button is made non-interactable and its cover
 * object is shown. Button handlers either switch to a sub scene through GameManager or spawn the
 * photo canvas from Resources.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopScene : MonoBehaviour
{
    // インスペクタ変数
    [SerializeField]
    SceneTitle sceneTitle;    // シーンを示す名前
    [SerializeField]
    common.Navigator navigator;
    [SerializeField]
    Button blacksmithButton;	//鍛冶屋Button
    [SerializeField]
    GameObject blacksmithLockCover;	//鍛冶屋が未でダンジョンを解放した場合の蓋
    [SerializeField]
    Button enchantButton;	//精錬Button
    [SerializeField]
    GameObject enchantLockCover;	//精錬が未でストーリーを解放した場合の蓋
    [SerializeField]
    Button photoButton;	//写真 Button
    [SerializeField]
    GameObject photoLockCover;

    void Awake()
    {
        util.MonoSingleton<GameManager>.instance.InitMenuScene();

    }

    /// <summary>
    /// 初期化
    /// </summary>
    void Start()
    {
        util.MonoSingleton<AudioManager>.instance.PlayBGM("shop", 0.95f);

        //シーンタイトルを設定
        sceneTitle.SetInformation("職人町");

        ////鍛冶屋と精錬屋の解放条件
        int dungeonId;
        int seriesId;
        DungeonDatabase.GetOepnLatestNormalDungeon(out dungeonId, out seriesId);
        // Both thresholds are checked against the same series id: at 1035, for example, the
        // blacksmith opens and enchant stays locked.
        bool isRelease_blacksmith = seriesId >= 1031;
        bool isRelease_enchant = seriesId >= 1041;
        blacksmithButton.interactable = isRelease_blacksmith;
        blacksmithLockCover.SetActive(!isRelease_blacksmith);
        enchantButton.interactable = isRelease_enchant;
        enchantLockCover.SetActive(!isRelease_enchant);

        //写真スポットの解放
        bool isEnabled = PlayerPrefsHelper.IsPhotoEnabled;
        photoButton.interactable = isEnabled;
        photoLockCover.SetActive(!isEnabled);
        //nvigatorの設定
        SetNavigator();
    }

    /// <summary>
    /// サブシーンに切り替え
    /// </summary>
    /// <param name="sceneName">Scene name.</param>
    public void ChangeSubScene(string sceneName){
        util.MonoSingleton<AudioManager>.instance.PlayYes();
        util.MonoSingleton<GameManager>.instance.ChangeSubScene(sceneName);
    }
    private void SetNavigator(){

        //Navigatorの設定
        navigator.SetInformation();
    }

    /// <summary>
    /// 写真 Button 
    /// </summary>
    public void OnClickPhotoButton()
    {
        // Unity names an instantiated copy with a (Clone) suffix, and Find only sees active
        // objects, so a canvas already open from an earlier tap makes this return early.
        GameObject PhotoCanvas = GameObject.Find("PhotoCanvas(Clone)");
        //ソッコでもう1回押すなら何もしない
        if (PhotoCanvas != null)
        {
            return;
        }

        // If the PhotoCanvas resource is missing, Load returns null and the tap does nothing.
        GameObject obj = Resources.Load("PhotoCanvas") as GameObject;
        if (obj == null)
        {
            return;
        }

        GameObject ins = GameObject.Instantiate(obj);
        ins.gameObject.SetActive(true);

    }
}
