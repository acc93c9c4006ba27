/*
 * Shows a scrollable list of ranking reward cells under a title built from a dungeon series name,
 * opening the frame with a scale-up tween and closing it with a scale-down tween. Open clears and
 * rebuilds the list through CreateData, then activates the object and plays the open tween. The
 * close button passes through a click lock into Close, and when the close tween finishes iTween
 * calls OnCompleteClose, which deactivates the object. Start must have built closeAnimeHash before
 * Close can run.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

namespace Ranking
{
	/// <summary>
	/// ランキング報酬一覧ダイアログ.
	/// </summary>
	public class RankingRewardsDialog : MonoBehaviour
	{
		[Header("Inspectors")]
		[SerializeField] Text titleText = null;
		[SerializeField] ScrollRect scrollRect = null;
		[SerializeField] GameObject frame = null;

		[Header("Prefabs")]
		[SerializeField] RankingRewardCell rankingRewardCell = null;

		// CloseAnimeHash.
		Hashtable closeAnimeHash = null;

		// 連打防止用.
		bool isClickLock = false;


		/// <summary>
		/// 開始.
		/// </summary>
		void Start ()
		{
			// The shared CLOSE_ANIME_HASH is cloned so that the two Add calls below change only
			// this dialog's copy.
			closeAnimeHash = def.GameSystem.CLOSE_ANIME_HASH.Clone () as Hashtable;
			// These two keys make iTween call OnCompleteClose on this gameObject once the
			// scale-down ends, and that call is what hides the dialog.
			closeAnimeHash.Add ( "oncompletetarget", this.gameObject);
			closeAnimeHash.Add ( "oncomplete", "OnCompleteClose");
		}



		/// <summary>
		/// 初期化処理.
		/// </summary>
		public void Open (string dungeon_series_name, response.RankingReward[] rankingRewards)
		{
			// Cleared on every open so the close button works again after the previous close
			// locked it.
			isClickLock = false;

			titleText.text = string.Format("ランキング報酬一覧―{0}", dungeon_series_name);
			CreateData (rankingRewards);

			gameObject.SetActive (true);

			// The frame starts from almost zero scale so the open tween visibly grows it. Stop
			// first cancels any close tween still running on the frame.
			frame.transform.localScale = new Vector3 (0.01f, 0.01f, 0.01f);
			iTween.Stop (frame);
			iTween.ScaleTo (frame,def.GameSystem.OPEN_ANIME_HASH);
		}



		/// <summary>
		/// データ生成.
		/// </summary>
		void CreateData (response.RankingReward[] rankingRewards)
		{
			// 一度リストのデータを初期化する.
			ExtensionTransform.DestroyChildren (scrollRect.content);

			// The old cells were already destroyed, so a null array leaves an empty list rather
			// than stale entries.
			if (rankingRewards == null) {
				return;
			}

			int rankingRewardsLen = rankingRewards.Length;

			for (int i = 0; i < rankingRewardsLen; ++i) {
				// 通常時の処理
				var cell = ExtensionTransform.InstantiateChild<RankingRewardCell> (scrollRect.content, rankingRewardCell.gameObject);
				cell.SetInformation (rankingRewards [i]);
			}
		}




		/// <summary>
		/// ボタンが押された時の処理.
		/// </summary>
		public void OnClick_CloseButton ()
		{
			if (isClickLock) {
				return;
			}

			isClickLock = true;

			util.MonoSingleton<AudioManager>.instance.PlayReturn ();

			Close ();
		}



		/// <summary>
		/// 閉じる処理.
		/// </summary>
		public void Close ()
		{
			iTween.Stop (frame);
			iTween.ScaleTo (frame, closeAnimeHash);		
		}



		/// <summary>
		/// 閉じる演出終了時の処理.
		/// </summary>
		void OnCompleteClose ()
		{
			gameObject.SetActive (false);
		}
	}
}
