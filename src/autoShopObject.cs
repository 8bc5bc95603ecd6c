/*
 * Lets the player pick how many units of an item to buy automatically, from 0 to 100. It shows the
 * total price and registers that count with the shop. The count only changes by relative steps:
 * buttons can pass +1 or -1, and typed text is turned into the difference from the current count,
 * so both paths go through changeCount. Pricing and buying read the item from an ItemMenu on the
 * same object.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;

public class autoShopObject : MonoBehaviour
{
    public int count;
    public TMP_InputField field;
    public TextMeshProUGUI priceFileld;

    public Item item;

    void Start()
    {
        count = 0;
        changeCount(1);
        // A typed value is passed as entered - count so the clamp in changeCount still applies.
        // Text that does not parse gives 0 and just rewrites the field with the current count.
        // E.g. count 3 and 250 typed: the modifier is 247 and the count is clamped to 100.
        field.onEndEdit.AddListener((string a) =>{
            changeCount(int.TryParse(field.text, out var entered) ? entered - count : 0);
        });
    }
    void Update()
    {
    }

    public void changeCount(int modifire){
        count = Mathf.Clamp(count + modifire, 0, 100);
        field.text = count.ToString();

        ItemMenu IM;

        if(TryGetComponent<ItemMenu>(out IM)){
            var items = Manager.get().shopItems.ToArray().Where((e)=> e.item == IM.titem);

            if(IM.titem != null && (items.Count() >0)){
                if(priceFileld.TryGetComponent<ifCount>(out var e)){
                    // Passes the total to an ifCount on the price label, which then colors the
                    // label against the player's money.
                    e.value = Shop.getItemPrice(IM.titem) * count;
                }
                    priceFileld.text = $"Cena : <b>{(Shop.getItemPrice(IM.titem) * count)}$</b>";
            }
        }
    }

    public void buy(){
        ItemMenu IM;

        // Buys only if dynamicMoney covers the unit price times count. Otherwise nothing is set,
        // but the window below still reloads and the panel still closes.
        if(TryGetComponent<ItemMenu>(out IM) && Manager.instance.dynamicMoney >= Shop.getItemPrice(IM.titem)*count){
            
        Shop.setAutoItem(IM.titem, count);
        }

        // At tutorial step 10, the step advances once at least three items have a nonzero auto-buy
        // count.
        if(Manager.get().tutorialIndex ==10){
            if(Shop.instance.autoShopItemsCount.Where((e)=> e!=0).Count() >= 3){
                Manager.get().changeTutorialStep();
            }
        }

        FindObjectOfType<ShopWindow>().loadWindow();
        gameObject.SetActive(false);
    }
}
