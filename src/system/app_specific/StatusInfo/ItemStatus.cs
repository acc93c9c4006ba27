/*
 * Entry point for the item, supply, weapon, guard and character detail windows. Open records the
 * type and id, clears the GameManager's lock-change flag and the click lock, then sends the id to
 * one of five child panels. Each panel is created from its prefab the first time it is needed. The
 * return button closes the panel that matches selectItemStatusType, so that type must not change
 * between Open and return. Every panel is given OnCompleteClose through SetCallback; it hides this
 * object and passes selectItemID to the registered close callback.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using common;
using mst;
using response;

public class ItemStatus : MonoBehaviour
{
	//--------------------------------------------------------------------------------------------------------
	// アイテムステータス分け
	public enum ItemStatusType
	{
		MstItem,
		MstWeapon,
		MstGuard,
		MstAccessory,
		MstCharacter,
		MstTicket,
		MstJewel,
		MstSeed,
		MstTrainingStone,
		MstValuable,
		TrnItem,
		TrnWeapon,
		TrnGuard,
		TrnAccessory,
		TrnCharacter,
		TrnTicket,
		TrnJewel,
		TrnSeed,
		TrnTrainingStone,
		None,
	}
	//--------------------------------------------------------------------------------------------------------

	// 現在選択中の種類
	public ItemStatusType selectItemStatusType = ItemStatusType.None;

	/// <summary>
	/// Each panel stays null until its Get method creates it under this transform. The return
	/// button uses these fields directly, so the matching panel must have been opened first.
	/// </summary>
	CharacterStatusInfo characterStatusInfo;
	WeaponStatusInfo weaponStatusInfo;
	GuardStatusInfo guardStatusInfo;
	ItemStatusInfo itemStatusInfo;
	SupplyStatusInfo supplyStatusInfo;

	// プレハブ
	[Header("Prefabs")]
	[SerializeField]
	CharacterStatusInfo characterStatusInfoPrefab;

	[SerializeField]
	WeaponStatusInfo weaponStatusInfoPrefab;

	[SerializeField]
	GuardStatusInfo guardStatusInfoPrefab;

	[SerializeField]
	ItemStatusInfo itemStatusInfoPrefab;

	[SerializeField]
	SupplyStatusInfo supplyStatusInfoPrefab;

	/// <summary>
	/// Sets the type that Open(long) will use.
	/// </summary>
	public void setStatusType(ItemStatusType type)
	{
		selectItemStatusType = type;
	}

	/// <summary>
	/// Optional; receives selectItemID when the window finishes closing.
	/// </summary>
	Action<long> callbackClose;
	// 現在開いているトランザクションID
	public long selectItemID;

	void Start()
	{
	}

	public void setCallbackClose(Action<long> callback)
	{
		callbackClose = callback;
	}

	/// <summary>
	/// Reuses the last recorded type, e.g. one set through setStatusType.
	/// </summary>
	public void Open(long value)
	{
		Open(selectItemStatusType, value);
	}

	public void Open(ItemStatusType type,long trn_id)
	{
		//タイプを記録
		selectItemStatusType = type;

		//音をならす
		util.MonoSingleton<AudioManager>.instance.PlayYes();

		// 変更フラグを初期化
		util.MonoSingleton<GameManager>.instance.isChangeLockItemStatus = false;
		// A new open re-enables the return button.
		isClickLock=false;

		selectItemID = trn_id;

		switch(type)
		{
		case ItemStatusType.MstItem:
		case ItemStatusType.TrnItem:
			GetItemStatusInfo().Open(type, trn_id);
			break;

		case ItemStatusType.MstTicket:
		case ItemStatusType.MstJewel:
		case ItemStatusType.MstSeed:
		case ItemStatusType.MstTrainingStone:
		case ItemStatusType.TrnTicket:
		case ItemStatusType.TrnJewel:
		case ItemStatusType.TrnSeed:
		case ItemStatusType.TrnTrainingStone:
			GetSupplyStatusInfo().Open(type, trn_id);
			break;

		case ItemStatusType.MstWeapon:
		case ItemStatusType.TrnWeapon:
			GetWeaponStatusInfo().Open(type, trn_id);
			break;
		case ItemStatusType.MstGuard:
		case ItemStatusType.MstAccessory:
		case ItemStatusType.TrnGuard:
		case ItemStatusType.TrnAccessory:
			GetGuardStatusInfo().Open(type, trn_id);
			break;
			
		// Master characters go through the int overload after a cast; owned characters keep the
		// long id.
		case ItemStatusType.MstCharacter:
			// 個体情報（モンスター図鑑から 個体マスタ情報でウィンドウを開く
			GetCharacterStatusInfo().Open((int)trn_id);
			break;
		case ItemStatusType.TrnCharacter:
			// 個体情報（トランザクション）でウィンドウを開く
			GetCharacterStatusInfo().Open(trn_id);
			break;

		// For None and MstValuable the return path only plays the sound and sets the lock, because
		// its switch has no case for them. The object below is still activated.
		default:
			OnClick_ReturnButton();
			break;
		}

		gameObject.SetActive (true);
	}

	bool isClickLock;

	/// <summary>
	/// The lock makes the close run once per open.
	/// </summary>
	public void OnClick_ReturnButton()
	{
		// 1回のみ
		if(isClickLock)
			return;
		isClickLock=true;

		util.MonoSingleton<AudioManager>.instance.PlayReturn();

		switch(selectItemStatusType)
		{
		case ItemStatusType.MstItem:
		case ItemStatusType.TrnItem:
			itemStatusInfo.Close();
			break;
		case ItemStatusType.MstTicket:
		case ItemStatusType.MstJewel:
		case ItemStatusType.MstSeed:
		case ItemStatusType.MstTrainingStone:
		case ItemStatusType.TrnTicket:
		case ItemStatusType.TrnJewel:
		case ItemStatusType.TrnSeed:
		case ItemStatusType.TrnTrainingStone:
			supplyStatusInfo.Close();
			break;
		case ItemStatusType.MstWeapon:
		case ItemStatusType.TrnWeapon:
			weaponStatusInfo.Close();
			break;
		case ItemStatusType.MstGuard:
		case ItemStatusType.MstAccessory:
		case ItemStatusType.TrnGuard:
		case ItemStatusType.TrnAccessory:
			guardStatusInfo.Close();
			break;
		case ItemStatusType.MstCharacter:			
		case ItemStatusType.TrnCharacter:
			characterStatusInfo.Close();
			break;
		}
	}

	/// <summary>
	/// Deactivation happens before the callback, so the callback sees this window already hidden.
	/// </summary>
	public void OnCompleteClose()
	{
		gameObject.SetActive(false);

		if(callbackClose != null)
			callbackClose(selectItemID);
	}

	/// <summary>
	/// Unity's bool check also treats a destroyed panel as missing, so a destroyed panel is created
	/// again. The same pattern is used by the four getters below.
	/// </summary>
	CharacterStatusInfo GetCharacterStatusInfo()
	{

		if(!characterStatusInfo)
		{
			characterStatusInfo=transform.InstantiateChild<CharacterStatusInfo>(characterStatusInfoPrefab.gameObject);
			characterStatusInfo.SetCallback(OnCompleteClose);
		}

		return characterStatusInfo;
	}

	WeaponStatusInfo GetWeaponStatusInfo()
	{
		if(!weaponStatusInfo)
		{
			weaponStatusInfo=transform.InstantiateChild<WeaponStatusInfo>(weaponStatusInfoPrefab.gameObject);
			weaponStatusInfo.SetCallback(OnCompleteClose);
		}
		return weaponStatusInfo;
	}

	GuardStatusInfo GetGuardStatusInfo()
	{
		if(!guardStatusInfo)
		{
			guardStatusInfo=transform.InstantiateChild<GuardStatusInfo>(guardStatusInfoPrefab.gameObject);
			guardStatusInfo.SetCallback(OnCompleteClose);
		}

		return guardStatusInfo;
	}

	ItemStatusInfo GetItemStatusInfo()
	{
		if(!itemStatusInfo)
		{
			itemStatusInfo=transform.InstantiateChild<ItemStatusInfo>(itemStatusInfoPrefab.gameObject);
			itemStatusInfo.SetCallback(OnCompleteClose);
		}
		return itemStatusInfo;
	}

	SupplyStatusInfo GetSupplyStatusInfo()
	{
		if(!supplyStatusInfo)
		{
			supplyStatusInfo=transform.InstantiateChild<SupplyStatusInfo>(supplyStatusInfoPrefab.gameObject);
			supplyStatusInfo.SetCallback(OnCompleteClose);
		}

		return supplyStatusInfo;
	}

}
