/*
 * Builds the quest list by pairing each quest state sent by the server with its mst_quest row,
 * using one query per quest, and passes quest rewards on to RewardDatabase.Reward.
 */
using System.Collections.Generic;
using System.Data;
using trn;

/// <summary>
/// クエスト（依頼）のDB関係のクラス
/// クエストの状態はサーバーから受け取り、メモリ上だけで持つ（trn_quest のテーブルはない）
/// </summary>
public class QuestDatabase
{
    /// <summary>
    /// 受け取ったクエスト一覧にマスターの情報を付けて返す
    /// </summary>
    /// <param name="rqi">クエスト一覧取得のレスポンス</param>
    /// <returns>クエスト一覧（マスターにないクエストは含まない）</returns>
    public static List<common.Quest> GetQuestList(response.response_QuestInquire rqi)
    {
        var list = new List<common.Quest>();
        if (rqi == null || rqi.trn_quest == null)
        {
            return list;
        }

        foreach (trn_Quest trn_quest in rqi.trn_quest)
        {
            // The server's clear_flg is written into the select as a literal column named
            // clear_flag, so one row carries both the master columns and the player's clear state
            // for common.Quest.
            var query = string.Format(
                "select id as mst_quest_id, title, description, reward_text, {1} as clear_flag, open_type, icon\n" +
                "  from mst_quest where id={0};",
                trn_quest.mst_quest_id, trn_quest.clear_flg);

            DataTable dataTable;
            if (!SqliteManager.ExecuteQuery(query, out dataTable))
            {
                // A failed query, or a quest id missing from mst_quest, skips only that quest
                // instead of ending the whole list.
                continue;
            }
            if (dataTable.Rows.Count == 0)
            {
                continue;
            }
            list.Add(new common.Quest(dataTable.Rows[0]));
        }

        return list;
    }

    /// <summary>
    /// クエスト報酬をDBに反映する
    /// </summary>
    /// <param name="reward">報酬</param>
    public static bool Reward(response.Reward reward)
    {
        return RewardDatabase.Reward(reward);
    }
}
