/*
 * Fills a name and an info text field, either from two strings or from a Goods. For a Goods, the
 * int-cast sale price, comma-formatted after a currency label, becomes the info line and the Goods
 * is kept for GetGoods.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheckItem : MonoBehaviour {

    //----------------------------------------------------------
    // Inspector
    //----------------------------------------------------------
    [SerializeField] private Text nameText;
    [SerializeField] private Text infoText;

    /// <summary>
    /// Stays null until the Goods overload runs; the string overload leaves it unchanged.
    /// </summary>
    private Goods goods;

    public void SetItemInfo(string name, string info)
    {
        nameText.text = name;
        infoText.text = info;
    }

    public void SetItemInfo(Goods goods)
    {
        this.goods = goods;
        SetItemInfo(goods.name, "銭 " + ((int)goods.sale_price).ToCommaFormat());
    }

    public Goods GetGoods()
    {
        return goods;
    }
}
