/*
 * Detail panel for a single item, showing name, description, count and icon. Open loads an owned
 * item by id, or a master item with its count taken from the player's holdings, then plays the
 * inherited open animation.
 */
using UnityEngine;
using UnityEngine.UI;
using mst;

public class ItemStatusInfo : BaseStatusInfo
{
	[Header("Inspector")]
	[SerializeField]
	Text nameText;
	[SerializeField]
	Text descriptionText;
	[SerializeField]
	Text countText;
	[SerializeField]
	Image iconImage;

	void Start()
	{
	}

	public void Open(ItemStatus.ItemStatusType type, long id)
	{
		gameObject.SetActive(true);

		switch(type)
		{
		case ItemStatus.ItemStatusType.TrnItem:
			// 所有中のアイテム情報
			Item item = GoodsDatabase.GetItem(id);
			// ステータス表示に渡す
			SetInformation(item);
			break;

		case ItemStatus.ItemStatusType.MstItem:
			Item mItem = (Item)GoodsDatabase.GetMstGoodsStatus((int)id, def.GoodsType.Item);
			// The master record's count is overwritten so the count text shows how many the player
			// holds.
			mItem.count = GoodsDatabase.getItemCount((int)id);
			// ステータス表示に渡す
			SetInformation(mItem);
			break;
			
		// MstJewel and MstSeed set no text but still animate. MstValuable returns before
		// OpenAnime, and types with no case fall through to the animation.
		case ItemStatus.ItemStatusType.MstJewel:
			break;
		case ItemStatus.ItemStatusType.MstSeed:
			break;
		case ItemStatus.ItemStatusType.MstValuable:
			return;
		}

		OpenAnime();
	}

	//アイテム情報を表示する
	void SetInformation(Item item)
	{
		//テキスト系はぶち込む
		nameText.text=item.name;
		descriptionText.text = item.description;
		countText.text = item.count.ToCommaFormat();

		//アイコンはアイコンデータをもらってぶち込む
		Sprite sprite = AssetBundleKeeper.GetIcon(item);
		// The icon is hidden when no sprite is found.
		iconImage.enabled = sprite!=null;
		iconImage.sprite = sprite;
	}

	void SetInformation(Ticket ticket)
	{
		nameText.text = ticket.name;
		descriptionText.text = string.Empty;
		countText.text = ticket.Count.ToCommaFormat();
	}

	void setInfomationMstData(string name, string description, int count)
	{
		nameText.text = name;
		descriptionText.text = description;
		countText.text = count.ToString();
	}


}
