/*
 * Supplies the sell list's InfiniteScroll. It loads one goods category from GoodsDatabase, sorts
 * it by the player's stored sort name and order, and writes entries into pooled row objects
 * through OnUpdateItem. SellScene also uses it as the lookup for selected ids, turning them into
 * goods or a total price, and for replacing an entry after its lock changes. OnInitialize is
 * called on every tab switch, every sort change and after a sale. It rebuilds sellList, resizes
 * the content and redraws the rows.
 */
namespace Sell
{
    using def;
    using System;
    using System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;

    [RequireComponent(typeof(InfiniteScroll))]
    public class SellListController : UIBehaviour, IInfiniteScrollSetup
    {
        [Header("Inspector")]
        [SerializeField]
        private ScrollRect scrollView;

        /// <summary>
        /// Count of sellList. It is the exclusive upper bound for row indices and the factor for
        /// the content height.
        /// </summary>
        private int max;

        /// <summary>
        /// Ensures OnUpdateItem is registered with the InfiniteScroll only once, although
        /// OnPostSetupItems runs on every reload.
        /// </summary>
        private bool isInitialize;

        /// <summary>
        /// Only the current category, in display order. Id lookups search only this list, so ids
        /// from another tab are never found.
        /// </summary>
        private List<Goods> sellList = new List<Goods>();


        /// <summary>
        /// type is cast straight to GoodsType. After the jump to the top (normalized position 1),
        /// rows are redrawn by child order: the first child gets entry 0, the next entry 1, and so
        /// on. Rows past max are hidden.
        /// </summary>
        public void OnInitialize(int type)
        {
            sellList = GetGoodsList((GoodsType)type);
            max = sellList.Count;
            OnPostSetupItems();
            scrollView.verticalNormalizedPosition = 1f;
            int index = 0;
            foreach (Transform item in scrollView.content)
            {
                OnUpdateItem(index, item.gameObject);
                index++;
            }
        }

        /// <summary>
        /// Without the flag, each reload would add OnUpdateItem again, and every scroll update
        /// would fill the rows once per registration. The height is itemScale times the entry
        /// count, so with itemScale 100 and 12 entries the content becomes 1200 tall. Clamped
        /// movement stops scrolling past either end.
        /// </summary>
        public void OnPostSetupItems()
        {
            InfiniteScroll infiniteScroll = GetComponent<InfiniteScroll>();
            if (!isInitialize)
            {
                infiniteScroll.onUpdateItem.AddListener(OnUpdateItem);
                isInitialize = true;
            }
            scrollView.movementType = ScrollRect.MovementType.Clamped;
            RectTransform rectTransform = GetComponent<RectTransform>();
            Vector2 sizeDelta = rectTransform.sizeDelta;
            sizeDelta.y = infiniteScroll.itemScale * (float)max;
            rectTransform.sizeDelta = sizeDelta;
        }

        /// <summary>
        /// itemCount is the data index the scroll assigns to this row. Indices outside 0..max-1
        /// hide the row, which also covers an empty list. A row whose local y is above 0 is hidden
        /// as well. Every child button of the row gets the same entry, and its selection number is
        /// fetched from SellScene.
        /// </summary>
        public void OnUpdateItem(int itemCount, GameObject obj)
        {
            if (itemCount < 0 || itemCount >= max)
            {
                obj.SetActive(false);
                return;
            }
            obj.SetActive(obj.transform.localPosition.y <= 0f);
            foreach (Transform item in obj.transform)
            {
                SellCellButton component = item.gameObject.GetComponent<SellCellButton>();
                component.SetInformation(sellList[itemCount]);
                component.SetSelectState(sellList[itemCount].id);
            }
        }

        /// <summary>
        /// order starts at 1. A category outside the four cases therefore keeps database order and
        /// is still reversed. The stored sort name picks a comparer within each category, and a
        /// name that matches no case leaves the list unsorted. Items support only three names, and
        /// for accessories both the default name and "入手" sort by trn id.
        /// </summary>
        private List<Goods> GetGoodsList(GoodsType goodsType)
        {
            int order = 1;
            List<Goods> goodsStacks = GoodsDatabase.GetGoodsStacks(goodsType);
            switch (goodsType)
            {
                case GoodsType.Weapon:
                    order = PlayerPrefsHelper.SortSellWeaponOrder;
                    switch (PlayerPrefsHelper.SortSellWeapon)
                    {
                        case "デフォルト":
                            goodsStacks.Sort(Equipment.compareMstIdTraining);
                            break;
                        case "レア":
                            goodsStacks.Sort(Equipment.compareRare);
                            break;
                        case "価格":
                            goodsStacks.Sort(Equipment.compareSalePrice);
                            break;
                        case "鍛錬":
                            goodsStacks.Sort(Equipment.compareTraining);
                            break;
                        case "改良":
                            goodsStacks.Sort(Equipment.compareEnchant);
                            break;
                        case "攻撃力":
                            goodsStacks.Sort(Weapon.compareMaxPower);
                            break;
                        case "攻撃回数":
                            goodsStacks.Sort(Weapon.compareAttackCount);
                            break;
                        case "命中":
                            goodsStacks.Sort(Weapon.compareHit);
                            break;
                        case "入手":
                            goodsStacks.Sort(Goods.compareTrnId);
                            break;
                    }
                    break;
                case GoodsType.Guard:
                    order = PlayerPrefsHelper.SortSellGuardOrder;
                    switch (PlayerPrefsHelper.SortSellGuard)
                    {
                        case "デフォルト":
                            goodsStacks.Sort(Equipment.compareMstIdTraining);
                            break;
                        case "レア":
                            goodsStacks.Sort(Equipment.compareRare);
                            break;
                        case "価格":
                            goodsStacks.Sort(Equipment.compareSalePrice);
                            break;
                        case "鍛錬":
                            goodsStacks.Sort(Equipment.compareTraining);
                            break;
                        case "改良":
                            goodsStacks.Sort(Equipment.compareEnchant);
                            break;
                        case "撃剣耐性":
                            goodsStacks.Sort(Guard.comparePhysicalDefense);
                            break;
                        case "砲撃耐性":
                            goodsStacks.Sort(Guard.compareMagicDefense);
                            break;
                        case "回避率":
                            goodsStacks.Sort(Guard.compareEvasionRate);
                            break;
                        case "入手":
                            goodsStacks.Sort(Goods.compareTrnId);
                            break;
                    }
                    break;
                case GoodsType.Accessory:
                    order = PlayerPrefsHelper.SortSellAccessoryOrder;
                    switch (PlayerPrefsHelper.SortSellAccessory)
                    {
                        case "デフォルト":
                            goodsStacks.Sort(Goods.compareTrnId);
                            break;
                        case "レア":
                            goodsStacks.Sort(Equipment.compareRare);
                            break;
                        case "価格":
                            goodsStacks.Sort(Equipment.compareSalePrice);
                            break;
                        case "鍛錬":
                            goodsStacks.Sort(Equipment.compareTraining);
                            break;
                        case "改良":
                            goodsStacks.Sort(Equipment.compareEnchant);
                            break;
                        case "撃剣耐性":
                            goodsStacks.Sort(Accessory.comparePhysicalDefense);
                            break;
                        case "砲撃耐性":
                            goodsStacks.Sort(Accessory.compareMagicDefense);
                            break;
                        case "回避率":
                            goodsStacks.Sort(Accessory.compareEvasionRate);
                            break;
                        case "入手":
                            goodsStacks.Sort(Goods.compareTrnId);
                            break;
                    }
                    break;
                case GoodsType.Item:
                    order = PlayerPrefsHelper.SortSellItemOrder;
                    switch (PlayerPrefsHelper.SortSellItem)
                    {
                        case "デフォルト":
                            goodsStacks.Sort(Goods.compareMstId);
                            break;
                        case "価格":
                            goodsStacks.Sort(Item.compareSalePriceItem);
                            break;
                        case "所持数":
                            goodsStacks.Sort(Item.compareCount);
                            break;
                    }
                    break;
            }
            // An order of 1 reverses whatever order the comparer produced; any other stored value
            // keeps it.
            if (order == 1)
            {
                goodsStacks.Reverse();
            }
            return goodsStacks;
        }

        /// <summary>
        /// Sums the sale price of each selected id found in sellList; ids not in the current
        /// category add nothing, and an empty selection gives 0. Weapon, guard and item use their
        /// Sale_price property, and accessory uses its sale_price field.
        /// </summary>
        public long GetTotalGoodsPrice(List<long> selectList)
        {
            long total = 0L;
            using (List<long>.Enumerator enumerator = selectList.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    long trnId = enumerator.Current;
                    Goods goods = sellList.Find((Goods x) => x.id == trnId);
                    if (goods != null)
                    {
                        switch (goods.goodsType)
                        {
                            case GoodsType.Weapon:
                                total += (goods as Weapon).Sale_price;
                                break;
                            case GoodsType.Guard:
                                total += (goods as Guard).Sale_price;
                                break;
                            case GoodsType.Accessory:
                                total += (goods as Accessory).sale_price;
                                break;
                            case GoodsType.Item:
                                total += (goods as Item).Sale_price;
                                break;
                        }
                    }
                }
            }
            return total;
        }

        /// <summary>
        /// Keeps the selection order and skips ids that are not in the current list. SellScene
        /// relies on this list for both the confirm text and the sell request.
        /// </summary>
        public List<Goods> GetGoodsList(List<long> selectList)
        {
            List<Goods> list = new List<Goods>();
            using (List<long>.Enumerator enumerator = selectList.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    long trnId = enumerator.Current;
                    Goods goods = sellList.Find((Goods x) => x.id == trnId);
                    if (goods != null)
                    {
                        list.Add(goods);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// Replaces the first entry with the same id so that later price and goods lookups see the
        /// refreshed data, such as a changed lock. If no id matches, nothing changes.
        /// </summary>
        public void UpdateGoodsList(Goods g)
        {
            for (int i = 0; i < sellList.Count; i++)
            {
                if (sellList[i].id == g.id)
                {
                    sellList[i] = g;
                    break;
                }
            }
        }
    }
}
