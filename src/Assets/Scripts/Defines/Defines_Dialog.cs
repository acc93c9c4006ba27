/*
 * Japanese message strings for dialogs covering shortages, errors, confirmations and sync
 * warnings, gathered as constants on one class.
 */
using UnityEngine;

public class DialogMessage {

    /// <summary>
    /// These are const, so C# copies each value into the calling code at compile time; a change
    /// takes effect only once callers are rebuilt.
    /// </summary>
    public const string LACK_GOLD = "金貨が不足しています";
    public const string LACK_SILVER = "銀貨が不足しています";
    public const string LACK_COIN = "銭貨が不足しています";
    public const string LACK_TEGATA = "通行手形が不足しています";
    public const string LACK_STOCK = "在庫がありません";
    /// <summary>
    /// Some messages embed Unity rich-text tags such as color and size along with \n line breaks.
    /// The text component showing them needs rich text enabled, or the tags appear literally.
    /// </summary>
    public const string LACK_GOLD_PURCHASE
        = "<color=#e7bd2c>金貨</color>が不足しています\n\n購入しますか？";
    public const string ERROR_ASSET_BUNDLE
        = "リソース読み込み中にエラーが発生しました\n以下をお試しください\n\n①アプリを再起動する\n\n②タイトル画面から\n[データ同期]＞[キャッシュクリアを行う]\nを実行する";
    public const string CHANGE_SEASON = "貢献ポイントのシーズンが切り替わりました";
    public const string PRESENT_GET = "贈物を受け取りました";
    public const string ERROR_PRESENT_GET = "贈物を受け取れませんでした";
    public const string ERROR_INPUT_NAME = "入力された文字は不正です";
    public const string ERROR_TABOO_NAME = "使用できない文字が含まれています\n再度入力を行ってください";
    public const string ERROR_INPUT_BIRTH = "入力した誕生日が不正です";
    public const string ERROR_CHANGE_OVER = "引き継ぎIDが違います";
    public const string CHANGE_DATE =
        "日付が変わりました\nタップでタイトル画面へ戻ります";
    public const string ERROR_PURCHASE = "課金処理中にエラーが発生しました";
    public const string ERROR_DUNGEON = "戦場に出撃できませんでした";

    public const string ERROR_SORTIE_TREATMENT
        = "部隊内に軽傷または重傷の志士がいます\n\n治療を行いますか？";
    public const string ERROR_SORTIE_ABNORMAL
        = "部隊内に状態異常の志士がいます\n\n治療を行いますか？";
    public const string ERROR_SORTIE_REVIVE
        = "部隊内に重篤の志士がいます\n\n施術を行いますか？";

    public const string PARTY_REMOVE_EQUIPMENT
        = "部隊内の全志士の全装備解除を行います\n\nよろしいですか？";
    public const string PARTY_BREAK_UP
        = "部隊を解散します\n\nよろしいですか？";
    public const string PARTY_ALL_RESET
        = "部隊内の全志士の全装備解除を行い\n部隊を解散します\n\nよろしいですか？";

    public const string QUESTION_REMOVE_ALLEQUIPMENT
        = "全ての装備を外します\n\nよろしいですか？";

    public const string QUESTION_ALLEQUIPMENT
        = "撃剣耐性＋砲撃耐性の高い順に\n防具と装飾品を装備します\n（他の志士が装備中のものは除く）\n\nよろしいですか？";

    public const string ATTENTION_PLAYER_SYNC
        = "<size=26><color=red>【注意】同期をおこなうと全部隊は強制解散となり一番隊にランダムな志士が配置されます\n出撃状態・出撃後の帰還状態の場合も同様に\n解散されますので、ご注意ください</color></size>";
    /// <summary>
    /// The warning block from ATTENTION_PLAYER_SYNC is repeated word for word here and in
    /// QUESTION_PLAYER_ALL_SYNC, so a wording change must be made in all three constants.
    /// </summary>
    public const string QUESTION_PLAYER_SYNC
        = "本当に同期を行いますか？\n\n<size=26><color=red>【注意】同期をおこなうと全部隊は強制解散となり一番隊にランダムな志士が配置されます\n出撃状態・出撃後の帰還状態の場合も同様に\n解散されますので、ご注意ください</color></size>";
    public const string QUESTION_PLAYER_ALL_SYNC
        = "本当にすべて同期を行いますか？\n\n<size=26><color=red>【注意】同期をおこなうと全部隊は強制解散となり一番隊にランダムな志士が配置されます\n出撃状態・出撃後の帰還状態の場合も同様に\n解散されますので、ご注意ください</color></size>";

    public const string TRAINING_MAX =
        "装備品の鍛錬が最大になりました\n\nタップで装備品選択に戻ります";
    public const string TRAINING_LIMIT =
        "装備品の鍛錬最大が限界になりました\n\nタップで装備品選択に戻ります";
}
