/*
 * One jewel cell in the jewel list. It shows the jewel's name, count and icon. A click passes the
 * jewel to its EnchantJewelPanel, and a long tap opens the item status dialog. DestroyButton turns
 * it into a display-only cell.
 */
using UnityEngine;
using UnityEngine.UI;

public class JewelCellButton : MonoBehaviour
{
	[Header("Inspectors")]
	[SerializeField] Button button = null;
	[SerializeField] Image image = null;
	[SerializeField] Image iconFrame = null;
	[SerializeField] Image icon = null;
	[SerializeField] Text jewelName = null;
	[SerializeField] Text jewelCount = null;
	[SerializeField] LongTap longTap = null;

	[Header("Sources")]
	[SerializeField] Sprite[] bgSprites = null;

	[Header("Prefab")]
	[SerializeField] ItemStatus itemStatus = null;

	NSEnchant.EnchantJewelPanel jewelPanel;
	Jewel jewel;

	void Start()
	{
	}

	public void Init(NSEnchant.EnchantJewelPanel jewelPanel)
	{
		this.jewelPanel = jewelPanel;
	}

	public void SetItemStatus(ItemStatus itemStatus)
	{
		this.itemStatus = itemStatus;
	}

	public bool Interactable
	{
		set
		{
			this.button.interactable = value;

			// Greys the background, frame, icon and both texts together with the button's
			// interactable state.
			Color color = value ? def.GameSystem.COLOR_NORMAL : def.GameSystem.COLOR_GREY_DOWN;
			this.image.color = color;
			this.iconFrame.color = color;
			this.icon.color = color;
			this.jewelName.color = color;
			this.jewelCount.color = color;
		}
	}

	/// <summary>
	/// Removes the Button component and raycast target so the cell can no longer be pressed, shows
	/// the first background sprite and clears the count.
	/// </summary>
	public void DestroyButton()
	{
		this.image.raycastTarget = false;
		this.image.sprite = this.bgSprites[0];
		this.jewelCount.text = string.Empty;
		Destroy(this.button);
	}

	public void SetInformation(Jewel jewel, int count = -1)
	{
		this.jewel = jewel;
		this.jewelName.text = jewel.name;
		// A count of -1 means the jewel's own count is shown, and any other value replaces it.
		if (count == -1)
			this.jewelCount.text = jewel.count + "個";
		else
			this.jewelCount.text = count + "個";

		var sprite = AssetBundleKeeper.GetSupplyIcon(jewel);
		this.icon.sprite = sprite;
		// The cast to object compares references, so the icon is hidden only when no sprite came
		// back.
		this.icon.enabled = ((object)sprite != null);
    }

	// 選択時
	public void OnClick_Button()
	{
		// A cell that never had Init called ignores clicks.
		if (this.jewelPanel)
			this.jewelPanel.OnClick_JewelCellButton(this.jewel);
	}

	/// <summary>
	/// Subscribing on enable and unsubscribing on disable keeps exactly one handler attached while
	/// the cell is active.
	/// </summary>
	void OnEnable()
	{
		if (this.longTap)
			this.longTap.OnLongTap += OnLongTap;
	}

	void OnDisable()
	{
		if (this.longTap)
			this.longTap.OnLongTap -= OnLongTap;
	}

	public	void OnLongTap()
	{
		AudioManager.instance.PlayYes();
		this.itemStatus.Open(ItemStatus.ItemStatusType.TrnJewel, this.jewel.mst_jewel_id);
	}

    public Jewel GetJewel
    {
        get { return jewel; }
    }
}
