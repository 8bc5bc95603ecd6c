using System.Linq;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// hpieelprkad z fabryki otorowtyj jest instancja
public class FactoryWindow : MonoBehaviour
{
    public Factory thisFactory;
    public GameObject recpteListObject;
    public GameObject recipteListPrefab;

    public GameObject workSpaceObject;
    [Header("WorkSpace")]
    public GameObject ingreadientsObject;
    public GameObject resultsObject;
    public Image progressBar;
    public Toggle checkbox;
    public TextMeshProUGUI productName;
    public TextMeshProUGUI productPrice;
    public TextMeshProUGUI productDatas;
    public Image productIcon;

    public Image timeBar;
    public GameObject requiredItemListObject;
    public GameObject requiredItemListPrefab;
    public TextMeshProUGUI recipteNameText;
    public TextMeshProUGUI describe;
    public GameObject newRecipteObject;
    public Image recepteIcon;
    public recipte activeRecept;

    void Start()
    {
        
    }
    // jezeli okno jest aktyuwne zaladuj je
    private void OnEnable()
    {
        loadWindow();
    }

    // kazdy update modyfikowanie progressbara oraz warunki
    void Update()
    {
        // jezeli item jest activny fabryaka dziala i recipte nie jest nullem zmodyfikuj progress bar na podstwaie obecnego czasu i docelwoego czasu
        if (thisFactory != null && thisFactory.isActive && thisFactory.recipte != null)
        {
            progressBar.fillAmount = thisFactory.actulalTime / thisFactory.targetTime;
        }
    }
    // laduj okno 
    public void loadWindow()
    {
        checkbox.onValueChanged.RemoveAllListeners();
        // dadnie listenera do checkboxa promienia na ustawienie aktywnosic ktory po zmonianie czynnoscia wywala metode changeActiveState
        checkbox.onValueChanged.AddListener(a =>
        {
            changeActiveState();
        });
        // jezeli fabryka nei istnije to nie wykonuj metody
        if (thisFactory == null)
        {
            return;
        }

        

        // wyciszanie okna do tworzenei recpeta z fabryki
        newRecipteObject.SetActive(false);
        // wzystkie dostepne do tej pory reciptes w liczbie list w ktorej element sa recipte            vv filtrowanie, usun item bez resultatu
        List<recipte> itemsToCreate = Manager.get().getunlockReciptes().Where(e=>e.results.Length != 0).ToList();

        // update listy reciptow z ponad
        Manager.destroyChildrens(recpteListObject);
        Debug.Log(itemsToCreate.Count);
        // iteracja po wszystkich uzyskanych reciptach
        for (int i = 0; i < itemsToCreate.Count; i++)
        {
            // tworzenei przycsiku reciptu
            GameObject newItem = Instantiate(recipteListPrefab, recpteListObject.transform);
            // TryGetComponenet dajemy zmienna out na typ a druga zmienna wrzucamy nia component
            if (newItem.TryGetComponent<ItemMenu>(out var itemMenu))
            {
                itemMenu.recipte = itemsToCreate[i];

                // ======================================== tutorial ========================================
                if (itemsToCreate[i].results[0].Name.ToLower() == "metal")
                {
                    newItem.AddComponent<checkTutorialStepAfterClick>().tutorialIndexes = new List<int>() { 7 };
                }
            }

        }
        // ustawienei recepte instancji na recepte aktualnie urcuchmiowny z klasy
        activeRecept = thisFactory.recipte;

        // ustawienie windowsa reciptu
        loadWorkSpace();
    }

    // lodoawanie okna informacyjnego reciptu
    public void loadWorkSpace()
    {
        if (thisFactory.recipte != null)
        {
            workSpaceObject.SetActive(true);
        }
        else
        {
            workSpaceObject.SetActive(false);
            return;
        }
        // cheboxa uoszkwe luwzgelndniajc akutalny stan fabryki
        checkbox.SetIsOnWithoutNotify(thisFactory.isActive);
        if (thisFactory.recipte != null)
        {
            // ustawinie wtrudbutow obiektu na te zawarte w recepcie
            productIcon.sprite = activeRecept.results[0].Icon;
            productName.text = activeRecept.results[0].Name;
            productPrice.text = ((thisFactory.recipte.workersPrice + thisFactory.recipte.waterPrice + thisFactory.recipte.powerPrice).ToString()) + "$";

            // update listy iteamow z ponad
            Manager.destroyChildrens(ingreadientsObject);
            // iteracja po skladnikach receptu
            for (int i = 0; i < thisFactory.recipte.ingredients.Length; i++)
            {
                Item item = thisFactory.recipte.ingredients[i];
                // tworzenei przyciksu dla skladnikow  zmienia z listy reciptow na pole wymatunkowe
                GameObject newItem = Instantiate(requiredItemListPrefab, ingreadientsObject.transform);
                if (newItem.TryGetComponent<ItemMenu>(out var itemMenu))
                {
                    itemMenu.titem = item;
                    itemMenu.count = thisFactory.recipte.ingredientsCount[i];
                    itemMenu.icon.sprite = item.Icon;
                    // wybranie ilsoci wymatnych przedmoitow
                    itemMenu.showRequired = true;

                }

            }
            // ustawienie informacji o rescepcie
            productDatas.text = string.Format("Pracownicy : {0}$ \nPrąd: {1}$\nWoda:{2}$", thisFactory.recipte.workersPrice, thisFactory.recipte.powerPrice, thisFactory.recipte.waterPrice);
            
            //update reciptow 
            Manager.destroyChildrens(resultsObject);
            // iteracja po produktach receptu
            for (int i = 0; i < thisFactory.recipte.results.Length; i++)
            {
                Item item = thisFactory.recipte.results[i];
                // instalcje przyicksow 
                GameObject newItem = Instantiate(requiredItemListPrefab, resultsObject.transform);
                if (newItem.TryGetComponent<ItemMenu>(out var itemMenu))
                {
                    // item menu w lsocie resultsObejct
                    itemMenu.titem = item;
                    itemMenu.icon.sprite = item.Icon;
                    // jezeli brakuje ilosci dla tego produktu w recepcie to ustawiamy ja na 1
                    if (thisFactory.recipte.resultsCount.Length > i)
                    {
                        itemMenu.count = thisFactory.recipte.resultsCount[i];
                    }
                    else
                    {
                        itemMenu.count = 1;
                    }
                    itemMenu.icon.sprite = itemMenu.titem.Icon;
                    // uszkwe nie ilsoc a czy jest na alrsoe riodemdz zycom
                    itemMenu.showRequired = true;
                    itemMenu.ifcount = null;
                }

            }

        }


        
    }
    // zaladowanei okna wtyworznia rescpet
    public void LoadRecipte(recipte rec)
    {
        // nie zaldouj rescept jezei taki sam
        if(activeRecept == rec)
        {
            return;
        }
        // widzoczne okno wtotyzaj
        newRecipteObject.SetActive(true);
        //zapisanei rescepcu w instancji rescepcie wybranym
        activeRecept = rec;
        // zapission nazwy
        recipteNameText.text = rec.results[0].Name;
        // ustawienei filla progresu fillamount od 0 do 1 wzgledem czasu z najwiekam czeakim produkcji 
        // najwieksaczsem produkcji jego znajduemo wysotrujm wywe Visortem wszyskich racpetow , uzywajc expresji labda z zmienmaE
        timeBar.fillAmount = rec.time/Manager.instance.allReciptes.OrderByDescending(e=>e.time).First().time;
        // infromacje
        describe.text = string.Format("Pracownicy : {0}$ \nPrąd: {1}$\nWoda:{2}$", rec.workersPrice, rec.powerPrice, rec.waterPrice);
        // ustawienei ikony
        recepteIcon.sprite = rec.results[0].Icon;
        // update listy
        Manager.destroyChildrens(requiredItemListObject);
        // iteracja po skladnikach receptu
        for (int i = 0; i < rec.ingredients.Length; i++)
        {
            Item ingredient = rec.ingredients[i];
            // tworznie 
            GameObject newItem = Instantiate(requiredItemListPrefab, requiredItemListObject.transform);
            if (newItem.TryGetComponent<ItemMenu>(out var itemMenu))
            {
                itemMenu.titem = ingredient;
                itemMenu.count = rec.ingredientsCount[i];
                itemMenu.icon.sprite = ingredient.Icon;
                itemMenu.showRequired = true;

            }

        }
    }

    // wywoylana metoda z buttona
    public void change()
    {
        if(Manager.get().tutorialIndex == 8)
        {
            Manager.get().changeTutorialStep();
        }

        checkbox.onValueChanged.RemoveAllListeners();
        // ustawienei reciptu fabryaki na recept obejktu
        thisFactory.recipte = activeRecept;
        // uastwinie jego aktywnsiic na wlaczony
        thisFactory.isActive = true;
        // zanjzdowanien cehpbowa
        checkbox.isOn = true;
        // zaladuj cale okno
        loadWindow();
    }

    // zmiazn aktywnosic fabryki w helper do tcheck boxa (nie usnujo tego w przyszlosci)
    public void changeActiveState()
    {
        thisFactory.isActive = !thisFactory.isActive;
    }
}
