/*
 * Fills an info panel for a guard or an accessory and lets the player lock it. Open first resets
 * the lock state. It then looks the item up either as an owned stack row or as master data. Trn
 * types also show the lock button through SetLock, while Mst types leave it hidden. Open then
 * fills the texts, the icon and the enchant cells, and plays the opening animation. Each lock tap
 * is written straight to GoodsDatabase. Close reports to GameManager whether the final lock state
 * differs from the one the panel opened with.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using mst;

public class GuardStatusInfo : BaseStatusInfo
{
	[Header("Inspector")]
	[SerializeField]
	Text nameText;
	[SerializeField]
	Text descriptionText;
	[SerializeField]
	Text physicalDefenseText;
	[SerializeField]
	Text magicDefenseText;
	[SerializeField]
	Text evasionRateText;
	[SerializeField]
	Text maxTrainingText;
	[SerializeField]
	Image iconImage;
	[SerializeField]
	Image lockButtonImage;
	[SerializeField]
	Sprite spriteLock;
	[SerializeField]
	Sprite spriteUnLock;
	[SerializeField]
	EnchantSkillCell[] enchantSkillCells;

	long trn_id;
	def.GoodsType goodsType;

	bool isLock;
	bool isInitLock;

	void Start()
	{
	}

	/// <summary>
	/// 防具・アクセサリの情報を開く
	/// </summary>
	/// <param name="type">種類</param>
	/// <param name="value">Trn～ なら trn_*_stack の id, Mst～ なら mst_* の id</param>
	public void Open(ItemStatus.ItemStatusType type, long value)
	{
		// Reset first, so a master item opened after an owned one shows no lock button and Close
		// reports no change.
		lockButtonImage.enabled = false;
		isLock = false;
		isInitLock = false;

		switch(type)
		{
		case ItemStatus.ItemStatusType.TrnGuard:
			Guard g = (Guard)GoodsDatabase.GetEquipmentStatus(value, def.GoodsType.Guard);
			SetLock(g, def.GoodsType.Guard);
			SetInformation(g);
			break;
		case ItemStatus.ItemStatusType.MstGuard:
			SetInformation((Guard)GoodsDatabase.GetMstGoodsStatus((int)value, def.GoodsType.Guard));
			break;
		case ItemStatus.ItemStatusType.TrnAccessory:
			Accessory a = (Accessory)GoodsDatabase.GetEquipmentStatus(value, def.GoodsType.Accessory);
			SetLock(a, def.GoodsType.Accessory);
			SetInformation(a);
			break;
		case ItemStatus.ItemStatusType.MstAccessory:
			SetInformation((Accessory)GoodsDatabase.GetMstGoodsStatus((int)value, def.GoodsType.Accessory));
			break;
		}
		OpenAnime();
	}

	public override void Close()
	{
		// Compares only the final state with the opening one, so locking and then unlocking again
		// reports no change. Each Close overwrites whatever value the shared flag held before.
		util.MonoSingleton <GameManager>.instance.isChangeLockItemStatus = !(isLock == isInitLock);
		base.Close();
	}

	//所持している装備のロック状態を表示する
	void SetLock(Equipment e, def.GoodsType type)
	{
		isLock = e.IsLock;
		isInitLock = isLock;
		trn_id = e.id;
		goodsType = type;
		updateLockIcon();
	}

	//防具情報を表示する
	void SetInformation(Guard g)
	{
		nameText.text = g.Name;
		descriptionText.text = g.description;
		physicalDefenseText.text = g.Physical_defense.ToString();
		magicDefenseText.text = g.Magic_defense.ToString();
		evasionRateText.text = g.evasion_rate.ToString();
		maxTrainingText.text = g.MaxTrainingValue;

		SetIcon(g);
		CreateEnchantList(g);
	}

	//アクセサリ情報を表示する（訓練はできない）
	void SetInformation(Accessory a)
	{
		nameText.text = a.Name;
		descriptionText.text = a.description;
		physicalDefenseText.text = a.physical_defense.ToString();
		magicDefenseText.text = a.magic_defense.ToString();
		evasionRateText.text = a.evasion_rate.ToString();
		maxTrainingText.text = "0回";

		SetIcon(a);
		CreateEnchantList(a);
	}

	void SetIcon(Equipment e)
	{
		Sprite sprite = AssetBundleKeeper.GetIcon(e);
		// A missing sprite hides the image instead of drawing it empty.
		iconImage.enabled = sprite != null;
		iconImage.sprite = sprite;
	}

	void CreateEnchantList(Equipment e)
	{
		//マスターデータへ問い合わせ
		string[] enchants = e.GetEnchants;
		//エンチャントマスタ
		Dictionary<int, mst_Enchant> mstEnchants = GoodsDatabase.GetEnchants(enchants);

		//エンチャントスキル情報の表示（なければ1枠目に”なし”）
		for(int i = 0; i < enchantSkillCells.Length; i++)
		{
			// Slots past the item's enchant list use id 0, and int.Parse throws on a non-numeric
			// entry. Example: three cells and enchants ["12"], with 12 in the master. Cell 0 shows
			// its name, and cells 1 and 2 look up id 0, so they are hidden unless 0 is a master
			// key.
			int id = i < enchants.Length ? int.Parse(enchants[i]) : 0;
			if(mstEnchants.ContainsKey(id) && mstEnchants[id] != null)
			{
				enchantSkillCells[i].SetInformation(mstEnchants[id].name);
				enchantSkillCells[i].gameObject.SetActive(true);
			}
			else if(i == 0)
			{
				enchantSkillCells[i].SetInformation("なし");
				enchantSkillCells[i].gameObject.SetActive(true);
			}
			else
			{
				enchantSkillCells[i].gameObject.SetActive(false);
			}
		}
	}

	// ロックボタン
	public void OnClick_LockButton()
	{
		util.MonoSingleton <AudioManager>.instance.PlaySelect();
		isLock = !isLock;
		updateLockIcon();
		// The stored flag is written on every tap, not in Close.
		GoodsDatabase.UpdateLockFlag(trn_id, isLock, goodsType);
	}

	void updateLockIcon()
	{
		// This is what makes the button visible, and only SetLock and the lock tap call it.
		lockButtonImage.enabled = true;
		if (isLock)
		{
			lockButtonImage.sprite = spriteLock;
		}
		else
		{
			lockButtonImage.sprite = spriteUnLock;
		}
	}

}
