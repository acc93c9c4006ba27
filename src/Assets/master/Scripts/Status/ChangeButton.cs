//日本語対応完了
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using common;
using System.Collections.Generic;

namespace Status
{
	/// <summary>
	/// StatusChangeを表すスクリプト
	/// </summary>
	public class ChangeButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
	{
		#region Prefab変数
		[SerializeField] private Text NameText;			//Name
		[SerializeField] private Text sortParamText;					//パラメーター
		[SerializeField] private Image ItemImage;		//icon
		[SerializeField] private Image ImageLock;		//Lock
		[Header("Prefab")]
		[SerializeField]
		ItemStatus itemStatus;

		#endregion

		#region メンバ変数
		/// <summary>
		/// Set on pointer down and cleared on release or when the delayed long-press check runs.
		/// </summary>
		private bool isPressed;
		/// <summary>
		/// Last value passed to SetInformation.
		/// </summary>
		public StatusScene.enumChange mEc;		//装備種類enum
		/// <summary>
		/// Must be assigned before SetInformation, whose switch reads its goodsType and casts it to
		/// the matching subclass.
		/// </summary>
		public Goods goods;					//装備情報

		//装備情報の順番
		static Dictionary<string, int> dicWeapon = new Dictionary<string, int>(){
			{"鍛錬",0},
			{"改良",1},
			{"価格",2},
			{"攻撃力",3},
			{"攻撃回数",4},
			{"命中",5},
			{"レア",6}
		};
		/// <summary>
		/// Keys are the same sort-key strings the SetInformation switches match on.
		/// </summary>
		static Dictionary<string, int> dicGuard = new Dictionary<string, int>(){
			{"鍛錬",0},
			{"改良",1},
			{"価格",2},
			{"撃剣耐性",3},
			{"砲撃耐性",4},
			{"回避率",5},
			{"レア",6}
		};
		/// <summary>
		/// Holds the same entries as dicGuard.
		/// </summary>
		static Dictionary<string, int> dicAccessory = new Dictionary<string, int>(){
			{"鍛錬",0},
			{"改良",1},
			{"価格",2},
			{"撃剣耐性",3},
			{"砲撃耐性",4},
			{"回避率",5},
			{"レア",6}
		};
		#endregion

		#region 初期化
		// Use this for initialization
		void Start()
		{
			//大きさ
			gameObject.transform.localScale = Vector3.one;
		}
		/// <summary>
		/// 情報設定
		/// </summary>
		/// <param name="ec">装備系統</param>
		/// <param name="baseParam">比較元の値</param>
		public void SetInformation(StatusScene.enumChange ec,long baseParam)
		{
			// The button is activated before the switch, so an unmatched goods type still shows it
			// with its previous contents.
			gameObject.SetActive(true);

			//マスターデータを参照して名前表示
			switch (goods.goodsType)
			{
				//武器
				case def.GoodsType.Weapon:
					SetInformation((Weapon)goods, ec, baseParam);
					break;
				//防具
				case def.GoodsType.Guard:
					SetInformation((Guard)goods, ec, baseParam);
					break;
				//小物
				case def.GoodsType.Accessory:
					SetInformation((Accessory)goods, ec, baseParam);
					break;
				default:
					break;
			}
		}

		//攻撃、衝撃耐性、爆発耐性、素早さ、集中セット
		void SetInformation(Weapon w, StatusScene.enumChange ec,long baseParam)
		{
			// -1 marks a sort key that matched no case; the comparison text then stays empty and
			// the text colour is left unchanged.
			long num = -1;
			// The weapon sort key comes from PlayerPrefsHelper; guards and accessories read their
			// own keys.
			switch (PlayerPrefsHelper.SortEquipmentWeapon)
			{
			case ("鍛錬"):
				{
					num = w.training_value;
					break;
				}
			case ("改良"):
				{
					num = w.GetEnchantCounts();
					break;
				}
			case ("価格"):
				{
					num = w.sale_price;
					break;
				}
			case ("攻撃力"):
				{
					num = w.Max_power;
					break;
				}
			case ("攻撃回数"):
				{
					num = w.attack_count;
					break;
				}
			case ("命中"):
				{
					num = w.hit;
					break;
				}
			case ("レア"):
				{
					num = w.rare;
					break;
				}
			}

			string paramText = string.Empty;
			if (num >= 0)
			{
				string baseText = string.Empty;
				string numText = string.Empty;
				switch (PlayerPrefsHelper.SortEquipmentWeapon)
				{
				// Only the price key formats both values with ToCommaFormat; every other key uses
				// plain ToString.
				case ("価格"):
					{
						baseText = baseParam.ToCommaFormat();
						numText = num.ToCommaFormat();
						break;
					}
				default:
					baseText = baseParam.ToString();
					numText = num.ToString();
					break;
				}
				// Colour depends on the value being compared against: base 100 and new 120 gives
				// COLOR_UP, while 120 and 100 gives COLOR_DOWN.
				if (baseParam < num)
				{
					sortParamText.color = def.GameSystem.COLOR_UP;
				}
				else if (baseParam > num)
				{
					sortParamText.color = def.GameSystem.COLOR_DOWN;
				}
				else
				{
					sortParamText.color = def.GameSystem.COLOR_NORMAL;
				}
				// A negative baseParam means there is nothing to compare, so only the new value is
				// shown; base 5 and new 7 shows 5 → 7.
				if (baseParam >= 0 )
				{
					paramText += baseText + " → ";
				}
				paramText += numText;
			}

            // mEc is stored even when no value text was produced.
            mEc = ec;
			NameText.text = w.Name;
			sortParamText.text = paramText;
			itemStatus.setStatusType(ItemStatus.ItemStatusType.TrnWeapon);
			// The lock icon follows the weapon's IsLock on every call.
			ImageLock.gameObject.SetActive(w.IsLock);
			//レアが０の時は画像非表示
			if (w.rare == 0)
			{
				ItemImage.enabled = false;
				//文章のほうも非表示
				sortParamText.gameObject.SetActive(false);
			}
			else
			{
				//アイコン読み込み
				ItemImage.sprite = AssetBundleKeeper.GetIcon(w);
			}
		}

		//攻撃、衝撃耐性、爆発耐性、素早さ、集中セット
		void SetInformation(Guard value, StatusScene.enumChange ec, long baseParam)
		{
			// Same flow as the weapon overload, using the guard sort key and the guard's defence
			// and evasion fields.
			long num = -1;
			switch (PlayerPrefsHelper.SortEquipmentGuard)
			{
			case ("鍛錬"):
				{
					num = value.training_value;
					break;
				}
			case ("改良"):
				{
					num = value.GetEnchantCounts();
					break;
				}
			case ("価格"):
				{
					num = value.sale_price;
					break;
				}
			case ("撃剣耐性"):
				{
					num = value.Physical_defense;
					break;
				}
			case ("砲撃耐性"):
				{
					num = value.Magic_defense;
					break;
				}
			case ("回避率"):
				{
					num = value.evasion_rate;
					break;
				}
			case ("レア"):
				{
					num = value.rare;
					break;
				}
			}
			string paramText = string.Empty;
			if (num >= 0)
			{
				string baseText = string.Empty;
				string numText = string.Empty;
				switch (PlayerPrefsHelper.SortEquipmentGuard)
				{
				case ("価格"):
					{
						baseText = baseParam.ToCommaFormat();
						numText = num.ToCommaFormat();
						break;
					}
				default:
					baseText = baseParam.ToString();
					numText = num.ToString();
					break;
				}
				if (baseParam < num)
				{
					sortParamText.color = def.GameSystem.COLOR_UP;
				}
				else if (baseParam > num)
				{
					sortParamText.color = def.GameSystem.COLOR_DOWN;
				}
				else
				{
					sortParamText.color = def.GameSystem.COLOR_NORMAL;
				}
				if (baseParam >= 0)
				{
					paramText += baseText + " → ";
				}
				paramText += numText;
			}

            mEc = ec;
			NameText.text = value.Name;
			sortParamText.text = paramText;
			// Marks the shared item status panel as showing a guard.
			itemStatus.setStatusType(ItemStatus.ItemStatusType.TrnGuard);
			ImageLock.gameObject.SetActive(value.IsLock);
			//レアが０の時は画像非表示
			if (value.rare == 0)
			{
				ItemImage.enabled = false;
				//文章のほうも非表示
				sortParamText.gameObject.SetActive(false);
			}
			else
			{
				//アイコン読み込み
				ItemImage.sprite = AssetBundleKeeper.GetIcon(value);
			}
		}

		//攻撃、衝撃耐性、爆発耐性、素早さ、集中セット
		void SetInformation(Accessory value, StatusScene.enumChange ec, long baseParam)
		{
			// Same flow again for accessories, using the accessory sort key and fields.
			long num = -1;
			switch (PlayerPrefsHelper.SortEquipmentAccessory)
			{
			case ("鍛錬"):
				{
					num = value.training_value;
					break;
				}
			case ("改良"):
				{
					num = value.GetEnchantCounts();
					break;
				}
			case ("価格"):
				{
					num = value.sale_price;
					break;
				}
			case ("撃剣耐性"):
				{
					num = value.physical_defense;
					break;
				}
			case ("砲撃耐性"):
				{
					num = value.magic_defense;
					break;
				}
			case ("回避率"):
				{
					num = value.evasion_rate;
					break;
				}
			case ("レア"):
				{
					num = value.rare;
					break;
				}
			}
			string paramText = string.Empty;
			if (num >= 0)
			{
				string baseText = string.Empty;
				string numText = string.Empty;
				switch (PlayerPrefsHelper.SortEquipmentAccessory)
				{
				case ("価格"):
					{
						baseText = baseParam.ToCommaFormat();
						numText = num.ToCommaFormat();
						break;
					}
				default:
					baseText = baseParam.ToString();
					numText = num.ToString();
					break;
				}
				if (baseParam < num)
				{
					sortParamText.color = def.GameSystem.COLOR_UP;
				}
				else if (baseParam > num)
				{
					sortParamText.color = def.GameSystem.COLOR_DOWN;
				}
				else
				{
					sortParamText.color = def.GameSystem.COLOR_NORMAL;
				}
				if (baseParam >= 0)
				{
					paramText += baseText + " → ";
				}
				paramText += numText;
			}

            mEc = ec;
			NameText.text = value.name;
			sortParamText.text = paramText;
			itemStatus.setStatusType(ItemStatus.ItemStatusType.TrnAccessory);
			ImageLock.gameObject.SetActive(value.IsLock);
			//レアが０の時は画像非表示
			if (value.rare == 0)
			{
				ItemImage.enabled = false;
				//文章のほうも非表示
				sortParamText.gameObject.SetActive(false);
			}
			else
			{
				//アイコン読み込み
				ItemImage.sprite = AssetBundleKeeper.GetIcon(value);
			}
		}
		#endregion

		#region タップ
		/// <summary>
		/// アイテム画像をタップした時の処理
		/// </summary>
		/// <param name="eventData">Event data.</param>
		public void OnPointerDown(PointerEventData eventData) {
			isPressed = true;
			// Schedules the long-press check after LONG_TOUCH_DURATION seconds; releasing first
			// cancels it in OnPointerUp.
			Invoke("CheckButtonPress", def.GameSystem.LONG_TOUCH_DURATION);
		}

		/// <summary>
		/// Opens the status panel only if the pointer is still down and goods has a positive
		/// shop_id. Clearing isPressed here makes the later pointer-up do nothing.
		/// </summary>
		private void CheckButtonPress() {
			if (this.isPressed) {
				this.isPressed = false;

				if (goods.shop_id > 0)
				{
					//アイテムステータスを見る
					itemStatus.Open(goods.shop_id);
					// The close callback is set after Open and forwards the panel's returned value
					// to itemStatusCloseCallback.
					itemStatus.setCallbackClose((i) => { this.itemStatusCloseCallback(i); });
				}
			}
		}

		public void OnPointerUp(PointerEventData eventData) {
			if(this.isPressed) {
				this.isPressed = false;
				// CancelInvoke without arguments cancels every pending Invoke on this component,
				// not only the long-press check.
				this.CancelInvoke();
			}
		}
		#endregion

		//ロック状態の変更
		public void changeLockImage(){
			// Toggles the lock between 0 and 1 on goods cast to Equipment; any non-zero value
			// counts as locked and becomes 0.
			if (((Equipment)goods).isLock == 0)
			{
				((Equipment)goods).isLock = 1;
				ImageLock.gameObject.SetActive(true);
			}else
			{
				((Equipment)goods).isLock = 0;
				ImageLock.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// アイテムステータスを閉じるときの処理
		/// </summary>
		/// <param name="i">I.</param>
		public void itemStatusCloseCallback(long i)
		{
			// The argument is ignored; the icon flips only when GameManager reports that the lock
			// was changed in the item status panel.
			if (util.MonoSingleton<GameManager>.instance.isChangeLockItemStatus)
			{
				changeLockImage();
			}
		}
	}
}
