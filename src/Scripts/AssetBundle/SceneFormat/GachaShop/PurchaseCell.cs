/*
 * Shows one buyable item's name and price and keeps the item for the click handler.
 */
using UnityEngine;
using UnityEngine.UI;

public class PurchaseCell : MonoBehaviour
{
    [Header("Inspector")]
    [SerializeField] Text titleText;
    [SerializeField] Text priceText;
    public Purchase purchase { get; private set; }

    public void SetInformation(Purchase p)
    {
        purchase = p;
        titleText.text = p.set_name;
        // "#,0" groups thousands, so 12000 prints as 12,000 under a comma-grouping culture.
        priceText.text = string.Format("価格：￥{0:#,0}", p.price);
    }
}
