/*
 * Resolves the display name of a reward: three currency types return a fixed label straight away,
 * and the other listed types map to a master table whose name column is looked up by id through
 * SqliteManager.
 */
using UnityEngine;
using System.Data;

/// <summary>
/// 報酬計算クラス
/// </summary>
public class RewardHelper : MonoBehaviour
{
    /// <summary>
    /// 報酬種別からマスタテーブル名を返却する
    /// </summary>
    /// <param name="type">報酬種別</param>
    /// <param name="mst_id">mst_id</param>
    public static string MstName(def.RewardType type, int mst_id = -1)
    {
        string mst_table_name = string.Empty;
        switch (type)
        {
            case def.RewardType.Ticket: mst_table_name = "mst_ticket"; break;
            case def.RewardType.Weapon: mst_table_name = "mst_weapon"; break;
            case def.RewardType.Guard: mst_table_name = "mst_guard"; break;
            case def.RewardType.Accessory: mst_table_name = "mst_accessory"; break;
            case def.RewardType.Item: mst_table_name = "mst_item"; break;
            case def.RewardType.Character: mst_table_name = "mst_character"; break;
            case def.RewardType.DungeonRelease: mst_table_name = "mst_dungeon"; break;
            case def.RewardType.GameCoin: return "銭貨";
            case def.RewardType.QuestRelease: mst_table_name = "mst_quest"; break;
            case def.RewardType.RG: return "金貨";
            case def.RewardType.AdventurePoint: return "銀貨";
            case def.RewardType.TrainingStone: mst_table_name = "mst_training_stone"; break;
            case def.RewardType.Jewel: mst_table_name = "mst_jewel"; break;
			case def.RewardType.Seed: mst_table_name = "mst_seed"; break;
        }
        // Example: Weapon with mst_id 5 builds "select name from mst_weapon where id=5"; when
        // mst_id is omitted the id is -1.
        string sql = string.Format("select name from {0} where id={1}", mst_table_name, mst_id);
        DataTable dt;
        // A failed query and an empty result both give string.Empty, so the caller cannot tell
        // them apart.
        if (!SqliteManager.ExecuteQuery(sql, out dt))
        {
            return string.Empty;
        }

        if (dt.Rows.Count == 0)
        {
            return string.Empty;
        }

        // Only the first row's name is used if several match.
        return dt.Rows[0]["name"].ToString();
    }
}
