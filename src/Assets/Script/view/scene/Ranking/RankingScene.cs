/*
 * Picks the first panel from GameManager.rankingDungeonSeries: 0 opens the series selection, and
 * any other value opens the ranking list for that series. It then posts a term request and passes
 * the checked response to both panels, whichever one is visible. The return button reopens series
 * selection when the value is 0, and otherwise unloads the Ranking scene.
 */
using UnityEngine;

namespace Ranking
{
	/// <summary>
	/// ランキング画面クラス
	/// </summary>
	public class RankingScene : MonoBehaviour
	{
		[Header("Panels")]
		[SerializeField] DungeonSeriesPanel dungeonSeriesPanel = null;
		[SerializeField] RankingListPanel rankingListPanel = null;



		/// <summary>
		/// 開始
		/// </summary>
		void Start ()
		{
			if(util.MonoSingleton<GameManager>.instance.rankingDungeonSeries == 0){
				dungeonSeriesPanel.Open();
				rankingListPanel.Close();
			}else{
				dungeonSeriesPanel.Close();
				rankingListPanel.Open( util.MonoSingleton<GameManager>.instance.rankingDungeonSeries );
			}
			// The term request is sent on either branch, so both panels can receive the term data
			// later.
			Connect ();
		}



		/// <summary>
		/// 通信を開始する.
		/// </summary>
		void Connect ()
		{
			util.MonoSingleton<DialogManager>.instance.waitDialog.Connecting();

			send.SendBase sendBase = new send.SendBase();

			util.MonoSingleton<HttpManager>.instance.Post ( URL.DUNGEON_RANKING_GET_TERM, sendBase , OnCompleteGetTerm );
		}



		/// <summary>
		/// ランキング集計期間情報取得完了時の処理.
		/// </summary>
		void OnCompleteGetTerm (string json) 
		{
			util.MonoSingleton<DialogManager>.instance.waitDialog.Close ();

			Debug.Log ( json );

			response.response_DungeonRankingGetTerm res;

			// When CheckResponse rejects the JSON, neither panel gets term data.
			if (!util.ResponseHelper.CheckResponse<response.response_DungeonRankingGetTerm>( json, out res, util.MonoSingleton<DialogManager>.instance.modalDialog, false, true)) {
				return;
			}

			dungeonSeriesPanel.SetGetTerm (res);
			rankingListPanel.SetGetTerm (res);

		}



		/// <summary>
		/// ボタンが押された時の処理.
		/// </summary>
		public void OnClick_RankingListReturnButton ()
		{
			// With no preset series the list goes back to series selection, while a preset series
			// leaves the scene entirely.
			if(util.MonoSingleton<GameManager>.instance.rankingDungeonSeries == 0){
				dungeonSeriesPanel.Open();
			}else{
				util.MonoSingleton<GameManager>.instance.UnloadScene ( "Ranking" );
			}
		}

	}
}
