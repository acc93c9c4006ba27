/*
 * Fills one cell with an equipment icon, its name, four labelled stats, its lock state and, when
 * equipped, the holder's face, level, sortie mark and party index. One of the Init overloads sets
 * the panel that receives taps, and OnClick_Cell forwards the goods and party index to every panel
 * that is set. The three IsTraining flags must be set before SetInformation, because SetWeapon and
 * SetGuard read them to colour rows yellow. A long tap opens itemStatus for this goods, and the
 * handler is subscribed only while the cell is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class BlacksmithEquipmentCellButton : MonoBehaviour 
{
	[Header("Inspectors")]
	[SerializeField] Button button = null;
	[SerializeField] Image image = null;
	[SerializeField] Text nameText = null;
	[SerializeField] Text[] paramLabels = null;
	[SerializeField] Text[] paramTexts = null;
	[SerializeField] Image iconImage = null;
	[SerializeField] Image lockImage = null;
	[SerializeField] GameObject charaContainer = null;
	[SerializeField] Image faceImage = null;
	[SerializeField] GameObject iconSortie = null;
	[SerializeField] IconPartyIndex iconPartyIndex = null;
	[SerializeField] Text levelText = null;
	/// <summary>
	/// Shown whenever Interactable is set to false.
	/// </summary>
	[SerializeField] GameObject coverInactive = null;			// 行動不能時のカバー
	[SerializeField] LongTap longTap = null;

	[Header("Prefab")]
	[SerializeField] ItemStatus itemStatus = null;

	Blacksmith.BlacksmithEquipmentPanel blacksmithEquipmentPanel = null;
	NSEnchant.EnchantEquipmentPanel enchantEquipmentPanel = null;

	/// <summary>
	/// Starts as an empty Goods so GetGoods and the click handlers have an object before
	/// SetInformation runs.
	/// </summary>
	Goods goods = new Goods ();					// 装備中の武器.
	/// <summary>
	/// -1 is the value kept until SetInformation receives an index.
	/// </summary>
	int party_index = -1;						// パーティインデックス.

	bool isTrainingValue = false;				// ステータス値の名前がかわるのか
	bool isTrainingParam = false;				// どのパラメータが強化されるのか
	bool isTrainingOverLimit = false;			// どのパラメータに制限がかかっているのか


	//====================================================================================================
	//Unity関数
	//====================================================================================================
	void Start () 
	{
	}

	/// <summary>
	/// 武器を鍛冶屋シーンで使用する場合はこっちを呼んでね.
	/// </summary>
	public void Init (Blacksmith.BlacksmithEquipmentPanel equipmentPanel )
	{
		blacksmithEquipmentPanel = equipmentPanel;
	}

	/// <summary>
	/// 武器を武器強化シーンで使用する場合はこっちを呼んでね.
	/// </summary>
	public void Init (NSEnchant.EnchantEquipmentPanel equipmentPanel )
	{
		enchantEquipmentPanel = equipmentPanel;
	}

	public void SetItemStatus( ItemStatus itemStatus){
		this.itemStatus = itemStatus;
	}

	/// <summary>
	/// ボタンの埋め込み.
	/// </summary>
	public bool Interactable {
		// The button and the cover always move in opposite directions: disabling the button shows
		// the cover.
		set {
			button.interactable = value;
			coverInactive.SetActive (!value);
		}
	}



	/// <summary>
	/// ボタンコンポーネントを消す.
	/// ボタンが押せなくなるよ.
	/// </summary>
	public void DestroyButton ()
	{
		// Turning off raycastTarget stops the image from catching touches, and Destroy removes the
		// Button component at the end of the frame.
		image.raycastTarget = false;
		Destroy (button);
	}


	/// <summary>
	/// 名前が鍛錬値に変化するかを設定する.
	/// </summary>
	public bool IsTrainingValue {
		set { isTrainingValue = value; }
	}

	/// <summary>
	/// ステータスが鍛錬によって強化されるかを設定する.
	/// </summary>
	public bool IsTrainingParam {
		set { isTrainingParam = value; }
	}

	/// <summary>
	/// ステータスが鍛錬限界に達しているかを設定する.
	/// </summary>
	public bool IsTrainingOverLimit {
		set { isTrainingOverLimit = value; }
	}


	//====================================================================================================
	//その他関数
	//====================================================================================================
	/// <summary>
	/// インフォメーション登録.
	/// </summary>
	public void SetInformation ( Goods goods  ,bool isSortie = false,int party_index = -1){
		this.goods = goods;
		// パーティインデックスが渡ってきたら書き換えておく.
		if (party_index >= -1) {
			this.party_index = party_index;
		}

		Equipment equipment = goods as Equipment;

		// 強化値でもしょっぱなから+0の表示は行わない.
		iconImage.sprite = AssetBundleKeeper.GetIcon ( goods );

		// ロック状態のセット.
		this.lockImage.enabled = false;

		// 装備している状態だったら武器を持っているキャラの表示をする.あとはグレーで表示
		charaContainer.SetActive (equipment.trn_character_stack_id > 0);

		SetChara (equipment.trn_character_stack_id,isSortie,party_index);

		// A cell marked as in sortie cannot be pressed and shows the inactive cover.
		Interactable = !isSortie;

		// A goods type not listed here leaves the name and stat texts from the previous fill.
		switch (goods.goodsType) {
		case def.GoodsType.Weapon:
			SetWeapon (goods as Weapon);
			break;

		case def.GoodsType.Guard:
			SetGuard (goods as Guard);
			break;

		case def.GoodsType.Accessory:
			SetAccessory (goods as Accessory);
			break;

		default:
			break;
		}
	}


	/// <summary>
	/// 武器.
	/// </summary>
	void SetWeapon ( Weapon equipment )
	{
		// 名前.
		nameText.text = isTrainingValue ? 
							equipment.Name.AddColorTag( "yellow" ) : 
							equipment.Name;

		// 威力.
		paramLabels [0].text = isTrainingParam ? "威力".AddColorTag( "yellow" ) : "威力";
		paramLabels [1].text = "攻撃回数";
		paramLabels [2].text = "命中";
		// The training-max row is highlighted only for over-limit previews, while power is
		// highlighted only for normal training.
		paramLabels [3].text = isTrainingOverLimit ? "鍛錬最大".AddColorTag( "yellow" ) : "鍛錬最大";

		paramTexts [0].text = isTrainingParam ? 
							equipment.Power.AddColorTag( "yellow" ) : 
							equipment.Power;
		paramTexts [1].text = equipment.attack_count.ToString ();
		paramTexts [2].text = equipment.hit.ToString ();
		paramTexts [3].text = isTrainingOverLimit ?
							equipment.MaxTrainingValue.AddColorTag( "yellow" ) : 
							equipment.MaxTrainingValue ;

		SetLock (equipment.IsLock);
	}


	/// <summary>
	/// 防具.
	/// </summary>
	void SetGuard ( Guard equipment )
	{
		// 名前.
		nameText.text = isTrainingValue ? 
							equipment.Name.AddColorTag( "yellow" ) : 
							equipment.Name;

		// パラメータ.
		paramLabels [0].text = isTrainingParam ? "撃剣耐性".AddColorTag( "yellow" ) : "撃剣耐性";
		paramLabels [1].text = isTrainingParam ? "砲撃耐性".AddColorTag( "yellow" ) : "砲撃耐性";
		paramLabels [2].text = "回避";
		paramLabels [3].text = isTrainingOverLimit ? "鍛錬最大".AddColorTag( "yellow" ) : "鍛錬最大";

		// Both defense values are highlighted together for a guard under normal training.
		paramTexts [0].text = isTrainingParam ? 
							equipment.Physical_defense.ToString().AddColorTag( "yellow" ) : 
							equipment.Physical_defense.ToString() ;

		paramTexts [1].text = isTrainingParam ? 
							equipment.Magic_defense.ToString().AddColorTag( "yellow" ) : 
							equipment.Magic_defense.ToString() ;

		paramTexts [2].text = equipment.evasion_rate.ToString ();

		paramTexts [3].text = isTrainingOverLimit ?
							equipment.MaxTrainingValue.AddColorTag( "yellow" ) : 
							equipment.MaxTrainingValue ;

		SetLock (equipment.IsLock);
	}


	/// <summary>
	/// アクセサリ.
	/// </summary>
	void SetAccessory( Accessory equipment)
	{
		// 名前.
		nameText.text = equipment.Name;

		// パラメータ.
		paramLabels [0].text = "撃剣耐性";
		paramLabels [1].text = "砲撃耐性";
		paramLabels [2].text = "回避";
		paramLabels [3].text = "鍛錬最大";

		paramTexts [0].text = equipment.physical_defense.ToString ();
		paramTexts [1].text = equipment.magic_defense.ToString ();
		paramTexts [2].text = equipment.evasion_rate.ToString ();
		// Accessories always show a training max of "0回".
		paramTexts [3].text = "0回";

		SetLock (equipment.IsLock);
	}


	/// <summary>
	/// キャラクター.
	/// </summary>
	void SetChara ( long trn_character_stack_id, bool isSortie =false ,int partyIndex = -1) 
	{
		// An id of 0 means nothing is equipped, so the face, level and party icon keep their
		// earlier values.
		if (trn_character_stack_id == 0) {
			return;
		}

		common.Character character = CharacterDatabase.GetCharacterData (trn_character_stack_id);

		// アイコンを参照してくる.
		faceImage.sprite =AssetBundleKeeper.GetCharaIcon (character);

		levelText.text = character.Level;

		// 出動しているか.
		iconSortie.SetActive (isSortie);

		// The face is greyed while the character is in sortie.
		faceImage.color = isSortie ? def.GameSystem.COLOR_GREY_DOWN : def.GameSystem.COLOR_NORMAL;

		iconPartyIndex.SetInformation (partyIndex);
	}


	/// <summary>
	/// ロック機能.
	/// </summary>
	void SetLock (bool isLock) 
	{
		lockImage.enabled = isLock;
	}


	/// <summary>
	/// リングボタンが押された時の処理.
	/// </summary>
	public void OnClick_Cell()
	{
		util.MonoSingleton<AudioManager>.instance.PlayYes ();

		// Unity's object check is false for a panel that is unassigned or destroyed, so only a
		// panel set through Init receives the tap.
		if (blacksmithEquipmentPanel) {
			blacksmithEquipmentPanel.OnClick_Cell (goods, party_index);
		}

		if (enchantEquipmentPanel) {
			enchantEquipmentPanel.OnClick_Cell (goods, party_index);
		}
	}


	//ロングタップ関係
	private void OnEnable()
	{
		// Subscribing in OnEnable and removing in OnDisable keeps hidden cells from reacting and
		// keeps the handler from being added twice.
		if (longTap) {
			longTap.OnLongTap += OnLongTap;
		}
	}

	private void OnDisable()
	{
		if (longTap) {
			longTap.OnLongTap -= OnLongTap;
		}
	}

	public void OnLongTap () 
	{

		util.MonoSingleton<AudioManager>.instance.PlayYes ();

		// A goods type not listed here leaves itemStatus on its previous status type.
		switch ( goods.goodsType) {
		case def.GoodsType.Weapon:
			itemStatus.setStatusType( ItemStatus.ItemStatusType.TrnWeapon);
			break;
		case def.GoodsType.Guard:
			itemStatus.setStatusType( ItemStatus.ItemStatusType.TrnGuard);
			break;
		case def.GoodsType.Accessory:
			itemStatus.setStatusType( ItemStatus.ItemStatusType.TrnAccessory);
			break;
		}

		// itemStatus is either the serialized prefab or the instance passed to SetItemStatus.
		itemStatus.Open ( goods.id);
	}


	public Button GetButton{
		get{ return this.button;}
	}

	public Goods GetGoods{
		get{ return goods;}
	}
}
