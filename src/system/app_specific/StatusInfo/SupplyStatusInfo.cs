/*
 * Detail panel for stackable supplies: ticket, training stone, jewel and seed. Open maps both the
 * Mst and Trn variant of each kind to one SupplyDatabase.GetStack lookup, using the kind and the
 * id cast to int. It casts the result to the concrete class and passes it to the matching
 * SetInformation overload, which fills name, count, icon and description. OpenAnime then runs
 * whichever case matched.
 */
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
		// Mst and Trn variants pass the same id to the same lookup. Types without a case set
		// nothing but still animate.
		switch (type)
		{
		case ItemStatus.ItemStatusType.MstTicket:
		case ItemStatus.ItemStatusType.TrnTicket:
			SetInformation((Ticket)SupplyDatabase.GetStack(def.SupplyType.ticket, (int)id));
			break;

		case ItemStatus.ItemStatusType.MstTrainingStone:
		case ItemStatus.ItemStatusType.TrnTrainingStone:
			SetInformation((TrainingStone)SupplyDatabase.GetStack(def.SupplyType.training_stone, (int)id));
			break;

		case ItemStatus.ItemStatusType.MstJewel:
		case ItemStatus.ItemStatusType.TrnJewel:
			SetInformation((Jewel)SupplyDatabase.GetStack(def.SupplyType.jewel, (int)id));
			break;

		case ItemStatus.ItemStatusType.MstSeed:
		case ItemStatus.ItemStatusType.TrnSeed:
			SetInformation((Seed)SupplyDatabase.GetStack(def.SupplyType.seed, (int)id));
			break;
		}
		OpenAnime();
	}

	//チケット情報を表示する
	void SetInformation(Ticket ticket)
	{
		supplyNameText.text = ticket.name;
		// Tickets read the Count property, while the other three kinds read a count field.
		supplyCountText.text = ticket.Count.ToCommaFormat();

		Sprite sprite = AssetBundleKeeper.GetSupplyIcon(ticket);
		// A missing icon disables the image as well as assigning the null sprite. Each overload
		// below repeats this step.
		supplyIconImage.enabled = sprite != null;
		supplyIconImage.sprite = sprite;
		supplyDescriptionText.text = ticket.description;
	}

	/// <summary>
	/// SetStackInformation the training stone.
	/// </summary>
	/// <param name="ts">Mst training stone.</param>
	void SetInformation(TrainingStone ts)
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
	void SetInformation(Jewel j)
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
	void SetInformation(Seed seed)
	{
		supplyNameText.text = seed.name;
		supplyCountText.text = seed.count.ToCommaFormat();

		Sprite sprite = AssetBundleKeeper.GetSupplyIcon(seed);
		supplyIconImage.enabled = sprite != null;
		supplyIconImage.sprite = sprite;
		supplyDescriptionText.text = seed.description;
	}

}
