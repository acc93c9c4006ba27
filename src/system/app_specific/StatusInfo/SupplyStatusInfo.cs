using UnityEngine;
using UnityEngine.UI;
using mst;

public class SupplyStatusInfo : BaseStatusInfo 
{
	[Header("Inspector")]
	[SerializeField]
	Image supplyIconImage;
	[SerializeField]
	Text supplyNameText;
	[SerializeField]
	Text supplyCountText;
	[SerializeField]
	Text supplyDescriptionText;

	void Start()
	{
	}

	public void Open(ItemStatus.ItemStatusType type, long id)
	{
		switch (type)
		{
		case ItemStatus.ItemStatusType.MstTicket:
		case ItemStatus.ItemStatusType.TrnTicket:
			User.Supply supply = User.SupplyDatabase.GetStack(def.SupplyType.ticket, (int)id);
			SetInformation((User.Ticket)supply);
			break;

		case ItemStatus.ItemStatusType.MstTrainingStone:
		case ItemStatus.ItemStatusType.TrnTrainingStone:
			User.Supply trainingStone = User.SupplyDatabase.GetStack(def.SupplyType.training_stone, (int)id);
			SetInformation((User.TrainingStone)trainingStone);
			break;

		case ItemStatus.ItemStatusType.MstJewel:
		case ItemStatus.ItemStatusType.TrnJewel:
			User.Supply jewel = User.SupplyDatabase.GetStack(def.SupplyType.jewel, (int)id);
			SetInformation((User.Jewel)jewel);
			break;

		case ItemStatus.ItemStatusType.MstSeed:
		case ItemStatus.ItemStatusType.TrnSeed:
			User.Supply seed = User.SupplyDatabase.GetStack(def.SupplyType.seed, (int)id);
			SetInformation((User.Seed)seed);
			break;
		}
		OpenAnime();
	}

	//チケット情報を表示する
	void SetInformation(User.Ticket ticket)
	{
		supplyNameText.text = ticket.name;
		supplyCountText.text = ticket.Count.ToCommaFormat();

		Sprite sprite = AssetBundleKeeper.GetSupplyIcon(ticket);
		supplyIconImage.enabled = sprite != null;
		supplyIconImage.sprite = sprite;
		supplyDescriptionText.text = ticket.description;
	}

	/// <summary>
	/// SetStackInformation the training stone.
	/// </summary>
	/// <param name="ts">Mst training stone.</param>
	void SetInformation(User.TrainingStone ts)
	{
		supplyNameText.text = ts.name;
		supplyCountText.text = ts.count.ToCommaFormat();

		Sprite sprite = AssetBundleKeeper.GetSupplyIcon(ts);
		supplyIconImage.enabled = sprite != null;
		supplyIconImage.sprite = sprite;

		supplyDescriptionText.text = ts.description;
	}

	/// <summary>
	/// SetStackInformation the jewel.
	/// </summary>
	/// <param name="j">J.</param>
	void SetInformation(User.Jewel j)
	{
		supplyNameText.text = j.name;
		supplyCountText.text = j.count.ToCommaFormat();

		Sprite sprite = AssetBundleKeeper.GetSupplyIcon(j);
		supplyIconImage.enabled = sprite != null;
		supplyIconImage.sprite = sprite;

		supplyDescriptionText.text = j.description;
	}

	/// <summary>
	/// SetStackInformation the seed.
	/// </summary>
	/// <param name="seed">Seed.</param>
	void SetInformation(User.Seed seed)
	{
		supplyNameText.text = seed.name;
		supplyCountText.text = seed.count.ToCommaFormat();

		Sprite sprite = AssetBundleKeeper.GetSupplyIcon(seed);
		supplyIconImage.enabled = sprite != null;
		supplyIconImage.sprite = sprite;
		supplyDescriptionText.text = seed.description;
	}

}
