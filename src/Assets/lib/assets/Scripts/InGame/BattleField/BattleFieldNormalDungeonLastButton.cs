/*
 * Shows the selected party's most recent dungeon and result rank, and lets the player sortie there
 * again with the party's previous items. Start fills in the name and rank and makes the button
 * interactable only when DungeonDatabase returns last-dungeon info. A click asks for confirmation,
 * and on yes GetError checks the dungeon and the player's resources. A zero result stores the
 * dungeon id and calls battleFieldMapScene.OnClick_DungeonStart(true). Any other result shows an
 * error or an offer to buy gold.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using def;
using util;

namespace BattleField
{
	public class BattleFieldNormalDungeonLastButton : MonoBehaviour, IPointerClickHandler
    {
        #region SerializeField
        [HeaderAttribute("Inspectors")]
        [SerializeField]
        Button button;
        [SerializeField]
        Text dungeonName;
        [SerializeField]
        Image rank;
        [SerializeField]
        BattleFieldMapScene battleFieldMapScene;
        [HeaderAttribute("Sources")]
        [SerializeField]
        Sprite[] rankSprites;
        #endregion

        #region private member
        int last_dungeon_id;
        string last_dungeon_name = string.Empty;
        string result_rank = string.Empty;
        #endregion

        #region MonoBehaviour function
        void Start()
    	{
    		//最新のプレイ結果を取得
    		if ( DungeonDatabase.GetLastDungeonInfo(GameManager.instance.selectPartyID, out last_dungeon_id, out last_dungeon_name, out result_rank) == false )
    		{
    			// With no record, the button keeps its inspector state and the rank image is not
    			// enabled.
    			return;
    		}

    		this.button.interactable = true;
    		this.dungeonName.text = last_dungeon_name;
    		int rankIndex = 0;
    		// An unrecognised rank string, including an empty one, leaves rankIndex at 0.
    		// rankSprites must be ordered to match the GameDefine.Rank values.
    		switch ( result_rank )
    		{
    			case "SSS":
    				rankIndex = (int)GameDefine.Rank.ResultSSS;
    				break;
    			case "SS":
    				rankIndex = (int)GameDefine.Rank.ResultSS;
    				break;
    			case "S":
    				rankIndex = (int)GameDefine.Rank.ResultS;
    				break;
    			case "A":
    				rankIndex = (int)GameDefine.Rank.ResultA;
    				break;
				case "B" :
					rankIndex = (int)GameDefine.Rank.ResultB;
					break;
				default:
					break;
			}

			this.rank.sprite = this.rankSprites[rankIndex];
			this.rank.enabled = true;
		}
    	#endregion

    	#region Action button callback
    	/// <summary>
    	/// 最新プレイした戦場を表示するボタンが選択されたイベントリスナー
    	/// </summary>
    	/// <param name="eventData">Event data.</param>
    	public void OnPointerClick(PointerEventData eventData)
    	{
    		// The pointer handler runs on this component whatever the Button's state, so
    		// interactable is checked here.
    		if ( !button.interactable )
    		{
    			return;
    		}

            MonoSingleton<AudioManager>.instance.PlayYes();

            string message = "<size=36>" + last_dungeon_name + "</size>\nに出撃します\n\n";
			message += "<color=yellow>※携行品も前と同じ状態で使用します</color>\n\n";
			message += "よろしいですか？";
            MonoSingleton<DialogManager>.instance.modalDialog.Question(message, "出撃確認", SortieYesCallback);
		}

		/// <summary>
		/// 出撃可能かどうかのtrueボタン押下処理
		/// </summary>
		private void SortieYesCallback()
		{
            MonoSingleton<AudioManager>.instance.PlayYes();
            int error = GetError();
            string title = string.Empty;
            
			// Error 2 gets its own purchase question. Errors 1, 3 and 4 share the error dialog
			// below, using the title set here.
			switch (error)
			{
				case 0:
					GameManager.instance.selectDungeonID = last_dungeon_id;
					// true makes the scene skip saving local party items, so the last sortie's
					// items are used.
					this.battleFieldMapScene.OnClick_DungeonStart(true);
					break;
				case 1:
					title = "銀貨が不足しています";
					break;
				case 2:
                    util.AnalyticsHelper.GoldLack();
					MonoSingleton<DialogManager>.instance.modalDialog.Question("<color=#e7bd2c>金貨</color>が不足しています\n\n購入しますか？", "金貨不足", ChangePurchaseScene);
					break;
				case 3:
					title = "通行手形が不足しています";
					break;
				case 4:
					title = "戦場に出撃できませんでした";
					break;
				default:
					break;
			}

			if (error == 1 || error == 3 || error == 4)
			{
				MonoSingleton<DialogManager>.instance.modalDialog.ErrorMessage(title);
			}
		}

		/// <summary>
		/// 購入シーンに切り替え
		/// </summary>
		private void ChangePurchaseScene()
		{
            util.AnalyticsHelper.GoldLackPurchase("BattleFieldMap_LastButton");
            GameManager.instance.ChangeSubScene("Purchase");
		}

		/// <summary>
		/// 出撃条件チェック
		/// </summary>
		/// <returns>エラー番号（0はエラーなし）</returns>
		int GetError()
		{
			// Checks run in a fixed order and the first failure wins: closed dungeon 4, tickets 3,
			// gold 2, silver 1. When both coins are short, 2 is returned.
			if (!DungeonDatabase.IsDungeonOpen(last_dungeon_id))
			{
				return 4;
			}

            common.Dungeon dungeon = new common.Dungeon(last_dungeon_id);
            if (dungeon.sp_ticket_num > 0)
            {
                Ticket ticket = SupplyDatabase.GetTicketStack(1);
                // For example, a dungeon needing 2 tickets with 1 held returns 3.
                if (dungeon.sp_ticket_num > ticket.Count)
				{
					return 3;
				}
			}

			int price_gold;
			int price_silver;
			// When GetPartyItemPrice returns false, the coin checks are skipped and the result is
			// 0.
			if (PartyDatabase.GetPartyItemPrice(GameManager.instance.selectPartyID, out price_gold, out price_silver))
			{
				common.Player player = PlayerDatabase.GetPlayerData();

				if (player.RG < price_gold)
				{
					return 2;
				}

				if ( player.adventure_point < price_silver)
				{
					return 1;
				}
			}

			return 0;
		}
    
        #endregion
    }
}
