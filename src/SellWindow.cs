/*
 * Shows the sell screen. The top panel lists the units sold in the last weekly sale. Below it is
 * one row per sell entry whose item is unlocked. loadItems rebuilds both lists from scratch, from
 * sell.instance().sellItems and from lastSellItems, which sell writes at the end of each week.
 * openSellSetWindow hands a chosen entry to the SetSell editor.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class sellWindow : MonoBehaviour
{
    /// <summary>
    /// Written by sell.sellAllItems; it stays empty until the first week ends.
    /// </summary>
    public List<lastSellItem> lastSellItems = new List<lastSellItem>();


    public static sellWindow instance;
    public GameObject sellItemUiPrefab;
    public GameObject sellItemsParent;
    public GameObject setSellWindow;
    public GameObject lastSellWindow;
    public GameObject lastSellItemsTransform;
    public GameObject lastSellItemsPrefab;

    private void Awake()
    {
        instance = this;
        // The 0.1-second Invoke defers the reload past the end-of-week call, so it happens after
        // this call's handlers have run.
        Manager.get().OnEndWeek.Add(new UnityAction(() => { Invoke("loadItems", 0.1f) ; }));
    }

    void OnEnable()
    {
        loadItems();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void loadItems()
    {
        Manager.destroyChildrens(lastSellItemsTransform);
        // The last-sale panel is hidden while there are no results.
        lastSellWindow.SetActive(lastSellItems.Count > 0);
        if(lastSellItems.Count > 0)
        {
            foreach(lastSellItem item in lastSellItems)
            {
                GameObject g = Instantiate(lastSellItemsPrefab, lastSellItemsTransform.transform);
                if(g.TryGetComponent<ItemMenu>(out ItemMenu component ))
                {
                    component.titem = item.item;
                    component.count = item.count;
                }
            }
        }


        Manager.destroyChildrens(sellItemsParent);

        List<Item> items = Manager.get().getunlockItems();
        // Entries whose item is not in the unlocked list get no row.
        IEnumerable<sellItem> sItems = sell.instance().sellItems.Where(e => !(items.IndexOf(e.item) == -1));

        foreach (sellItem item in sItems)
        {
            if(Instantiate(sellItemUiPrefab, sellItemsParent.transform).TryGetComponent<sellUiItem>(out sellUiItem sellUi))
            {
                sellUi.Name.text = item.item.Name;
                sellUi.sItem = item;
                sellUi.icon.sprite = item.item.Icon;
                // A positive count means the item is on offer, so the row shows its price, count
                // and demand and has a gold name. A count of 0 shows dashes and empty bars
                // instead.
                if (item.count > 0)
                {
                    sellUi.Name.color = new Color(250f / 255, 201f / 255, 0 / 255);
                    sellUi.price.text = item.price.ToString() + "$";
                    sellUi.count.text = item.count.ToString();
                    // After a change since the last sale, demand is shown as undefined rather than
                    // computed.
                    if (item.lastMofified)
                    {
                        sellUi.undefinedDemandObject.SetActive(true);
                        sellUi.demandBar.fillAmount = 0;
                    }
                    else
                    {
                        sellUi.undefinedDemandObject.SetActive(false);
                        sellUi.demandBar.fillAmount = sell.getDemandCount(item.item, item.price);
                    }
                    sellUi.autorepeatingInfo.SetActive(item.repeat);

                    sellUi.attachmentBar.fillAmount = sell.getattachmentCount();
                }
                else
                {
                    sellUi.price.text = "-";
                    sellUi.count.text = "-";
                    sellUi.demandBar.fillAmount = 0;
                    sellUi.attachmentBar.fillAmount = 0;
                    sellUi.undefinedDemandObject.SetActive(true);
                    sellUi.autorepeatingInfo.SetActive(false);
                }
            }
                
        }

    }

    public void openSellSetWindow(sellItem sItem)
    {
        // Deactivating before assigning makes the SetActive(true) below run SetSell.OnEnable
        // again, which reloads its fields from the new entry.
        setSellWindow.SetActive(false);
        if(setSellWindow.TryGetComponent<SetSell>(out SetSell setSell))
        {
            setSell.item = sItem;
        }
        if (setSellWindow.TryGetComponent<ItemMenu>(out ItemMenu itemMenu))
        {
            itemMenu.titem = sItem.item;
        }
        setSellWindow.SetActive(true);
    }
}
