namespace trn
{
	using UnityEngine;

	/// <summary>
	/// 依頼の進行状況（サーバーから受け取るだけでローカルには保存しない）
	/// </summary>
	[System.Serializable]
	public class trn_Quest : TrnBase
	{
		public int		mst_quest_id;				//　依頼のマスター
		public int		clear_flg;					//　依頼の状態 (QuestStatus)

		public trn_Quest()
		{}
	}
}
