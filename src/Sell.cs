/*
 * Runs the weekly sale of stocked items at player-set prices. Awake builds one sell entry per item
 * known to Manager and hooks sellAllItems onto the end-of-week event. Each week, every entry with
 * a positive count tries to sell units from Magazine, with demand from getDemandCount scaled by a
 * random factor from getRandom. The money earned goes to Manager.dynamicMoney. The units sold per
 * entry are handed to sellWindow for display.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class sell : MonoBehaviour
{
    /// <summary>
    /// One entry per item in Manager.allItems, in the same order, filled once in Awake.
    /// </summary>
    public List<sellItem> sellItems = new List<sellItem>();
    public static sell inst;
    /// <summary>
    /// Half-width, in percent, of the random factor from getRandom; 20 gives factors between 0.8
    /// and 1.2.
    /// </summary>
    public float sellRandompercent;
    float old;

    private void Awake()
    {
        Manager.get().OnEndWeek.Add(new UnityAction(sellAllItems));
        inst = this;

        var allItems = Manager.get().allItems;

        for (int i = 0; i < allItems.Count; i++)
        {
            sellItems.Add(new sellItem { item = allItems[i] });
        }
    }

    public static sell instance()
    {
        // The static field is set in Awake; before that, fall back to a scene search that also
        // finds inactive objects.
        if (inst != null) { return inst; }
        return FindObjectOfType<sell>(true);
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Price and count are cut to whole numbers. lastMofified marks the entry as changed since the
    /// last weekly sale, so the sell list shows its demand as undefined. The write-back below
    /// happens only when IndexOf finds the entry in sellItems.
    /// </summary>
    public void setSellDatas(sellItem item, float price, float count, bool repeat)
    {
        sellItem it = item;
        int index = sellItems.IndexOf(item);
        it.price = (int)price;
        it.count = (int)count;
        it.repeat = repeat;
        it.lastMofified = true;
        if (index != -1)
        {
            sellItems[index] = it;
        }
    }

    /// <summary>
    /// Returns a sell chance per attempt between 0 and 1.
    /// </summary>
    public static float getDemandCount(Item sellItem, float price)
    {
        IEnumerable<ShopItem> shopItems = Manager.instance.shopItems.Where(e => e.item == sellItem);

        // With no shop listing for the item: price 10, unit cost 4, priceFallOff 0.5, sellMargin 2
        // and demandMultiplayer 0 give (4*2)/(10+6*0.5) = 8/13, about 0.62. Raising the price
        // lowers the result, and anything at or below 0.01 becomes 0.
        if (shopItems.Count() == 0)
        {
            float creatingCost = Manager.get().getCreateCost(sellItem, 1f); //koszt produkcji jednej sztuki danego przedmiotu
            float GeneralSellCost = price - creatingCost; //Koszt geeneralnej sprzedazy
            float priceFalloff = GeneralSellCost * Manager.get().priceFallOff; //Spadek Zysków
            float generalCost = price + priceFalloff; //Ogólny koszt sprzedaży
            float cost = creatingCost * Manager.get().sellMargin;

            float retcount = Mathf.Clamp( cost / generalCost * (1 + sellItem.demandMultiplayer / 10f ), 0, 1);

            if (retcount > 0.01) { return retcount; };
            return 0;
        }
        else
        {
            // With a shop listing, demand depends on the shop's unit price. A listing priced 12
            // for 4 units gives 3 per unit, so asking 3 or less returns 1, asking 4 returns 0.01,
            // and asking 5 or more returns 0.
            double sellprice = shopItems.First().price / shopItems.First().count;

            if (sellprice >= price) { return 1; }

            if(price - sellprice >= 2) { return 0; }
            return 0.01f;
        }
    }

    public static float getattachmentCount()
    {
        return 1f;
    }

    void increaseAttachment()
    {

    }

    /// <summary>
    /// Hooked onto the end-of-week event in Awake. Every entry with an item and a positive count is
    /// reported, even when nothing sold.
    /// </summary>
    public void sellAllItems()
    {
        List<lastSellItem> LastsSellItems = new List<lastSellItem>();

        for (int i = 0; i < sellItems.Count; i++)
        {
            sellItem it = sellItems[i];
            if (it.item != null && it.count > 0)
            {

                int lastSelledItemCount = 0;

                // Clearing the flag lets the sell list show a computed demand again after this
                // sale.
                it.lastMofified = false;
                if (Magazine.getItemCount(it.item) > 0)
                {
                    // Number of attempts is ceil(min(count, stock) * demand). For example, count
                    // 10, stock 6 and demand 0.5 give 3 attempts. The attempts never exceed the
                    // stock counted here.
                    int max = (int)Mathf.Ceil(Mathf.Clamp(it.count, 0, Magazine.getItemCount(it.item)) * getDemandCount(it.item, it.price));
                    for (int j = 0; j < max; j++)
                    {
                        // Each attempt sells one unit when demand times the random factor reaches
                        // a uniform roll. Demand 1 with a factor above 1 always succeeds.
                        if (getDemandCount(it.item, it.price) * getRandom() >= Random.Range(0f, 1f))
                        {
                            Magazine.removeItem(it.item, 1);
                            Manager.get().dynamicMoney += it.price;
                            lastSelledItemCount++;

                            // A one-off offer uses up its count, while a repeating offer keeps its
                            // count for the next week.
                            if (!it.repeat)
                            {
                                it.count -= 1;
                                sellItems[sellItems.IndexOf(it)] = it;
                            }
                        }
                    }
                }
                
                Debug.Log(lastSelledItemCount);
                LastsSellItems.Add(new lastSellItem { item = it.item, count = lastSelledItemCount });
            }
        }

        // The results are only handed over when a sell window exists.
        if(sellWindow.instance)
        { sellWindow.instance.lastSellItems = LastsSellItems; }
    }

    public static float getRandom()
    {
        return Random.Range(1 - instance().sellRandompercent / 100, 1 + instance().sellRandompercent / 100);
    }
}

/// <summary>
/// Units of one item sold in the latest weekly sale.
/// </summary>
public class lastSellItem
{
    public Item item;
    public int count;
}
