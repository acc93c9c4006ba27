/*
 * Provides the title-screen options for syncing player data and clearing the cache. The sync
 * buttons close the panel and ask for confirmation. On yes, a normal sync sets the sync flag and
 * starts the game through TitleScene. A full sync also resets the SQLite master data, deletes the
 * stored master version and clears the cache before starting. Cache clear runs at once and then
 * confirms with a message.
 */
using def;
using UnityEngine;
using util;

/// <summary>
/// プレイヤーシステムクラス
/// 同期とキャッシュクリアの機能
/// </summary>
public class TitlePlayerSystemPanel : MonoBehaviour
{
    [Header("Inspector")]

    [SerializeField]
    private TitleScene titleScene;

    /// <summary>
    /// 開始関数
    /// </summary>
    private void Start()
    {
    }

    /// <summary>
    /// プレイヤーシステムパネルを開く
    /// </summary>
    public void Open()
    {
        this.gameObject.SetActive(true);
    }

    /// <summary>
    /// プレイヤーシステムパネルを閉じる
    /// </summary>
    public void Close()
    {
        // Close always plays the "no" sound, so the buttons that call it play it after their "yes"
        // sound.
        AudioManager.instance.PlayNo();
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// 同期ボタン押下コールバック
    /// </summary>
    public void OnClick_SyncButton()
    {
        AudioManager.instance.PlayYes();

        // パネルを閉じる
        this.Close();

        // Only a yes runs the sync. Closing the question does nothing, and the panel stays closed.
        DialogManager.instance.modalDialog.Question("本当に同期を行いますか？"
            + "\n\n<size=26><color=red>【注意】同期をおこなうと全部隊は強制解散となり一番隊にランダムな志士が配置されます"
            + "\n出撃状態・出撃後の帰還状態の場合も同様に"
            + "\n解散されますので、ご注意ください</color></size>", "同期確認", this.Execute_SyncButton);
    }

    /// <summary>
    /// 同期ボタンでゲーム起動
    /// </summary>
    private void Execute_SyncButton()
    {
        // The flag is set before the game starts, so the start sequence sees that a sync was asked
        // for.
        PlayerPrefsHelper.IsPlayerDataSync = true;
        this.titleScene.OnClick_StartButton();
    }

    /// <summary>
    /// 完全同期ボタン押下コールバック
    /// </summary>
    public void OnClick_AllSyncButton()
    {
        AudioManager.instance.PlayYes();

        // パネルを閉じる
        this.Close();

        DialogManager.instance.modalDialog.Question("本当にすべて同期を行いますか？"
            + "\n\n<size=26><color=red>【注意】同期をおこなうと全部隊は強制解散となり一番隊にランダムな志士が配置されます"
            + "\n出撃状態・出撃後の帰還状態の場合も同様に"
            + "\n解散されますので、ご注意ください</color></size>", "同期確認", this.Execute_AllSyncButton);
    }

    /// <summary>
    /// 完全同期ボタンでゲーム起動
    /// </summary>
    private void Execute_AllSyncButton()
    {
        // The order is: sync flag, master database reset, version delete, then cache clear. All of
        // it is done before the game starts.
        PlayerPrefsHelper.IsPlayerDataSync = true;
        // マスターのSQL削除、MstVersion削除
        SqliteManager.Reset();
        Device.DeleteMstVersion();

        // キャッシュクリア
        GameSystem.CacheClear();

        this.titleScene.OnClick_StartButton();
    }

    /// <summary>
    /// キャッシュクリアボタン押下コールバック
    /// </summary>
    public void OnClicK_CacheClearButton()
    {
        AudioManager.instance.PlayYes();

        // The cache is cleared before the panel closes and the confirmation message appears.
        GameSystem.CacheClear();

        // パネルを閉じる
        this.Close();
        DialogManager.instance.modalDialog.Message("キャッシュをクリアしました");
    }
}
