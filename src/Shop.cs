/*
 * Buys item packs from the shop's listings, either on demand or automatically at each week's end.
 * autoShopItemsCount is indexed in step with Manager.shopItems and holds how many packs to buy
 * weekly per listing. Purchases are charged at getItemPrice and go into Magazine when they fit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using System.Linq;
using UnityEngine.Events;
using System;

public class Shop : MonoBehaviour
{
    public static Shop instance;
    public List<int> autoShopItemsCount;

    /// <summary>
    /// Pads the auto-buy counts with zeros so every listing has a slot.
    /// </summary>
    private void Awake()
    {
        instance = this;
        while (Manager.get().shopItems.Count > autoShopItemsCount.Count)
        {
            autoShopItemsCount.Add(0);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        Manager.get().OnEndWeek.Add(new UnityAction(BuyAutoItems));
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Each loop pass buys one pack of item.count units. A pass that fails on space or money is
    /// skipped and the next one still tries.
    /// </summary>
    public void BuyItem(int index,int count = 1)
    {
        for (int i = 0; i < count; i++)
        {
            ShopItem item = Manager.get().shopItems[index];
            float price = getItemPrice(item.item);
            if (Magazine.isFit(item.item, item.count) && Manager.get().dynamicMoney >= price)
            {
                // The price is taken from both dynamicMoney and money.
                Manager.instance.dynamicMoney -= price;
                Manager.instance.money -= price;
                Magazine.addItem(item.item, item.count);
            }
        }
        Manager.instance.UpdateMoneyDisplay();
        
    }

    public void BuyAutoItems()
    {
        for (int i = 0; i < Manager.get().shopItems.Count; i++)
        {
            // The index check skips listings that have no auto-buy slot.
            if(autoShopItemsCount.Count > i && autoShopItemsCount[i] > 0)
            {
                BuyItem( i, autoShopItemsCount[i]);
            }
        }
    }

    public static int autoBuyCount(Item it)
    {
        // Only the first listing for the item counts. An item with no listing, or without a slot,
        // returns 0.
        IEnumerable<ShopItem> itemsmatching = Manager.instance.shopItems.Where(e => e.item == it);
        if(itemsmatching.Count() > 0)
        {
            if(instance.autoShopItemsCount.Count > Manager.instance.shopItems.IndexOf(itemsmatching.First()))
            {
                return instance.autoShopItemsCount[Manager.instance.shopItems.IndexOf(itemsmatching.First())];
            }

            return 0;
        }
        return 0;
    }

    public static void setAutoItem(Item it, int count)
    {
        IEnumerable<ShopItem> itemsmatching = Manager.instance.shopItems.Where(e => e.item == it);

        // Items without a listing or slot are ignored.
        if (itemsmatching.Count() > 0  && instance.autoShopItemsCount.Count > Manager.instance.shopItems.IndexOf(itemsmatching.First()))
        {
            instance.autoShopItemsCount[Manager.instance.shopItems.IndexOf(itemsmatching.First())] = count;
        }
    }

    /// <summary>
    /// The item needs a listing, since First throws otherwise. The price is the base price times
    /// the multiplier at the same index: 5 * 1.5 = 7.5.
    /// </summary>
    public static float getItemPrice(Item item)
    {
        IEnumerable<ShopItem> correctItem = Manager.get().shopItems.ToList().Where(e => e.item == item);
        ShopItem it = correctItem.First();
        return it.price * Manager.get().shopItemMultiplayers[Manager.get().shopItems.ToList().IndexOf(it)];
    }
}
