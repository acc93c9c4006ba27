/*
 * Fills one ranking row with rank, player name and contribution points, used both for top entries
 * and for the player's own row.
 */
using UnityEngine;
using UnityEngine.UI;
using response;

/// <summary>
/// ランキングのリストボタン
/// </summary>
public class RankingCellButton : MonoBehaviour
{
    [HeaderAttribute("Inspectors")]
    /// <summary>
    /// 枠の色
    /// </summary>
    [SerializeField]
    private Image bg;

    /// <summary>
    /// 順位
    /// </summary>
    [SerializeField]
    private Text rankText;

    /// <summary>
    /// プレイヤー名
    /// </summary>
    [SerializeField]
    private Text nameText;

    /// <summary>
    /// 貢献ポイント
    /// </summary>
    [SerializeField]
    private Text koukenText;

    void Start()
    {
    }

    /// <summary>
    /// ランキングの情報をセットします
    /// </summary>
    /// <param name="rankingInfo">ランキング情報</param>
    /// <param name="isMe">自分がランキング情報かどうか</param>
    public void SetInformation(RankingInfo rankingInfo, bool isMe = false)
    {
        // A null entry clears all three texts through Reset, so no old values remain.
        if (rankingInfo == null)
        {
            Reset();
            return;
        }
        rankText.text = rankingInfo.rank.ToCommaFormat() + "位";
        nameText.text = rankingInfo.name;
        koukenText.text = rankingInfo.kouken_point.ToCommaFormat();
    }

    /// <summary>
    /// Used for the own row when the player has no entry. The rank reads 不参加 and the points read 0,
    /// with the local player's name, or an empty name when no player data is found.
    /// </summary>
    public void SetNotJoin()
    {
        common.Player p = PlayerDatabase.GetPlayerData();

        rankText.text = "不参加";
        nameText.text = p != null ? p.name : string.Empty;
        koukenText.text = "0";
    }

    /// <summary>
    /// リセット
    /// </summary>
    public void Reset()
    {
        rankText.text = string.Empty;
        nameText.text = string.Empty;
        koukenText.text = string.Empty;
    }
}
