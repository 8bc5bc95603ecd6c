/*
 * Edits one sell entry's count, price and repeat flag. OnEnable loads the entry given by
 * sellWindow and shows its production cost. While the entry was not changed since the last weekly
 * sale, it also shows an expected profit. The input fields and buttons go through changeCount and
 * changePrice, which clamp the values. set stores them in sell and refreshes the sell list.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SetSell : MonoBehaviour
{
    public int count;
    public int price;

    public TMP_InputField countField;
    public TMP_InputField priceField;

    public TextMeshProUGUI lastPrice;
    public TextMeshProUGUI CreatePrice;

    public Toggle toggle;

    public sellItem item;

    private void OnEnable()
    {
        // Zeroing first makes changeCount(1) land on exactly 1.
        count = 0;
        changeCount(1);
        price = (int)item.price;
        priceField.text = price.ToString();
        
        // Typed values are turned into a delta from the current value. Non-numeric input gives a
        // delta of 0, which restores the field text.
        countField.onEndEdit.AddListener(new UnityEngine.Events.UnityAction<string>((string a)=> {        changeCount(int.TryParse(countField.text, out var entered) ? entered - count : 0);   } ));
        priceField.onEndEdit.AddListener(new UnityEngine.Events.UnityAction<string>((string a)=> {        changePrice(int.TryParse(priceField.text, out var entered) ? entered - price : 0); } ));

        if (item.lastMofified)
        {
            lastPrice.gameObject.SetActive(false);
        }
        else
        {
            lastPrice.gameObject.SetActive(true);
            // Expected profit is demand times count times price; for example 0.5 * 10 * 8 = 40.
            lastPrice.text = $"Zysk ze sprzedaży : {sell.getDemandCount(item.item, item.price) * item.count * item.price}$";
        }

        CreatePrice.text = $"Cena produkcji \n{Manager.get().getCreateCost(item.item, 1f)}$";

        toggle.isOn = true;

    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void changeCount(int modifire)
    {
        // Count ranges from 0 to 100, and 0 takes the item off sale.
        count = Mathf.Clamp(count + modifire, 0, 100);
        countField.text = count.ToString();
    }

    public void changePrice(int modifire)
    {
        // Price stays between 1 and 10000.
        price = Mathf.Clamp(price + modifire, 1, 10000);
        priceField.text = price.ToString();
    }

    public void set()
    {   
        // A price of 0 can only come from the entry itself, since changePrice never goes below 1.
        // It is accepted only together with a count of 0.
        if(price > 0 || (count == 0 && price == 0))
        { 
            // Saving the sell settings advances the tutorial when it is at step 20.
            if (Manager.get().tutorialIndex == 20)
            {
                Manager.get().changeTutorialStep();
            }
            sell.instance().setSellDatas(item, price, count, toggle.isOn);
            gameObject.SetActive(false);
            FindObjectOfType<sellWindow>().loadItems();
        }
    }
}
