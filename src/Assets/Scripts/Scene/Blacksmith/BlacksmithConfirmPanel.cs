/*
 * Previews training one equipment with one stone: the item before and after, the stone, the
 * success rate, the stone count change and the coin price. SetInformation must run before
 * OnClick_ExecButton, because it stores the equipment, the stone and the price that the exec step
 * uses. Exec checks the player's coins and posts the training request. OnComplete saves the result
 * through ShopDatabase.Training and opens the direct stage with the success flag. Return hides
 * this panel and reopens the stone panel.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Blacksmith
{
	/// <summary>
	/// 極剣確認パネル.
	/// </summary>
	public class BlacksmithConfirmPanel : MonoBehaviour
	{
		[Header("Inspectors")]
		[SerializeField] SubTitle subTitle = null;
		[SerializeField] BlacksmithEquipmentCellButton beforeEquipmentCell = null;
		[SerializeField] BlacksmithEquipmentCellButton afterEquipmentCell = null;
		[SerializeField] StoneCellButton stoneCell = null;
		[SerializeField] Text probabilityText = null;
		[SerializeField] Text useStoneText = null;
		[SerializeField] Text moneyText = null;
	
		[Header("Panel")]
		[SerializeField] BlacksmithStonePanel stonePanel = null;
		[SerializeField] BlacksmithDirectStage directStage = null;


		Equipment equipment = null;
		TrainingStone trainingStone = null;

		int price = 0;		// 鍛錬に必要なお金

		/// <summary>
		/// 開始.
		/// </summary>
		void Start ()
		{
			subTitle.SetInformation ("◆鍛錬　<size=24>鍛錬を実行してください</size>");
		}



		/// <summary>
		/// 鍛冶屋装備パネルの情報表示.
		/// </summary>
		public void SetInformation ( Equipment equipment ,TrainingStone trainingStone )
		{
			this.equipment = equipment;
			this.trainingStone = trainingStone;

			// 装備のパーティインデックス.
			var partyIndex = PartyDatabase.GetPartyIndex ( equipment.trn_character_stack_id);
			Equipment afterEquipment;

			// 鍛錬値.
			int trainingValue = trainingStone.AddFixedValue;
			// A stone whose AddFixedValue is 0 still counts as one step. For example, 0 becomes 1
			// before the after-training preview is computed.
			if (trainingValue == 0) {
				trainingValue = 1;
			}

			// StoneType 1 marks an over-limit stone. It passes the value as the third argument of
			// GetEquipmentTraining instead of the second, and the flags below highlight the
			// training-max row instead of the name and stat rows.
			bool isOverLimitStone = trainingStone.StoneType == 1;

			if (isOverLimitStone) {
				afterEquipment = GoodsDatabase.GetEquipmentTraining (equipment, 0, trainingValue);
			} else {
				afterEquipment = GoodsDatabase.GetEquipmentTraining (equipment, trainingValue, 0);
			}

			// Both preview cells only display data here, so their buttons are removed before they
			// are filled.
			beforeEquipmentCell.DestroyButton ();
			beforeEquipmentCell.SetInformation (equipment, false, partyIndex);

			afterEquipmentCell.DestroyButton ();
			afterEquipmentCell.IsTrainingValue = !isOverLimitStone;
			afterEquipmentCell.IsTrainingParam = !isOverLimitStone;
			afterEquipmentCell.IsTrainingOverLimit = isOverLimitStone;
			afterEquipmentCell.SetInformation (afterEquipment, false, partyIndex);

			stoneCell.SetInformation (trainingStone, 1);
			stoneCell.DestroyButton ();

			// 鍛錬に使うステータス値.
			int statusValue = equipment.training_value;
			if (isOverLimitStone) {
				if(equipment is Weapon){
					statusValue = (equipment as Weapon).max_training_value;
				}else if(equipment is Guard){
					statusValue = (equipment as Guard).max_training_value;
				}
			}

			var mst = GoodsDatabase.GetMstTraining (statusValue);
			// The price is kept in a field because OnClick_ExecButton compares it with the
			// player's coins.
			price = isOverLimitStone ? mst.game_coin_2 : mst.game_coin_1;
			int probability = isOverLimitStone ? mst.success_percent_2 : mst.success_percent;
			probabilityText.text = probability + "％";
			// Shows the count before and after using one stone, so a count of 5 reads "5→4個".
			useStoneText.text = trainingStone.count + "→" + (trainingStone.count - 1) + "個";
			moneyText.text = price.ToCommaFormat ();
		}



		/// <summary>
		/// 開く.
		/// </summary>
		public void Open ()
		{
			gameObject.SetActive (true);
		}



		/// <summary>
		/// 閉じる.
		/// </summary>
		public void Close ()
		{
			gameObject.SetActive (false);
		}



		/// <summary>
		/// 実行のボタンが押された時の処理.
		/// </summary>
		public void OnClick_ExecButton ()
		{
			util.MonoSingleton<AudioManager>.instance.PlayYes ();

			common.Player player = PlayerDatabase.GetPlayerData ();

			// 所持金不足.
			if (player.game_coin < price) {
				util.MonoSingleton<DialogManager>.instance.modalDialog.ErrorMessage ("銭貨が不足しています", string.Empty, false);
				return;
			}

			// UA：鍛冶屋の鍛錬
			util.AnalyticsHelper.Blacksmith( trainingStone.mst_training_stone_id );

			util.MonoSingleton<DialogManager>.instance.waitDialog.Connecting ();

			send.send_Training sendBase = new send.send_Training ( 	trainingStone.mst_training_stone_id,	// 使用する鍛錬済みにこの強化済みの個数分減らす
																	(int)equipment.id,						// 更新対象になる武器ID（冗長のために武器IDを送信してますがサーバ側チェック対象外です)
																	0);

			util.MonoSingleton<HttpManager>.instance.Post ( URL.TRAINING, sendBase, OnComplete );
		}


		/// <summary>
		/// 通信完了時の処理.
		/// </summary>
		void OnComplete (string json)
		{
			Debug.Log(json);

			util.MonoSingleton<DialogManager>.instance.waitDialog.Close ();

			response.response_TrainingTraining res;

			if (!util.ResponseHelper.CheckResponse<response.response_TrainingTraining> (json, out res, util.MonoSingleton<DialogManager>.instance.modalDialog, false, true)) {
				return;
			}

			// If the local save of the result fails, a write error is shown and the direction does
			// not play.
			if (!ShopDatabase.Training (res)) {
				util.MonoSingleton<DialogManager>.instance.modalDialog.ErrorMessage (Dialog.ErrorType.WriteError, false);
				return;
			}

			// Only a status of 1 counts as success; any other value sends the direct stage to its
			// failure message.
			directStage.Open (equipment, trainingStone, res.training_result.status == 1);
		}



		/// <summary>
		/// ボタンが押された時の処理.
		/// </summary>
		public void OnClick_ReturnButton ()
		{
			util.MonoSingleton<AudioManager>.instance.PlayReturn ();

			Close ();

			stonePanel.Open (false);
		}

	}
}
