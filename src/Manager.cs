/*
 * Central game controller reached through a static instance. It holds the money, the recipe and
 * shop catalogs, the window switching and the tutorial. unlockedReciptes is indexed like
 * allReciptes, and shopItemMultiplayers like shopItems. Start loads the save and then drives
 * periodic work through InvokeRepeating: money settlement, week end and tutorial refresh. Other
 * components subscribe by adding actions to the OnEndWeek, OnMagazineUpdated and OnMoneyChanged
 * lists, which run in order with null entries skipped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using System.Linq;
using System;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class Manager : MonoBehaviour
{
    public static Manager instance;
    
    [Header("Varialbes")]
    public float money;
    /// <summary>
    /// dynamicMoney is the running balance; money is its rounded, non-negative copy, refreshed on
    /// each settlement and shown on screen.
    /// </summary>
    public float dynamicMoney;
    public bool lockShop = false;

    [Header("UI")]
    public GameObject magazineWindow;
    public GameObject factoryWindow;
    public GameObject sellWindow;
    public GameObject shopWindow;
    public GameObject buildFactoryWindow;
    public GameObject recepteWindow;
    /// <summary>
    /// Replaced in Awake with the six window references, so closeAllWindows and isAllWindowClosed
    /// act on exactly these.
    /// </summary>
    public GameObject[] windows;
    public GameObject shopButton;

    [Space(15)]
    public TextMeshProUGUI moneyCount;



    [Header("items")]
    public List<Item> allItems = new List<Item>();
    public List<recipte> allReciptes = new List<recipte>();
    public List<recipte> reciptesUnlockOnStart = new List<recipte>();
    /// <summary>
    /// Entry i tells whether allReciptes[i] is unlocked.
    /// </summary>
    public List<bool> unlockedReciptes = new List<bool>();

    public List<ShopItem> shopItems = new List<ShopItem>();
    /// <summary>
    /// Entry i scales the price of shopItems[i] in getCreateCost.
    /// </summary>
    public List<float> shopItemMultiplayers = new List<float>();
    public float workerMulitplayer = 1;
    public float powerMultiplayer = 1;
    public float waterMultiplayer = 1;

    [Header("Map")]
    public int map;

    [Header("settings")]
    public int Settlementperiod;
    public int WeekTime;
    public float sellMargin;
    public float priceFallOff;
    public float randomPercent;
    [Header("settings")]
    public bool isTutorialActive = true;
    public int tutorialIndex;
    public List<tutorialStep> tutorialSteps = new List<tutorialStep>();
    public tutorialStep activeTutorialStep;
    public tutorialStepObject tso;

    [Header("Start Values")]
    public float startMoney = 10000;

    [Header("Events")]
    public List<UnityAction> OnEndWeek = new List<UnityAction>();
    public List<UnityAction> OnMagazineUpdated = new List<UnityAction>();
    public List<UnityAction> OnMoneyChanged = new List<UnityAction>();

    List<Button> lockButtonList = new List<Button>();

    [Header("others")]
    public GameObject cameraObject;
    float oldMoney;


    

    private void Awake()
    {
        instance = this;

        windows = new GameObject[]
        {
            magazineWindow,
            factoryWindow,
            sellWindow,
            shopWindow,
            buildFactoryWindow,
            recepteWindow
        };

        

        // Pad the parallel lists so every recipe and shop item has a slot: new recipes start
        // locked and new shop items get a multiplier of 1.
        while(unlockedReciptes.Count < allReciptes.Count) { unlockedReciptes.Add(false); }

        while(shopItemMultiplayers.Count < shopItems.Count) { shopItemMultiplayers.Add(1); }



        foreach(recipte r in allReciptes)
        {
            bool b = true;
            foreach(Item it in r.ingredients)
            {
                if ((from e in shopItems where e.item == it select e).Count() > 0)
                {
                    b = false;
                }
            }

        }

        tso = FindObjectOfType<tutorialStepObject>(true);
    }

    void Start()
    {
        // Set before loading, so a saved Money value overrides startMoney while a fresh game keeps
        // it.
        dynamicMoney = startMoney;
        Save.load();
        
        // Step back one so changeTutorialStep advances to the loaded or default index itself and
        // schedules showing that step.
        if(isTutorialActive) { tutorialIndex--;changeTutorialStep(); }

        cameraObject = FindObjectOfType<MainCamera>().gameObject;

        InvokeRepeating("addFirst", 3f, 5f);
        InvokeRepeating("UpdateMoney", 0f, Settlementperiod);
        InvokeRepeating("EndWeek", WeekTime, WeekTime);
        InvokeRepeating("loadTutorialStep", 1f, 1f);

        // Applied after loading, so these recipes end up unlocked even if the save marked them
        // locked.
        foreach (recipte b in reciptesUnlockOnStart)
        {
            unlockedReciptes[allReciptes.IndexOf(b)] = true;
        }
    }

    void Update()
    {
        if (Input.GetKey(KeyCode.LeftControl) && Input.GetKey(KeyCode.LeftShift) && Input.GetKeyDown(KeyCode.S))
        {
            Save.save();
        }

        // Deletes every PlayerPrefs key, wiping all progress that Save wrote.
        if (Input.GetKey(KeyCode.LeftControl) && Input.GetKey(KeyCode.LeftShift) && Input.GetKey(KeyCode.LeftAlt) && Input.GetKeyDown(KeyCode.P))
        {
            PlayerPrefs.DeleteAll();
        }
    }

    public void saveAndExit()
    {
        Save.save();
        SceneManager.LoadSceneAsync("Menu");
    }

    public static int getItemIndex(Item item)
    {
        return instance.allItems.IndexOf(item);
    }

    void addFirst()
    {

    }
    public static Manager get()
    {
        return FindObjectOfType<Manager>();
    }

    /// <summary>
    /// Rounds dynamicMoney and clamps it at zero, so -12.6 shows as 0 and 1234.4 as 1234.
    /// OnMoneyChanged listeners run only when the shown value differs from the previous settlement.
    /// </summary>
    public void UpdateMoney()//wykonywanie co cyklu
    {
        money = Mathf.Clamp(Mathf.Round(dynamicMoney),0, float.PositiveInfinity);

        UpdateMoneyDisplay();
       
        if (money != oldMoney)
        {
            invokeEventList(OnMoneyChanged);
        }
        oldMoney = money;
    }

    /// <summary>
    /// Deducts from both balances so the display changes at once. The shown value can drop below
    /// zero until the next UpdateMoney recomputes it from dynamicMoney.
    /// </summary>
    public void purchase(float value)//zakup i aktualizacja wyswietlacza
    {
        money -= value;
        
        UpdateMoneyDisplay();

        dynamicMoney -= value;
       

    }

    public void UpdateMoneyDisplay()
    {
        moneyCount.text = string.Format("<#FC0>Budżet </COLOR>: <u>{0}$</u>",money);
    }

    void EndWeek()
    {
        foreach(UnityAction a in OnEndWeek)
        {
            a?.Invoke();
        }
    }

    public void magazineUpdated()
    {
        foreach (UnityAction a in OnMagazineUpdated)
        {
            a?.Invoke();
        }
    }

    /// <summary>
    /// Each Open method calls this first, so only the requested window stays visible.
    /// </summary>
    void closeAllWindows()
    {
        foreach(GameObject g in windows)
        {
            g.SetActive(false);
        }
    }

    public void OpenMagazineWindow()
    {
        closeAllWindows();
        magazineWindow.SetActive(true);
    }

    public void OpenSellWindow()
    {
        closeAllWindows();
        sellWindow.SetActive(true);
    }

    public void OpenFactoryWindow(Factory actFactory)
    {
        closeAllWindows();
        factoryWindow.GetComponentInChildren<FactoryWindow>(true).thisFactory = actFactory;
        factoryWindow.SetActive(true);
    }

    public void OpenShopWindow()
    {
        closeAllWindows();
        shopWindow.SetActive(true);
        
    }

    public void OpenRecepteWindow()
    {
        closeAllWindows();
        recepteWindow.SetActive(true);
    }

    public bool isAllWindowClosed()
    {
        foreach (GameObject g in windows)
        {
            if (g.activeSelf) { return false; }
        }

        return true;
    }


    /// <summary>
    /// Destroy is deferred to the end of the frame, so childCount stays constant during the loop
    /// and every child is reached. Old children still exist for the rest of this frame.
    /// </summary>
    public static void destroyChildrens(GameObject obj)
    {
        if(obj.transform == null) { return; }
        Transform obj_ = obj.transform;
        for (int i = 0; i < obj_.childCount; i++)
        {
            if(obj_.GetChild(i) != null)
            {
                Destroy(obj_.GetChild(i).gameObject);
                
            }
        }
    }

    public List<recipte> getunlockReciptes()
    {
        List<recipte> rlist = new List<recipte>();

        for(int i = 0;i < allReciptes.Count; i++)
        {
            // The bounds check makes recipes without a slot count as locked instead of throwing.
            if (unlockedReciptes.Count > i && unlockedReciptes[i])
            {
                rlist.Add(allReciptes[i]);
            }
        }

        return rlist;
    }

    /// <summary>
    /// Union of shop items and the results of unlocked recipes, with shop items first and
    /// duplicates dropped.
    /// </summary>
    public List<Item> getunlockItems()
    {
        List<recipte> r = getunlockReciptes();
        List<Item> itemList = new List<Item>();
        foreach (ShopItem i in shopItems)
        {
            if(itemList.IndexOf(i.item) == -1)
            {
                itemList.Add(i.item);
            }
        }
        foreach (recipte rec in r)
        {
            foreach (Item i in rec.results)
            {
                if (itemList.IndexOf(i) == -1)
                {
                    itemList.Add(i);
                }
            }
        }

        return itemList;
    }

    public void unlockRecipte(recipte recpteToUnlock)
    {
        if(allReciptes.IndexOf(recpteToUnlock) != -1)
        {
            unlockedReciptes[allReciptes.IndexOf(recpteToUnlock)] = true;
        }
    }

    /// <summary>
    /// Checks only count and membership: ingredients [A, A] accept items [A, B], while ingredients
    /// [A, B] reject [A, A] because B is missing.
    /// </summary>
    public bool correctRecepte(List<Item> items, recipte recept)
    {
        if(items.Count != recept.ingredients.Length) { return false; }

        foreach(Item i in recept.ingredients)
        {
            if(items.IndexOf(i) == -1)
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// A shop item costs price times multiplier divided by pack size, times count: price 100,
    /// multiplier 1.5, pack 10 and count 4 give 60. Otherwise the first recipe producing the item
    /// is priced recursively, and an item with neither source costs 0.
    /// </summary>
    public float getCreateCost(Item item, float count = 1)
    {
        IEnumerable<ShopItem> shopItem = from e in shopItems where e.item == item select e;
        if (shopItem.Count() != 0)
        {
            return shopItem.First().price * shopItemMultiplayers[shopItems.IndexOf(shopItem.First())] / shopItem.First().count * count;
        }
        else
        {
            IEnumerable<recipte> recept = from e in allReciptes where e.results.ToList().IndexOf(item) != -1 select e;
            
            if(recept.Count() != 0)
            {
                recipte r = recept.First();
                float c = 0;

                int index = 0;
                foreach(Item i in r.ingredients)
                {
                    c += getCreateCost(i, r.ingredientsCount[index]);
                    index++;
                }


                // One recipe run: summed ingredient costs plus power, worker and water prices
                // scaled by their multipliers, all times count. resultsCount is not divided out.
                return (c + r.powerPrice * powerMultiplayer + r.workersPrice * workerMulitplayer +r.waterPrice * waterMultiplayer) * count;
            }
            else
            {
                return 0;
            }
        }
    }

    /// <summary>
    /// Counts only results of unlocked recipes; items sold by the shop alone do not count.
    /// </summary>
    public bool isItemUnlocked(Item item)
    {
        return (from e in allReciptes where unlockedReciptes[allReciptes.IndexOf(e)] == true && e.results.ToList().IndexOf(item) != -1 select e).Count() != 0;
    }

    /// <summary>
    /// Returns true at once when every item is a shop item or an unlocked result. Otherwise it
    /// checks each item against unlocked recipes, and any failure gives false. An empty array gives
    /// true.
    /// </summary>
    public bool isItemsUnlocked(Item[] items)
    {
        bool r = true;
        if(isArraryInArray(getunlockItems().ToArray(), items, true))
        {
            return true;
        }
        foreach (Item i in items)
        {
            if (!isItemUnlocked(i))
            {
                r = false;
            }
        }

        return r;
    }

    /// <summary>
    /// With 3 steps, index 1 becomes 2, and since 2+1 equals 3 another call is scheduled in 5
    /// seconds. That call finds 3 &lt; 3 false, ends the tutorial and hides its object.
    /// </summary>
    public void changeTutorialStep()
    {
        if(tutorialIndex + 1 < tutorialSteps.Count && isTutorialActive)
        {
            tutorialIndex++;
            Invoke("loadTutorialStep",0.01f);
            if(tutorialIndex + 1 == tutorialSteps.Count)
            {
                Invoke("changeTutorialStep", 5f);
            }
        }
        else
        {
            isTutorialActive = false;
            tso.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Also runs every second through InvokeRepeating; tutorialIndex must be a valid index into
    /// tutorialSteps.
    /// </summary>
    public void loadTutorialStep()
    {
        activeTutorialStep = tutorialSteps[tutorialIndex];


        loadTutorialObject();
        
        if(tso != null && tso.text != null)
        {
            tso.text.text = activeTutorialStep.text;
        }
            
    }

    /// <summary>
    /// Hides every tutorialStepObject, inactive ones included, then shows the highest-priority one
    /// whose parent is active. At least one such object must exist, since First() throws on an
    /// empty sequence.
    /// </summary>
    public void loadTutorialObject()
    {
        if (isTutorialActive)
        {
            List<tutorialStepObject> tsos = FindObjectsOfType<tutorialStepObject>(true).ToList();
            foreach (tutorialStepObject t in tsos)
            {
                t.gameObject.SetActive(false);
            }
            tso = (from e in tsos
                   where e.transform.parent.gameObject.activeSelf
                   orderby e.priority descending
                   select e).First();

            tso.gameObject.SetActive(true);

        }
    }

    public static void invokeEventList(List<UnityAction> events)
    {
        foreach(UnityAction a in events)
        {
            a?.Invoke();
        }
    }

    public static bool isListInList<T>(List<T> list, List<T> search, bool requireAll = true)
    {
        return isArraryInArray(list.ToArray(), search.ToArray(), requireAll);
    }

    /// <summary>
    /// With requireAll, returns true only when each search element is in array, and an empty search
    /// gives true. Without it, returns true on the first shared element, and false when nothing is
    /// shared or search is empty.
    /// </summary>
    public static bool isArraryInArray<T>(T[] array, T[] search, bool requireAll = true)
    {
        bool o = requireAll;
        List<T> arrayList = array.ToList();
        

        foreach (T i in search)
        {
            if (requireAll)
            {

                if (arrayList.IndexOf(i) == -1)
                {
                    o = false;
                }
            }
            else
            {
                if (arrayList.IndexOf(i) != -1)
                {
                    return true;
                }
            }
        }
        return o;
    }

    /// <summary>
    /// squere is the width and height of a rectangle centred on position, with inclusive edges.
    /// Size (4,2) at the origin accepts x from -2 to 2 and y from -1 to 1, so (2,1) is inside.
    /// </summary>
    public static bool inSquere(Vector2 squere, Vector2 point, Vector2 position = new Vector2())
    {
        Vector2 v = squere / 2;
        Vector4 os = new Vector4(position.x - v.x, position.x + v.x, position.y - v.y, position.y + v.y);


        return point.x >= os.x && point.x <= os.y && point.y >= os.z && point.y <= os.w;
    }
}
