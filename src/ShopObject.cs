/*
 * Shows one shop row for the item set on its ItemMenu. count is the number of packs to buy, from 1
 * to 100. Every change to it refreshes the total price shown. buy checks money and storage before
 * handing the purchase to Shop.BuyItem. The auto button shows the weekly auto-buy count and opens
 * the auto-buy editor for this item.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ShopObject : MonoBehaviour
{
    public int count;
    public TMP_InputField field;
    public TextMeshProUGUI priceFileld;
    public Item item;
    public TextMeshProUGUI autoButtonText;

    // Start is called before the first frame update
    void Start()
    {
        // Zeroing first makes changeCount(1) land on exactly 1.
        count = 0;
        changeCount(1);
        field.onEndEdit.AddListener(new UnityEngine.Events.UnityAction<string>((string a) => changeCount(int.TryParse(field.text, out var entered) ? entered - count : 0)));

        if (TryGetComponent<ItemMenu>(out ItemMenu I))
        {
            // Green marks a listing with an active weekly auto-buy.
            if (Shop.autoBuyCount(I.titem) > 0)
            {
                autoButtonText.color = new Color(0f, 1f, 0f);
            }
            else
            {
                autoButtonText.color = new Color(1f, 1f, 1f);
            }

            autoButtonText.text = $"Automatycznie ({Shop.autoBuyCount(I.titem)})";

        }       

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void changeCount(int modifire)
    {
        // Pack count stays between 1 and 100.
        count = Mathf.Clamp(count + modifire, 1, 100);
        field.text = count.ToString();

        ItemMenu IM;
        if (TryGetComponent<ItemMenu>(out IM))
        {
            IEnumerable< ShopItem> shopItems = Manager.get().shopItems.ToArray().Where(e => e.item == IM.titem);
            // The price is only shown for an item that has a shop listing, because getItemPrice
            // needs one.
            if (IM.titem != null && shopItems.Count() > 0)
            {
                if(priceFileld.TryGetComponent<ifCount>(out ifCount ifc))
                {
                    // The ifCount component, if present, gets the total price as a number.
                    ifc.value = Shop.getItemPrice(IM.titem) * count;
                }

                priceFileld.text = $"Cena : <b>{Shop.getItemPrice(IM.titem) * count}$</b>";
            }
        }
    }

    public void buy()
    {
        ItemMenu IM;
        // Money is checked against the total for all packs. Storage space is checked below for
        // packs times units per pack.
        if (TryGetComponent<ItemMenu>(out IM) && Manager.instance.dynamicMoney >= Shop.getItemPrice(IM.titem) * count)
        {
            
            ShopItem shopitem = Manager.instance.shopItems.ToList().Where(e => e.item == IM.titem).ToList().First();
            if (Magazine.isFit(shopitem.item, shopitem.count * count))
            {
                Shop.instance.BuyItem(Manager.get().shopItems.IndexOf(shopitem), count);
                // Adding 1 - count brings the count back to 1 after a purchase.
                changeCount(-count + 1);
                
            }
            else
            {
                ShopWindow.instance.shopFullMessage();
            }
        }
    }


    public void openAutoMenu()
    {
        // The search includes inactive objects, since the auto-buy editor is normally hidden.
        autoShopObject autoBuy = FindObjectOfType<autoShopObject>(true);
        if(TryGetComponent<ItemMenu>(out ItemMenu I1) && autoBuy.TryGetComponent<ItemMenu>(out ItemMenu I2))
        {
            I2.changeItem(I1.titem);
        }
        autoBuy.gameObject.SetActive(true);
    }

}
