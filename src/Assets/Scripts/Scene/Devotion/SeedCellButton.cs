/*
 * Displays one seed as a list cell with its name, count and icon, and forwards a tap to the seed
 * selection panel that filled it. A long tap opens the item detail for the seed. The confirm panel
 * reuses the cell without a base panel and calls DestroyButton to make it display-only.
 */
using UnityEngine;
using UnityEngine.UI;
using def;

namespace Devotion
{
		public class SeedCellButton : MonoBehaviour
		{
				[Header ("Inspectors")]
				[SerializeField]
				private Button button;
				[SerializeField]
				private Image image;
				[SerializeField]
				private Image iconFrame;
				[SerializeField]
				private Image icon;
				[SerializeField]
				private Text seedName;
				[SerializeField]
				private Text seedCount;
				[SerializeField]
				private LongTap longTap;

				[Header ("Sources")]
				[SerializeField]
				private Sprite[] bgSprites;

				[Header ("Prefab")]
				[SerializeField]
				private ItemStatus itemStatus;

				private DevotionSeedSelect basePanel;
				private Seed seed;
				private mst.mst_SeedEffect mse;

				void Start ()
				{
			
				}

				public bool Interactable {
						// Disabling turns off the button and also greys the background, frame,
						// icon and both texts.
						set {
								button.interactable = value;
								var color = value ? GameSystem.COLOR_NORMAL : GameSystem.COLOR_GREY_DOWN;
								image.color = color;
								iconFrame.color = color;
								icon.color = color;
								seedName.color = color;
								seedCount.color = color;
						}
				}

				public void DestroyButton ()
				{
						image.raycastTarget = false;
						// Swaps to the second background sprite and removes the Button component
						// so the cell no longer reacts.
						image.sprite = bgSprites [1];
						Destroy (button);
				}

				public void SetInformation (DevotionSeedSelect seedSelectPanel, Seed value, mst.mst_SeedEffect mse)
				{
						this.basePanel = seedSelectPanel;
						this.seed = value;
						this.mse = mse;

						this.image.sprite = bgSprites [0];
						this.seedName.text = this.seed.name;
						this.seedCount.text = this.seed.count.ToString () + "個";
						this.icon.sprite = AssetBundleKeeper.GetSupplyIcon (this.seed.asset_bundle_id);
				}

				public void OnClick_Button ()
				{
						// Without a panel the tap does nothing, as with the display-only cell in
						// the confirm panel.
						if (basePanel) {
								basePanel.OnClick_SeedButton (this);
						}
				}

				private void OnEnable ()
				{
						// The long-tap handler is attached on enable and detached on disable, so
						// re-enabling the cell does not add it twice.
						if (longTap) {
								longTap.OnLongTap += OnLongTap;
						}
				}

				private void OnDisable ()
				{
						if (longTap) {
								longTap.OnLongTap -= OnLongTap;
						}
				}

				public void OnLongTap ()
				{
						AudioManager.instance.PlayYes ();
						itemStatus.Open (ItemStatus.ItemStatusType.TrnSeed, seed.mst_seed_id);
				}

				public Seed GetSeed {
						get{ return seed; }
				}

				public mst.mst_SeedEffect GetMstSeedEffect {
						get{ return mse; }
				}
		}
}
