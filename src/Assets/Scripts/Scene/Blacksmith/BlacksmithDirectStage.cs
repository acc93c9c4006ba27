/*
 * Shows the training direction and, when it ends or is skipped, closes it. On success it opens the
 * success dialog; on failure it shows a message whose close callback hides the confirm panel and
 * reopens the stone panel. Open records the time, and skip clicks are ignored for SKIP_VALID_TIME
 * seconds afterward.
 */
using UnityEngine;

namespace Blacksmith
{
	/// <summary>
	/// 演出ステージ.
	/// </summary>
	public class BlacksmithDirectStage : MonoBehaviour
	{
		const float SKIP_VALID_TIME = 0.5f;			// スキップが可能になるまでの時間.
	
		[SerializeField] GameObject DirectStage;
		[SerializeField] BlacksmithStonePanel stonePanel;
		[SerializeField] BlacksmithConfirmPanel confirmPanel;
		[SerializeField] BlacksmithSuccessDialog successDialog;
		[SerializeField] ClickCallback clickCallback;

		Equipment equipment = null;
		TrainingStone trainingStone = null;

		bool isSuccess;
		float keepTime;				// 演出が開いた時間.

		/// <summary>
		/// 開始.
		/// </summary>
		void Start ()
		{
			clickCallback.SetCallback (OnClickSkip);
		}
		
		/// <summary>
		/// 演出をスキップする.
		/// 一定時間は無視する.
		/// </summary>
		void OnClickSkip(){
			// For example, after Open at 10.0 s a click at 10.3 s is ignored and a click at 10.6 s
			// ends the direction.
			if(Time.time - keepTime < SKIP_VALID_TIME) {
				return;
			}

			AnimationEnd ();
		}

		/// <summary>
		/// 開く.
		/// </summary>
		public void Open ( Equipment equipment ,TrainingStone trainingStone ,bool isSuccess = true)
		{
			this.equipment = equipment;
			this.trainingStone = trainingStone;
			this.isSuccess = isSuccess;
			keepTime = Time.time;

			DirectStage.SetActive (true);
		}

		/// <summary>
		/// 閉じる.
		/// </summary>
		public void Close ()
		{
			DirectStage.SetActive (false);
		}

		/// <summary>
		/// アニメーションが終わった時.
		/// </summary>
		public void AnimationEnd ()
		{
			Close ();

			if ( isSuccess ) {
				successDialog.Open (equipment, trainingStone);
			} else {
				util.MonoSingleton<DialogManager>.instance.modalDialog.Message ("鍛錬に失敗しました", "鍛錬失敗", OnCloseDialog);
			}
		}

		/// <summary>
		/// ダイアログを閉じる.
		/// </summary>
		/// <param name="n">N.</param>
		void OnCloseDialog (int n )
		{
			// After a failed training, the flow returns past the confirm panel straight to the
			// stone panel, opened with true.
			Close ();
			confirmPanel.Close ();
			stonePanel.Open (true);
		}

	}
}
