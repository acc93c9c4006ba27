/*
 * Shows the selected character's stats, devotion bonuses, growth stars and the seeds in stock, and
 * lets the player pick a seed. Open reads the character ID stored in GameManager and records which
 * stats are at their maximum. It then builds one cell per stocked seed, disabling cells whose
 * effect targets a maxed stat. Picking a seed passes the seed, its effect and the character to the
 * confirm panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using util;
using def;

namespace Devotion {
		/// <summary>
		/// 精進スキル選択画面
		/// </summary>
		public class DevotionSeedSelect : MonoBehaviour
		{
				#region Enum
				/// <summary>
				/// Indexes into textParams. Entries 0 to 8 are level and the base stats, and 9 to
				/// 16 are the added devotion values in the same stat order, so each added entry
				/// sits 8 above its base stat.
				/// </summary>
				private enum StatusParameters
				{
						Level,
						Hp, 		
						Str,	//撃剣
						Vit,	//防御
						Dex,	//銃術
						Pie,	//医術
						Agi,	//俊敏
						Int,	//学識
						Luk,	//命運
						//追加ステ分（数字は全部の上に足す形）
						Hp_Add,
						Str_Add,
						Vit_Add,
						Dex_Add,
						Pie_Add,
						Agi_Add,
						Int_Add,
						Luk_Add,

						Max 		//パラメータ最大数,
				}
				#endregion

				[SerializeField]
				private SubTitle
                subTitle;

				//status
				[SerializeField]
				private GameObject StatusPanel;
				[SerializeField]
				private GameObject StatusPanelParameter;
				[SerializeField]
				private GameObject StatusPanelGrow;
				[SerializeField]
				private Text[] textParams;
				[SerializeField]
				private GameObject NotRequiredText;
				[SerializeField]
				private Image star; 	//☆
				[SerializeField]
				private Image star_dark; 	//☆黒ver
				[SerializeField]
				private GameObject[] statusStarArea;
				[SerializeField]
				private ScrollRect
                scrollRect;
				[SerializeField]
				private Text nameCharacter;
				[SerializeField]
				private Image imageCharacter;

				//pnale
				[SerializeField]
				private DevotionCharacterSelect
                characterSelectPanel;
				[SerializeField]
				private DevotionConfirmPanel
                confirmPanel;

				[Header ("Prefab")]
				[SerializeField]
				public  SeedCellButton
                seedButton;

				private common.Character c;
				//ステータスのMAX値配列
				private bool[] isMaxStatus = new bool[9];
				/// <summary>
				/// Maps a seed effect type to a StatusParameters index: types 1 to 7 go to Str
				/// through Luk (2 to 8), and type 8 goes to Hp (1). For example, type 8 looks up
				/// isMaxStatus[1], which is filled by the stat comparisons in Open.
				/// </summary>
				private int[] changeMstTypeForEnum = new int[]{ 0, 2, 3, 4, 5, 6, 7, 8, 1 };

				void Start ()
				{
						subTitle.SetInformation ("◆精進　<size=24>消費する種を選択してください</size>");
				}

				/// <summary>
				/// 親パネルから開くとき
				/// </summary>
				public void Open ()
				{
						gameObject.SetActive (true);

						StatusPanel.gameObject.SetActive (true);
						c = new common.Character (CharacterDatabase.GetStatus (GameManager.instance.selectBaseCharacter));

						imageCharacter.sprite = AssetBundleKeeper.GetCharaIcon (c);
						nameCharacter.text = c.name;

						// setTextParams resets each colour to normal, so colours from an earlier
						// Open do not carry over.
						setTextParams ((int)StatusParameters.Level, c.level);
						setTextParams ((int)StatusParameters.Hp, c.hp);
						setTextParams ((int)StatusParameters.Str, c.str);
						setTextParams ((int)StatusParameters.Vit, c.vit);
						setTextParams ((int)StatusParameters.Dex, c.dex);
						setTextParams ((int)StatusParameters.Pie, c.pie);
						setTextParams ((int)StatusParameters.Agi, c.agi);
						setTextParams ((int)StatusParameters.Int, c.@int);
						setTextParams ((int)StatusParameters.Luk, c.luk);
		
						//精進追加ステータス
						var devotionData = TempleDatabase.GetDevotionData (c.id);
						//追加ステータスをいったん非表示
						for (int i = (int)StatusParameters.Hp_Add; i < (int)StatusParameters.Max; i++) {
								textParams [i].gameObject.SetActive (false);
						}
						// The added entries were hidden just above. setAddTextParams shows only
						// values above zero and recolours their base stat.
						setAddTextParams ((int)StatusParameters.Hp_Add, devotionData.hp);
						setAddTextParams ((int)StatusParameters.Str_Add, devotionData.str);
						setAddTextParams ((int)StatusParameters.Vit_Add, devotionData.vit);
						setAddTextParams ((int)StatusParameters.Dex_Add, devotionData.dex);
						setAddTextParams ((int)StatusParameters.Pie_Add, devotionData.pie);
						setAddTextParams ((int)StatusParameters.Agi_Add, devotionData.agi);
						setAddTextParams ((int)StatusParameters.Int_Add, devotionData.@int);
						setAddTextParams ((int)StatusParameters.Luk_Add, devotionData.luk);

						for (int i = 1; i <= 8; i++) {
								isMaxStatus [i] = false;
						}
						isMaxStatus [(int)StatusParameters.Hp] = c.hp == c.max_hp;
						isMaxStatus [(int)StatusParameters.Str] = c.str == c.max_str;
						isMaxStatus [(int)StatusParameters.Vit] = c.vit == c.max_vit;
						isMaxStatus [(int)StatusParameters.Dex] = c.dex == c.max_dex;
						isMaxStatus [(int)StatusParameters.Pie] = c.pie == c.max_pie;
						isMaxStatus [(int)StatusParameters.Agi] = c.agi == c.max_agi;
						isMaxStatus [(int)StatusParameters.Int] = c.@int == c.max_int;
						isMaxStatus [(int)StatusParameters.Luk] = c.luk == c.max_luk;
						//カンストテキスト色
						for (int i = 1; i <= 8; i++) {
								// The maxed colour is applied after the added colour, so a stat at
								// its maximum shows as maxed even when it has a devotion bonus.
								if (isMaxStatus [i]) {
										textParams [i].color = GameSystem.COLOR_PARAM_MAX;
								}
						}

						// Growth values in stat order, str to luk, matched to the star areas by
						// position.
						int[] grow = {
								c.str_growth,
								c.vit_growth,
								c.dex_growth,
								c.pie_growth,
								c.agi_growth,
								c.int_growth,
								c.luk_growth
						};
						//星の数分の☆
						for (int i = 0; i < statusStarArea.Length; i++) {
								statusStarArea [i].transform.DestroyChildren ();
								for (int j = 0; j < 5; j++) {
										// A growth of g lights g+1 of the five stars; for example,
										// growth 2 gives three bright stars and two dark ones.
										if (j <= grow [i]) {
												var v = Instantiate (star);
												v.gameObject.SetActive (true);
												v.transform.SetParent (statusStarArea [i].transform, false);
										} else {
												var v = Instantiate (star_dark);
												v.gameObject.SetActive (true);
												v.transform.SetParent (statusStarArea [i].transform, false);
										}
								}
						}
		

						SetSeedNumText (TempleDatabase.GetSeedList ());
				}

				private void setTextParams (int type, int value)
				{
						textParams [type].color = GameSystem.COLOR_PARAM_NORMAL;
						textParams [type].text = value.ToString ();
				}

				private void setAddTextParams (int type, int value)
				{
						// The offset from an added entry to its base entry is 9 - 1 = 8; for
						// example, Str_Add (10) colours Str (2).
						int iMinus = (int)StatusParameters.Hp_Add - (int)StatusParameters.Hp;
						bool isViewActive = (value > 0);
						textParams [type].gameObject.SetActive (isViewActive);
						if (isViewActive) {
								textParams [type - iMinus].color = GameSystem.COLOR_PARAM_ADD;
						}
						textParams [type].text = "(" + value.ToString () + ")";
				}

				public void Close ()
				{
						gameObject.SetActive (false);
				}

				public void SetSeedNumText (List<Seed> seedList)
				{
						// The list is rebuilt from scratch on each call.
						scrollRect.content.DestroyChildren ();

						// The empty-list text shows until at least one seed with stock adds a
						// cell.
						NotRequiredText.SetActive (true);

						foreach (var seed in seedList) {
								//スタックが0の時は処理せず
								if (seed.count == 0) {
										continue;
								}

								var seedCell = scrollRect.content.InstantiateChild<SeedCellButton> (seedButton.gameObject);
								var mse = TempleDatabase.GetSeedEffect (seed.mst_seed_id);
								seedCell.SetInformation (this, seed, mse);

								// A seed whose effect targets a stat already at its maximum cannot
								// be chosen.
								seedCell.Interactable = !isMaxStatus [changeMstTypeForEnum [mse.type]];

								NotRequiredText.SetActive (false);
						}
				}

				/// <summary>
				/// 種ボタン
				/// </summary>
				public void OnClick_SeedButton (SeedCellButton btn)
				{
						AudioManager.instance.PlayYes ();
						// The character read in Open is passed on, so Open must have run before a
						// seed is picked.
						confirmPanel.SetInformation (btn.GetSeed, btn.GetMstSeedEffect, c);

						Close ();
						confirmPanel.Open ();
		
				}

				/// <summary>
				/// もどる
				/// </summary>
				public void OnClick_ReturnButton ()
				{
						AudioManager.instance.PlayReturn ();
						Close ();
						characterSelectPanel.Open ();
				}

				public void OnClick_StatusChange ()
				{
						// Only plays a sound.
						AudioManager.instance.PlaySelect ();
				}
		}
}
