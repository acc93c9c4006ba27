/*
 * Weapon detail panel. Open loads an owned weapon, which also shows the lock button, or a master
 * weapon. It then fills the stats, the category icon and up to three enchant names. Each lock
 * toggle is written to GoodsDatabase at once. Close reports to the GameManager whether the lock
 * state differs from the state it had when opened.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using mst;

public class WeaponStatusInfo : BaseStatusInfo
{
	[Header("Inspector")]
	[SerializeField]
	Text nameText;
	[SerializeField]
	Text descriptionText;
	[SerializeField]
	Text powerText;
	[SerializeField]
	Text attackCountText;
	[SerializeField]
	Text hitText;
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
	[SerializeField]
	Image equipmentType;

	[Header("Sources")]
	[SerializeField]
	Sprite[] typeSources;

	[Header("Prefab")]
	[SerializeField]
	Text enchantText;

	long trn_weapon_id;

	/// <summary>
	/// isLock is the live state; isInitLock is the state captured at open.
	/// </summary>
	bool isLock;
	bool isInitLock;

	void Start()
	{
	}

	public void Open(ItemStatus.ItemStatusType type , long value)
	{
		Weapon w = null;

		// The lock button stays hidden unless an owned weapon turns it on through updateLockIcon.
		lockButtonImage.enabled = false;
		switch(type)
		{
		case ItemStatus.ItemStatusType.TrnWeapon:
			w = (Weapon)GoodsDatabase.GetEquipmentStatus(value, def.GoodsType.Weapon);
			isLock = w.IsLock;
			isInitLock = isLock;
			trn_weapon_id = w.id;
			updateLockIcon();
			break;
		case ItemStatus.ItemStatusType.MstWeapon:
			w = (Weapon)(GoodsDatabase.GetMstGoodsStatus((int)value, def.GoodsType.Weapon));
			break;
		}
		setInfomationMstData(w);
		OpenAnime();
	}
		
	public override void Close()
	{
		// Example: opened locked and toggled twice gives false; toggled once gives true.
		util.MonoSingleton <GameManager>.instance.isChangeLockItemStatus = !(isLock == isInitLock);
		base.Close();
	}

	void setInfomationMstData(Weapon w)
	{
		nameText.text = w.Name;
		descriptionText.text = w.description;
		powerText.text = w.Power;
		attackCountText.text = w.attack_count.ToString();
		hitText.text = w.hit.ToString();
		maxTrainingText.text = w.MaxTrainingValue;

		Sprite sprite = AssetBundleKeeper.GetIcon(w);
		iconImage.enabled = sprite != null;
		iconImage.sprite = sprite;

		// category is 1-based: category 1 uses typeSources[0].
		equipmentType.sprite = typeSources[w.category - 1];

		CreateEnchantList(w);
	}

	void CreateEnchantList(Equipment e)
	{
		//スキル欄を”なし”で埋める
		enchantSkillCells[0].SetInformation("なし");
		// Start with a placeholder in the first cell and the other two hidden, so a cell appears
		// only when its enchant is found.
		enchantSkillCells[1].gameObject.SetActive(false);
		enchantSkillCells[2].gameObject.SetActive(false);

		//マスターデータへ問い合わせ
		string[] enchants = e.GetEnchants;
		//エンチャントマスタ
		Dictionary<int, mst_Enchant> mstEnchants = GoodsDatabase.GetEnchants(enchants);

		//エンチャントスキル情報の表示
		for(int i = 0; i < enchantSkillCells.Length; i++)
		{
			// Each cell index reads its matching enchants entry, and int.Parse throws on a
			// non-numeric one. Ids missing from the master dictionary, or mapped to null, leave
			// the cell in its default state.
			int id = int.Parse(enchants[i]);
			if(mstEnchants.ContainsKey(id) && mstEnchants[id] != null)
			{
				enchantSkillCells[i].SetInformation(mstEnchants[id].name);
				enchantSkillCells[i].gameObject.SetActive(true);
			}
		}
	}

	// ロックボタン
	public void OnClick_LockButton()
	{
		util.MonoSingleton <AudioManager>.instance.PlaySelect();
		isLock = !isLock;
		updateLockIcon();
		// The toggle is saved immediately rather than on close.
		GoodsDatabase.UpdateLockFlag(trn_weapon_id, isLock, def.GoodsType.Weapon);

	}


	void updateLockIcon()
	{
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
