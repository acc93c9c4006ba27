/*
 * Runs the capture screen, showing pending capture rows from the local database one at a time by
 * index miCuptureId. For the current row, setCuptureData builds a character from master data,
 * fills the name, rarity, growth stars and portrait, and enables only the choice buttons whose row
 * value is non-zero. A choice is posted to the server, and CaptureCallback stores any gained
 * character or goods locally. It then deletes the row, advances the index and passes a message to
 * CaptureAnimationPanel, whose dialog callback loads the next row. Cancelling deletes and skips
 * the row, and running out of rows returns to MyPage.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// 捕縛画面のクラス
/// </summary> 
public class CaptureScene : MonoBehaviour
{
	#region EditInspector
	[Header ("Inspector")]
	[SerializeField] Text messageText;
	[SerializeField] Text nameText; // キャラ名テキスト
	[SerializeField] Sprite [] characterRarityIconSprite; // レアリティアイコン画像
	[SerializeField] Image characterImage; // キャラ画像
	[SerializeField] Image imgRarityCharacter; // キャラのレアリティ画像
	[SerializeField] Image star; // キャラのステータスの点の星画像
	[SerializeField] Image star_dark; // キャラのステータスの点のない星画像
	[SerializeField] GameObject [] statusStarArea; // 0なら無し、1～5ならその数だけ４隅に星を表示する.
	[SerializeField] Sprite[] hobakuIcons;
	[SerializeField] Image sengiIcon;
	[SerializeField] Image kaijuIcon;
	[SerializeField] Image shakuhouIcon;
	[SerializeField] GameObject captureUpIcon;
	[SerializeField] Button sengiButton;
	[SerializeField] Button kaijuButton;
	[SerializeField] Button shakuhouButton;

	[Header ("Panel")]
	[SerializeField] GameObject selectPanel; // 選択肢表示用のゲームオブジェクト
	[SerializeField] GameObject buttonLayout; // 選択肢表示用のゲームオブジェクト
	[SerializeField] GameObject cancelButton; // モドルボタン
	[SerializeField] CaptureAnimationPanel animationPanel;
	[SerializeField] CharaSkillDialog charaSkillDialog;

	[Header ("Prefab")]
	[SerializeField] public AssetBundleGetter assetBundleGetter;

	#endregion  EditInspector
	
	// モンスター捕縛データ
	List < local.local_capture_characters > mLccs;	// モンスター捕縛テーブル
	/// <summary>
	/// Index into mLccs of the row on screen. It only grows, and reaching mLccs.Count ends the
	/// scene.
	/// </summary>
	int miCuptureId;
	/// <summary>
	/// Character built for the current row; OnClick_CharaSkill also uses it.
	/// </summary>
	common.Character character;

	// ------------------------------------------------------

	void Start()
	{
		// 捕縛キャラクター一覧情報取得	
		mLccs = local.local_capture_characters.GetDatabaseList();
		miCuptureId = 0;
		// A null list goes straight back to MyPage, and an empty list does the same through
		// setCuptureData.
		if( mLccs == null )
		{
			ChangeScene( "MyPage" );
			return;
		}

		setCuptureData();

	} // Start()
	
	/// <summary>
	/// キャラクター情報を表示する.
	/// </summary>
	/// <param name="c">キャラクター情報をセットする.</param>
	public void SetInformation ( common.Character c )
	{
		nameText.text = c.name;
		// rare is 1-based: rarity 3 uses characterRarityIconSprite[2].
		imgRarityCharacter.sprite = characterRarityIconSprite [ c.rare - 1 ];

		// The portrait loads asynchronously, and the animation panel is shown only once
		// OnCompleteGetAB receives a sprite.
		AssetBundleGetter getter = Instantiate ( assetBundleGetter, transform );
		getter.Setup( def.AssetBundleType.chara_port, c.asset_bundle_id.ToString(), OnCompleteGetAB );

		// 基本ステータス（生命...思考）（0...5) 0なら無し、1～5ならその数だけ４隅に星を表示する.
		int [] status = new int []
		{
			c.vit_growth,
			c.str_growth,
			c.pie_growth,
			c.dex_growth,
			c.int_growth,
			c.agi_growth,
			c.luk_growth
		};

		// Entry i of statusStarArea shows status[i], in the order vit, str, pie, dex, int, agi,
		// luk.
		for ( int i = 0; i < statusStarArea.Length; i++ )
		{
			// Old stars are cleared first so that a new row does not add to the previous
			// character's stars.
			statusStarArea [ i ].transform.DestroyChildren();

			for ( int j = 0; j < 5; j++ )
			{
				// Each area always gets five stars. A growth of 3 gives three lit and two dark
				// stars, and any value of 5 or more gives five lit stars.
				if ( j < status [ i ] )
				{
					Image addStar = Instantiate ( star );
					addStar.gameObject.SetActive( true );
					addStar.transform.SetParent ( statusStarArea [ i ].transform, false );
				}
				else
				{
					Image addStar = Instantiate ( star_dark );
					addStar.gameObject.SetActive( true );
					addStar.transform.SetParent ( statusStarArea [ i ].transform, false );
				}
			}
		}
	}

	/// <summary>
	/// アセットバンドル取得完了.
	/// </summary>
	/// <param name="o">O.</param>
	private void OnCompleteGetAB ( UnityEngine.Object o )
	{
		// A null result leaves the portrait hidden and the animation panel inactive.
		if ( o == null )
		{
			return;
		}

		characterImage.sprite = o as Sprite;
		characterImage.enabled = true;

		animationPanel.gameObject.SetActive( true );
	}

	public bool setCuptureData()
	{
		// Past the last row the scene returns to MyPage, and false tells callers not to reset the
		// choice UI.
		if( mLccs.Count <= miCuptureId )
		{
			ChangeScene( "MyPage" );
			return false;
		}

		int mst_character_id = mLccs[ miCuptureId ].mst_character_id;
		mst.mst_Character mst_character = CharacterDatabase.GetMstCharacterData(mst_character_id);
		character = new common.Character(mst_character);

		SetInformation( character );

		messageText.text = mLccs[ miCuptureId ].message;

		// The row's sengi, kaiju and shakuhou values index hobakuIcons; a value of 0 also disables
		// that choice below.
		sengiIcon.sprite = hobakuIcons[mLccs[ miCuptureId ].sengi];
		kaijuIcon.sprite = hobakuIcons[mLccs[ miCuptureId ].kaiju];
		shakuhouIcon.sprite = hobakuIcons[mLccs[ miCuptureId ].shakuhou];

		// All three buttons are re-enabled first, because the previous row may have disabled some.
		sengiButton.interactable = true;
		kaijuButton.interactable = true;
		shakuhouButton.interactable = true;

		if( mLccs[ miCuptureId ].sengi == 0 ) sengiButton.interactable = false;
		if( mLccs[ miCuptureId ].kaiju == 0 ) kaijuButton.interactable = false;
		if( mLccs[ miCuptureId ].shakuhou == 0 ) shakuhouButton.interactable = false;

		// The boost icon shows only when boost is greater than 1.
		if( mLccs[ miCuptureId ].boost > 1 ) captureUpIcon.SetActive(true);
		else                                 captureUpIcon.SetActive(false); 

		return true;
	}

	public void OnClick_Capture( string selection )
	{
		AudioManager.instance.PlayYes();
		// Hiding the choices and the cancel button blocks a second request while this one is
		// pending. CaptureCloseCallback or QuestionYesCallback shows them again.
		buttonLayout.SetActive( false );
		cancelButton.SetActive( false );

		captureUpIcon.SetActive(false);

		// 選択肢を送る
		animationPanel.setSelection( int.Parse( selection ) );


		DialogManager.instance.waitDialog.Connecting();
		// Sends the row id with the raw selection string; the same string was parsed to an int for
		// the animation panel.
		HttpManager.instance.Post< send.send_Capture > ( URL.HOBAKU, new send.send_Capture( mLccs[ miCuptureId ].id, selection ), CaptureCallback );
	}

	public void CaptureCallback ( string data )
	{
		DialogManager.instance.waitDialog.Close();

		// An empty reply, or one without a hobaku_result key, falls through to the connection
		// error at the end.
		if ( !string.IsNullOrEmpty ( data ) )
		{
			response.response_Hobaku result;
			// When CheckResponse fails, the method returns at once and skips the connection error
			// below; the modal dialog is handed to CheckResponse.
			if ( !util.ResponseHelper.CheckResponse < response.response_Hobaku > ( data, out result, DialogManager.instance.modalDialog ) ) return;

			bool reward = false;
			bool capture = false;

			// The raw text is searched for the key, so the result branch runs only when the reply
			// contains hobaku_result.
			if( data.IndexOf("\"hobaku_result\"") >= 0 )
			{
				string message = string.Empty;

				// A non-empty character_stack means the character joined; otherwise the reward
				// branch runs.
				if( result.hobaku_result.achievement != null && result.hobaku_result.achievement.character_stack != null && result.hobaku_result.achievement.character_stack.Length > 0 )
				{
					foreach( trn.trn_CharacterStack tcs in result.hobaku_result.achievement.character_stack )
					{
						// 次のレベルに必要な経験値がnullならLv.2の設定にする
						if( tcs.next_exp == null )
						{
							// A missing next_exp is filled with the level 2 experience from
							// TempleDatabase before saving.
							tcs.next_exp = TempleDatabase.GetLevelData( 2 ).Exp.ToString();
						}

						if ( !tcs.InsertDatabase() )
						{
							// Any failed local write shows a write error and returns, so the row
							// is not deleted and the index stays where it is; writes made before
							// it remain stored.
							DialogManager.instance.modalDialog.ErrorMessage( Dialog.ErrorType.WriteError, true, null );
							return;
						}
					}

					foreach( trn.trn_PlayerUnit tpu in result.hobaku_result.achievement.trn_player_unit )
					{
						if ( !tpu.InsertDatabase() )
						{
							DialogManager.instance.modalDialog.ErrorMessage( Dialog.ErrorType.WriteError, true, null );
							return;
						}
					}

					if ( result.hobaku_result.trn_character_book != null && !result.hobaku_result.trn_character_book.InsertDatabase() )
					{
						DialogManager.instance.modalDialog.ErrorMessage( Dialog.ErrorType.WriteError, true, null );
						return;
					}

					// For a character named X the dialog shows X, a line break, then the joined
					// text.
					message = result.hobaku_result.name + "\nが仲間になった";
					capture = true;
					reward = true;
				}
				else
				{
					// free_rg and adventure_point are read only when game_coin is non-null. Each
					// positive amount overwrites message, so with game_coin 100 and free_rg 5 only
					// the free_rg line remains.
					if( result.hobaku_result.move_player_data.game_coin != null )
					{
						if( int.Parse( result.hobaku_result.move_player_data.game_coin ) > 0 )
						{
							int coin = int.Parse( result.hobaku_result.move_player_data.game_coin );
							// ToHtmlStringRGBA gives eight hex digits, which form a rich-text
							// color tag around the amount.
							message = "<color=#" + ColorUtility.ToHtmlStringRGBA(
								def.GameSystem.GetCoinColor( def.CoinType.game_coin ) ) + ">銭" + coin + "</color>";
						}

						if( int.Parse( result.hobaku_result.move_player_data.free_rg ) > 0 )
						{
							int coin = int.Parse( result.hobaku_result.move_player_data.free_rg );
							message = "<color=#" + ColorUtility.ToHtmlStringRGBA(
								def.GameSystem.GetCoinColor( def.CoinType.rg ) ) + ">金" + coin + "</color>";
						}

						if( int.Parse( result.hobaku_result.move_player_data.adventure_point ) > 0 )
						{
							int coin = int.Parse( result.hobaku_result.move_player_data.adventure_point );
							message = "<color=#" + ColorUtility.ToHtmlStringRGBA(
								def.GameSystem.GetCoinColor( def.CoinType.adventure_point ) ) + ">銀" + coin + "</color>";
						}
						// This suffix is added whenever game_coin is non-null, even if every
						// amount is zero.
						message += "を受け取った\n";
						reward = true;
					}

                    // Each goods stack is saved first, and then its master name is appended to
                    // message as its own line.
                    if (result.hobaku_result.achievement != null)
					{
						if( result.hobaku_result.achievement.guard_stack != null )
						{
							foreach( trn.trn_GuardStack tgs in result.hobaku_result.achievement.guard_stack )
							{
								if ( !tgs.InsertDatabase() )
								{
									DialogManager.instance.modalDialog.ErrorMessage( Dialog.ErrorType.WriteError, true, null );
									return;
								}

								message += GoodsDatabase.GetMstGoodsStatus(tgs.mst_guard_id, def.GoodsType.Guard).name + "を受け取った\n";
								reward = true;
							}
						}

						if( result.hobaku_result.achievement.accessory_stack != null )
						{
							foreach( trn.trn_AccessoryStack tas in result.hobaku_result.achievement.accessory_stack )
							{
								if ( !tas.InsertDatabase() )
								{
									DialogManager.instance.modalDialog.ErrorMessage( Dialog.ErrorType.WriteError, true, null );
									return;
								}

								message += GoodsDatabase.GetMstGoodsStatus(tas.mst_accessory_id, def.GoodsType.Accessory).name + "を受け取った\n";
								reward = true;
							}
						}

						if( result.hobaku_result.achievement.weapon_stack != null )
						{
							foreach( trn.trn_WeaponStack tws in result.hobaku_result.achievement.weapon_stack )
							{
								if ( !tws.InsertDatabase() )
								{
									DialogManager.instance.modalDialog.ErrorMessage( Dialog.ErrorType.WriteError, true, null );
									return;
								}

								message += GoodsDatabase.GetMstGoodsStatus(tws.mst_weapon_id, def.GoodsType.Weapon).name + "を受け取った\n";
								reward = true;
							}
						}

						if( result.hobaku_result.achievement.item_stack != null )
						{
							foreach( trn.trn_ItemStack tis in result.hobaku_result.achievement.item_stack )
							{
								// Items use UpsertDatabase, whereas the other stacks are inserted.
								if ( !tis.UpsertDatabase() )
								{
									DialogManager.instance.modalDialog.ErrorMessage( Dialog.ErrorType.WriteError, true, null );
									return;
								}

								message += GoodsDatabase.GetMstGoodsStatus(tis.mst_item_id, def.GoodsType.Item).name + "を受け取った\n";
								reward = true;
							}
						}

						if( result.hobaku_result.achievement.jewel_stack != null )
						{
							foreach( trn.trn_JewelStack tjs in result.hobaku_result.achievement.jewel_stack )
							{
								if ( !tjs.InsertDatabase() )
								{
									DialogManager.instance.modalDialog.ErrorMessage( Dialog.ErrorType.WriteError, true, null );
									return;
								}

								message += SupplyDatabase.GetJewelMaster( tjs.mst_jewel_id ).name + "を受け取った\n";
								reward = true;
							}
						}

						if( result.hobaku_result.achievement.seed_stack != null )
						{
							foreach( trn.trn_SeedStack tss in result.hobaku_result.achievement.seed_stack )
							{
								if ( !tss.InsertDatabase() )
								{
									DialogManager.instance.modalDialog.ErrorMessage( Dialog.ErrorType.WriteError, true, null );
									return;
								}

								message += SupplyDatabase.GetSeedMaster( tss.mst_seed_id ).name + "を受け取った\n";
								reward = true;
							}
						}

						if( result.hobaku_result.achievement.training_stone_stack != null )
						{
							foreach( trn.trn_TrainingStoneStack ttss in result.hobaku_result.achievement.training_stone_stack )
							{
								if ( !ttss.InsertDatabase() )
								{
									DialogManager.instance.modalDialog.ErrorMessage( Dialog.ErrorType.WriteError, true, null );
									return;
								}

								message += SupplyDatabase.GetTrainingStoneMaster( ttss.mst_training_stone_id ).name + "を受け取った\n";
								reward = true;
							}
						}
					}

					// When there were rewards, a blank line separates them from the departure
					// line.
					if ( message.Length > 0 )
						message += "\n";
					message += result.hobaku_result.name + "\nは去っていった";
				}

				// Deletes the processed row and moves the index on in one step. setCuptureData
				// shows the next row after the dialog closes.
				mLccs [ miCuptureId++ ].DeleteDatabase();

				// The character's words replace the row message while the fade plays.
				messageText.text = result.hobaku_result.words;
				// capture picks the panel's success clip and reward picks the success or failed
				// clip for the chosen animator.
				animationPanel.setFadeout( capture, reward, message, CaptureCloseCallback );
				return;
			}
		}

		DialogManager.instance.modalDialog.ErrorMessage( Dialog.ErrorType.ConnectError, true, null );
	}

	public void OnClick_Cancel ()
	{
		// Only a Yes callback is given, so choosing No leaves the current row on screen.
		DialogManager.instance.modalDialog.Question ( "会話を行わずに別れます\nアイテム等は入手出来ません\n\nよろしいですか？", "捕縛取り消し確認", QuestionYesCallback, null );

	}

	void QuestionYesCallback ()
	{
		AudioManager.instance.PlayYes ();

		// The same delete-and-advance step as a finished capture, but without contacting the
		// server.
		mLccs [ miCuptureId++ ].DeleteDatabase();

		if( setCuptureData() )
		{
			buttonLayout.SetActive( true );
			cancelButton.SetActive( true );
			// Calling close and then reactivating the panel hides the three choice animators and
			// keeps the panel visible for the next row.
			animationPanel.close();
			animationPanel.gameObject.SetActive( true );
		}
	}

	public void CaptureCloseCallback(int n)
	{
		// When setCuptureData returns false the scene change has already been requested, so the UI
		// is left as it is.
		if( setCuptureData() )
		{
			buttonLayout.SetActive( true );
			cancelButton.SetActive( true );
			animationPanel.close();
			animationPanel.gameObject.SetActive( true );
		}
	}

	/// <summary>
	/// 指定されたシーンへ切り替え
	/// </summary>
	/// <param name="sceneName">シーン名</param>
	public void ChangeScene(string sceneName)
	{
		GameManager.instance.ChangeScene(sceneName, false);
	}

	public void OnClick_CharaSkill()
	{
		// The skill dialog opens only while the choice buttons are visible, which excludes a
		// pending request or a result animation.
		if( buttonLayout.activeSelf == false) return;

		AudioManager.instance.PlayYes();
		charaSkillDialog.Open( character );
	}
}
