using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// scirpt przyicsku specafikaja dla itema 
public class ItemMenu : MonoBehaviour
{
    [Header("Values")]
    public Item titem;
    public recipte recipte;
    public int count;
    public int cost;
    public string addText;

    [Header("UI")]
    public Image icon;
    [Space(10)]
    public TextMeshProUGUI nameText;
    public TextMeshProUGUI costText;
    public TextMeshProUGUI addTexttmp;
    public TextMeshProUGUI countText;
    public ifCount ifcount;
    public bool showTip;
    public bool showRequired;
    // tylko ilsocio wymagana
    public bool OnlyRrequired;
    // Start is called before the first frame update
    void Start()
    {
        load();

    }
    private void OnEnable()
    {
        load();
    }
    private void OnDestroy()
    {
        Manager.instance.OnMagazineUpdated.Remove(new UnityAction(loadItemDatas));
    }
    public void changeItem(Item it)
    {
        titem = it;
        load();
    }

    private void load()
    {
        // za kazdym razem na update  magazynu wykonyuj sie metoda przypsanie itema
        if(countText != null && titem != null)
        {
            // dodawnie na liste  akzedwgoeu dodania do magazynu (raz, bez powtorzen)
            Manager.get().OnMagazineUpdated.Remove(new UnityAction(loadItemDatas));
            Manager.get().OnMagazineUpdated.Add(new UnityAction(loadItemDatas));
            if(ifcount != null)
            {
                // zaladowawnie itemow
                ifcount.optionalItem = titem;
                ifcount.value = count;
                ifcount.checkItemCount();
            }
        }
        // jezeli item nei jesnt null i ma wlaczone tp i ate component to zaladuj jego wartos jako tekst 
        if(titem != null && showTip && TryGetComponent<Tip>(out var tip))
        {
            tip.text = titem.Name;
        }
        // zaladowanei dzniomi jezeli sa  jakies informacje itemc
        loadItemDatas();
    }
    // dataloader
    private void loadItemDatas()
    {
        // zaladowanei connetow countu 
        if(countText != null)
        {
            
            
            
            if(titem != null && showRequired)
            {

                if (OnlyRrequired)
                {
                    countText.text = Magazine.getItemCount(titem).ToString();
                } else
                {
                    countText.text = Magazine.getItemCount(titem).ToString() + " / " + count.ToString();
                }
                // ilosci itemow
            }
            else
            {
                //jezeli nie udalo sie funedje powyiszej zaladuj sprzyajajco umniejsza wartosc
                countText.text = count.ToString();
            }
        }
        // jezeli item istnieje to zaladuj jego tekst , icon, koszt jezeli nie to zaleada wartosi rescpeta
        if (titem != null)
        {
            if(nameText != null)
            {
                nameText.text = titem.Name;
            }
            if(icon != null)
            {
                icon.sprite = titem.Icon;
            }
            
            
        }
        // zaldowanei costextu ikonu o ile nie null
        if(recipte != null && titem == null)
        {
            if (nameText != null && recipte.results.Length > 0 && recipte.results[0] != null)
            {
                nameText.text = recipte.results[0].Name;
            }
            if (icon != null && recipte.results.Length > 0 && recipte.results[0] != null)
            {
                icon.sprite = recipte.results[0].Icon;
            }
        }

        if(costText != null)
        {
            costText.text = cost.ToString();
        }
        if(addTexttmp != null)
        {
            addTexttmp.text = addText;
        }
        
        
    }
    // po zmienie rezptrat na recpte wybierz factroy window factury
    public void factoryOpenRecepte()
    {
        FindObjectOfType<FactoryWindow>().LoadRecipte(this.recipte);
    }
    // wybrania recpetu
    public void selectRecipte()
    {
        FindObjectOfType<ReceptesWindow>().LoadRecipte(this.recipte);
    }
    // wlozenie itemu do pierwszego wolnego miejsca
    public void putItem()
    {
        FindObjectOfType<CraftingConteiner>().addItem(this.titem);
    }
}
