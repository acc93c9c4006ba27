/*
 * Confirms the use of one seed on the selected character and shows the success chance, the seed
 * count before and after, and the range the raised stat may reach. On confirmation it sends the
 * devotion request to the server. A valid response has its seed, character and devotion records
 * written to the local database. The code then works out which stat rose and passes the label, old
 * value and new value to the direct stage panel. A failed local write shows an error and stops
 * before the stage opens.
 */
using UnityEngine;
using util;
using UnityEngine.UI;

namespace Devotion {
		public class DevotionConfirmPanel : MonoBehaviour
		{
				[Header ("Inspectors")]
				[SerializeField]
				private SubTitle subTitle;
				[SerializeField]
				private SeedCellButton seedCell;
				[SerializeField]
				private Text probabilityText;
				[SerializeField]
				private Text useSeedText;
				[SerializeField]
				private Text GrowParamName;
				[SerializeField]
				private Text GrowMin;
				[SerializeField]
				private Text GrowMax;

				[Header ("Panel")]
				[SerializeField]
				private DevotionSeedSelect seedSelectPanel;
				[SerializeField]
				private DevotionDirectStage DevotionDirectStage;

				/// <summary>
				/// Set in SetInformation and read by OnClick_SeedButton, so SetInformation must run
				/// before the use button is pressed.
				/// </summary>
				private Seed seed;

				void Start ()
				{
						subTitle.SetInformation ("◆精進　<size=24>種を使い志士の能力値を上昇させます</size>");
				}

				public void SetInformation (Seed seed, mst.mst_SeedEffect mse, common.Character c)
				{
						// The three arrays are indexed by the seed effect type, 1 to 8; slot 0 is
						// filler so that type values map directly to slots.
						string[] names = { string.Empty, "撃剣", "防御", "銃術", "医術", "俊敏", "学識", "命運", "体力" };
						int[] values = { 0, c.str, c.vit, c.dex, c.pie, c.agi, c.@int, c.luk, c.hp };
						int[] maxValues = { 0, c.max_str, c.max_vit, c.max_dex, c.max_pie, c.max_agi, c.max_int, c.max_luk, c.max_hp };

						this.seed = seed; 		//必要不可欠
						GrowParamName.text = names [mse.type];
						// With no base panel the cell's click does nothing, and DestroyButton then
						// turns it into a display-only cell.
						seedCell.SetInformation (null, seed, mse); 		//スタックのやつ
						seedCell.DestroyButton ();
						probabilityText.text = seed.success_percent + "％";
						useSeedText.text = seed.count + "→" + (seed.count - 1) + "個";

						//表示名取り出し
						int min = 0;
						// max ends as the highest k-1 for which value_k is positive, and min as
						// the lowest. If none is positive, both stay 0.
						int max = 0;
						if (mse.value_1 > 0) {
								max = 0; 		//スターが1つ
						}
						if (mse.value_2 > 0) {
								max = 1; 		//スターが2つ
						}
						if (mse.value_3 > 0) {
								max = 2;
						}
						if (mse.value_4 > 0) {
								max = 3;
						}
						if (mse.value_5 > 0) {
								max = 4;
						}
						if (mse.value_5 > 0) {
								min = 4;
						}
						if (mse.value_4 > 0) {
								min = 3;
						}
						if (mse.value_3 > 0) {
								min = 2;
						}
						if (mse.value_2 > 0) {
								min = 1;
						}
						if (mse.value_1 > 0) {
								min = 0;
						}

						// Example: if value_2 and value_4 are positive, min is 1 and max is 3.
						// With initial_value 2 and rise 3 these become 5 and 11, and on a current
						// stat of 40 the range shows 45 to 51, each capped at the stat's maximum.
						min = mse.initial_value + (mse.rise * min);
						max = mse.initial_value + (mse.rise * max);
						min += values [mse.type];
						max += values [mse.type];
						if (min > maxValues [mse.type])
								min = maxValues [mse.type];
						if (max > maxValues [mse.type])
								max = maxValues [mse.type];

						GrowMin.text = min.ToString ();
						GrowMax.text = max.ToString ();
				}

				public void Open ()
				{
						gameObject.SetActive (true);
				}

				public void Close ()
				{
						gameObject.SetActive (false);
				}

				/// <summary>
				/// 種ボタン
				/// 使う
				/// </summary>
				public void OnClick_SeedButton ()
				{
						// The request is sent only when the seed count is above zero; otherwise a
						// message names the missing seed.
						AudioManager.instance.PlayYes ();
						//ボタンが押されたら以下を実行

						if (seed.count > 0) {
								AnalyticsHelper.Devotion (seed.mst_seed_id);
								DialogManager.instance.waitDialog.Connecting ();
								//検査を通った場合のみ精進処理
								var sd = new send.send_Devotion (GameManager.instance.selectBaseCharacter, seed.mst_seed_id);
								// The server receives the character stored by the character
								// selection panel and the seed's master ID.
								HttpManager.instance.Post<send.send_Devotion> (URL.DEVOTION_DEVOTE, sd, DevotionCallback);
						} else {
								DialogManager.instance.modalDialog.Message (seed.name + "が足りません" + System.Environment.NewLine + "精進できません", string.Empty, null);
						}
				}

				/// <summary>
				/// 精進レスポンス
				/// </summary>
				/// <param name="json">Json.</param>
				private void DevotionCallback (string json)
				{
						// The wait dialog opened before the request is closed before any check, so
						// an error never leaves it showing.
						DialogManager.instance.waitDialog.Close ();

						response.response_Devotion rd;
						if (!ResponseHelper.CheckResponse<response.response_Devotion> ( json, out rd, DialogManager.instance.modalDialog )) {
								return;
						}

						// Nothing is shown when the response has no devotion_result key.
						if (json.IndexOf ("\"devotion_result\"") >= 0) {
								var characterData = CharacterDatabase.GetStatus (GameManager.instance.selectBaseCharacter);
								var c = new common.Character (characterData);

								// Old values are read from the local database before it is
								// updated, so they can be compared with the returned stack.
								int old_hp = c.hp;
								int old_str = c.str;
								int old_dex = c.dex;
								int old_vit = c.vit;
								int old_pie = c.pie;
								int old_int = c.@int;
								int old_agi = c.agi;
								int old_luk = c.luk;
								string label = null;
								int before = 0;
								int after = 0;

								//精進成功
								if (rd.devotion_result.status == "1") {
										if (!updateSeedStack (rd.trn_seed_stack)) {
												//database error
												DialogManager.instance.modalDialog.ErrorMessage (Dialog.ErrorType.WriteError);
												return;
										}

										// Only the first updated character record is used, both
										// for the write and for the comparison.
										var trnCharaStack = rd.trn_character_stack.update [0];
										if (!trnCharaStack.UpdateDatabase ()) {
												DialogManager.instance.modalDialog.ErrorMessage (Dialog.ErrorType.WriteError);
												return;
										}
		

										//精進したステを更新する
										if (!updateDevotionStack (rd.trn_devotion)) {
												//database error
												DialogManager.instance.modalDialog.ErrorMessage (Dialog.ErrorType.WriteError);
												return;
										}

										// Each stat that rose overwrites label, before and after.
										// When several rose, the last one in the order HP, str,
										// vit, dex, pie, agi, int, luk is shown.
										if (old_hp < trnCharaStack.hp) {
												label = "HP";
												before = old_hp;
												after = trnCharaStack.hp;
										}

										if (old_str < trnCharaStack.str) {
												label = "撃剣";
												before = old_str;
												after = trnCharaStack.str;
										}

										if (old_vit < trnCharaStack.vit) {
												label = "防御";
												before = old_vit;
												after = trnCharaStack.vit;
										}

										if (old_dex < trnCharaStack.dex) {
												label = "銃術";
												before = old_dex;
												after = trnCharaStack.dex;
										}

										if (old_pie < trnCharaStack.pie) {
												label = "医術";
												before = old_pie;
												after = trnCharaStack.pie;
										}

										if (old_agi < trnCharaStack.agi) {
												label = "俊敏";
												before = old_agi;
												after = trnCharaStack.agi;
										}

										if (old_int < trnCharaStack.@int) {
												label = "学識";
												before = old_int;
												after = trnCharaStack.@int;
										}

										if (old_luk < trnCharaStack.luk) {
												label = "命運";
												before = old_luk;
												after = trnCharaStack.luk;
										}
								} else if (rd.devotion_result.status == "2") {
										// Status 2 only updates the seed stock. The label stays
										// null and before and after stay 0, which the result panel
										// shows as a failure.
										if (!updateSeedStack (rd.trn_seed_stack)) {
												//database error
												DialogManager.instance.modalDialog.ErrorMessage (Dialog.ErrorType.WriteError);
												return;
										}
								}

								// This is reached for any status. When no stat increased, before
								// equals after.
								DevotionDirectStage.Open (label, before, after);
						}
				}

				/// <summary>
				/// 精進したステを更新する
				/// </summary>
				private bool updateDevotionStack (response.DevotionStack ds)
				{
						// Returns false at the first failing step and skips the steps after it.
						if (!TrnManager.Insert (ds.add)) {
								return false;
						}
						if (!TrnManager.Upsert (ds.update)) {
								return false;
						}
						//消すものなし
						return true;
				}

				/// <summary>
				/// 使った種を更新する
				/// </summary>
				private bool updateSeedStack (response.SeedStack ss)
				{
						// Applies the added, updated and deleted seed records in that order,
						// stopping at the first failure.
						if (!TrnManager.Insert (ss.add)) {
								return false;
						}
						if (!TrnManager.Update (ss.update)) {
								return false;
						}
						if (!TrnManager.Delete (ss.delete)) {
								return false;
						}
						return true;
				}

				/// <summary>
				/// もどる
				/// </summary>
				public void OnClick_ReturnButton ()
				{
						AudioManager.instance.PlayReturn ();
						Close ();
						// The seed selection panel is reactivated directly, so its Open does not
						// run again and its displayed stats stay as they were.
						seedSelectPanel.gameObject.SetActive (true);
				}
		}
}
