/*
 * Shows a dialog with another player's clan, name and character stats taken from a
 * PracticeRoomDetail, and loads the character portrait from an asset bundle afterwards. Open fills
 * every field, scales the frame in with iTween and, when a master character exists, starts the
 * portrait load that finishes in OnCompleteGetAB. Each button handler records a close status, 1
 * for the exec button and 0 for the close button, and calls Close. Close plays the close tween,
 * and its completion runs OnCompleteClose, which hides the dialog and passes the status to the
 * callback given to Open. Close uses the hash built in Start.
 */
using common;
using def;
using response;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using util;

/// <summary>
/// ユーザー詳細ダイアログ
/// </summary>
public class UserDetailDialog : MonoBehaviour
{
    #region
    //========================================
    //　インスペクタ用変数
    [Header("Inspectors")]
    [SerializeField]
    private GameObject frame;
    [SerializeField]
    private Image charaIcon;
    [SerializeField]
    private Text clanText;
    [SerializeField]
    private Text nameText;
    [SerializeField]
    private Text koukenText;
    [SerializeField]
    private Image charaPort;
    [SerializeField]
    private Image rarityIcon;
    [SerializeField]
    private Text charaNameText;
    [SerializeField]
    private Text charaLevelText;
    [SerializeField]
    private Text hpText;
    [SerializeField]
    private Text strText;
    [SerializeField]
    private Text vitText;
    [SerializeField]
    private Text dexText;
    [SerializeField]
    private Text pieText;
    [SerializeField]
    private Text agiText;
    [SerializeField]
    private Text intText;
    [SerializeField]
    private Text lukText;

    [Header("Sources")]
    [SerializeField]
    private Sprite[] rarityIconSources;

    [Header("Prefabs")]
    [SerializeField]
    private AssetBundleGetter assetBundleGetter;
    //========================================
    #endregion

    /// <summary>
    /// コールバック
    /// </summary>
    Action<int> callback;

    /// <summary>
    /// 閉じる状態
    /// </summary>
    int closeStatus;

    /// <summary>
    /// 閉じるHash
    /// </summary>
    private Hashtable closeAnimeHash;

    /// <summary>
    /// クリックロック
    /// </summary>
    private bool isClickLock;


    //
    // Use this for initialization
    //
    void Start()
    {
        //　閉じる用のハッシュを作っておく
        closeAnimeHash = GameSystem.CLOSE_ANIME_HASH.Clone() as Hashtable;
        // The shared GameSystem hash is cloned before these keys are added, so only this dialog's
        // copy names this object and OnCompleteClose as the tween's completion target.
        closeAnimeHash.Add("oncompletetarget", gameObject);
        closeAnimeHash.Add("oncomplete", "OnCompleteClose");
    }



    /// <summary>
    /// 開く
    /// </summary>
    public void Open(response.PracticeRoomDetail practiceRoomDetail, System.Action<int> callback = null)
    {
        this.callback = callback;

        // クリックロック
        isClickLock = false;

        // Both images are hidden before filling. The portrait stays hidden until OnCompleteGetAB
        // receives a sprite, and for the whole opening when no master character is found.
        charaIcon.enabled = false;
        charaPort.enabled = false;

        // 開く
        gameObject.SetActive(true);

        charaIcon.sprite = AssetBundleKeeper.GetCharaIcon(practiceRoomDetail.character.mst_character_id);
        charaIcon.enabled = true;

        // 情報を格納
        clanText.text = practiceRoomDetail.clan_name;
        nameText.text = practiceRoomDetail.name;

        // マスターキャラ取得
        var mc = CharacterDatabase.GetMasterCharacter(practiceRoomDetail.character.mst_character_id);
        // rare is used as a 1-based index: rare 3 picks rarityIconSources[2]. A value outside 1 to
        // the array length throws.
        if (mc != null)
        {
            // キャラ名
            rarityIcon.sprite = rarityIconSources[mc.rare - 1];
            rarityIcon.enabled = true;
            charaNameText.text = mc.name;
        }
        else
        {
            rarityIcon.enabled = false;
            charaNameText.text = string.Empty;
        }

        // キャラクター
        var c = practiceRoomDetail.character;
        charaLevelText.text = c.level.ToCommaFormat();
        hpText.text = c.hp.ToCommaFormat();
        strText.text = c.str.ToCommaFormat();
        vitText.text = c.vit.ToCommaFormat();
        dexText.text = c.dex.ToCommaFormat();
        pieText.text = c.pie.ToCommaFormat();
        agiText.text = c.agi.ToCommaFormat();
        // @int escapes the C# keyword so it can be used as the field name.
        intText.text = c.@int.ToCommaFormat();
        lukText.text = c.luk.ToCommaFormat();

        // 演出
        frame.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
        // Any running tween on the frame is stopped first, so an unfinished close tween does not
        // run alongside the open tween that grows the frame from 0.01 scale.
        iTween.Stop(frame);
        iTween.ScaleTo(frame, GameSystem.OPEN_ANIME_HASH);

        // Without a master character there is no asset bundle id to load, so the method ends with
        // the portrait hidden.
        if (mc == null)
        {
            return;
        }

        // アセットバンドル
        AssetBundleGetter ag = Instantiate(assetBundleGetter, transform);
        ag.Setup(AssetBundleType.chara_port, mc.asset_bundle_id.ToString(), OnCompleteGetAB);
    }

    /// <summary>
    /// バンドルロード完了
    /// </summary>
    /// <param name="o"></param>
    void OnCompleteGetAB(UnityEngine.Object o)
    {
        // 異常な値
        if (o == null)
        {
            return;
        }
        // オブジェクトがない
        if (charaPort == null)
        {
            // The load completes after Open has returned, so the Image may be destroyed by then;
            // Unity's overloaded == reports a destroyed object as null.
            return;
        }

        // 挿絵
        charaPort.sprite = o as Sprite;
        // If the loaded object is not a Sprite, the as cast assigns a null sprite.
        charaPort.enabled = true;
    }

    /// <summary>
    /// 閉じる
    /// </summary>
    void Close()
    {
        // The lock stops a second click from restarting the close tween while it runs; Open clears
        // it again.
        if (isClickLock)
        {
            return;
        }
        isClickLock = true;

        iTween.Stop(frame);
        iTween.ScaleTo(frame, closeAnimeHash);
    }

    /// <summary>
    /// 閉じ終わり
    /// </summary>
    private void OnCompleteClose()
    {
        gameObject.SetActive(false);
        if (callback != null)
        {
            // The callback receives 1 when the exec button closed the dialog and 0 when the close
            // button did.
            callback(closeStatus);
        }
    }

    #region
    //========================================
    //　インスペクタ用関数
    public void OnClick_ExecButton()
    {
        MonoSingleton<AudioManager>.instance.PlayYes();
        closeStatus = 1;
        
        Close();
    }

    public void OnClick_CloseButton()
    {
        MonoSingleton<AudioManager>.instance.PlayReturn();
        closeStatus = 0;

        Close();
    }

    //========================================
    #endregion
}
