using System.Collections.Generic;
using UnityEngine;

// klasa zawierajaca wszyskie mozliwe do kupienia/wybudowania budynki oraz ich miejsca ich budowania 
public enum buildingType { factory, magazine, shop }
[System.Serializable]
public class factoryDatas
{
    public float actualTime;
    public int recepteIndex;
    public bool active;
}
[System.Serializable]
public class playerBuilding
{
    public buildingType type;
    public int level;
    //miejsce na budynek nie mozna go stad ruszac
    public int placeIndex;
}

public class Buildings : MonoBehaviour
{
    public static Buildings instance;
    [Header("PlayerDatas")]
    public List<playerBuilding> buildings = new List<playerBuilding>();
    // tymczasoewo lockuje budynek
    public List<bool> isLoaded = new List<bool>();
    [Header("Places")]
    public List<GameObject> places = new List<GameObject>();
    List<GameObject> buildingsGameObjects = new List<GameObject>();
    [Header("Prefabs")]
    public GameObject[] Factoris;
    public GameObject[] Magazines;
    public GameObject[] Shops;
    public int factoryCost;
    public int magazineCost;
    public float shopCost;

    public BuildingPlace activeBuildingPlace;
    List<factoryDatas> FactorisComopnents = new List<factoryDatas>();

    void Awake()
    {
        instance = this;

        foreach (BuildingPlace go in FindObjectsOfType<BuildingPlace>())
        {

        }
    }

    void Update()
    {

    }

    // ladowanie placów z budynkami
    public void loadBuildings()
    {
        // licznik zliczajacy pozycje w seznamie budynkow
        int i = 0;
        if(Save.isset("FactorisComopnents"))
        {
            FactorisComopnents = Save.getList<factoryDatas>("FactorisComopnents");
        }
        //iteracja po budynkach gracza
        foreach (playerBuilding building in buildings)
        {
            if(isLoaded.Count <= i || (isLoaded.Count > i && !isLoaded[i]))
            {
                GameObject place = places[building.placeIndex];
                // usuniecie zawartosci obiektu miejsca przeznaczoengo na budynek
                foreach (var item in place.transform.GetComponentInChildren<Transform>())
                {
                    Destroy(((Transform)item).gameObject);
                }

                GameObject newObject = null;
                // wybieranie obiektu ktorego zaladowac
                switch (building.type)
                {
                    case buildingType.factory:
                        newObject = Factoris[Mathf.Clamp(building.level, 0, Factoris.Length - 1)];
                        break;
                    case buildingType.magazine:
                        newObject = Magazines[Mathf.Clamp(building.level, 0, Magazines.Length - 1)];
                        break;
                    case buildingType.shop:
                        newObject = Shops[Mathf.Clamp(building.level, 0, Shops.Length - 1)];
                        break;
                    default:
                        break;
                }
                if (newObject != null)
                {
                    // tworzenie obiektu
                    GameObject go = Instantiate(newObject, place.transform);
                    // jezeli poprzedni list componentow fabryk nie jest pusty, nie jest nullem, iteracja po zapisanych wartowsciacvh nie przekroczyla ewenutaklangeo zakresu to zaladuj ja
                    if (FactorisComopnents.Count > i && FactorisComopnents[i] != null && building.type == buildingType.factory)
                    {
                        // component fabryki
                        Factory factory = go.GetComponentInChildren<Factory>();
                        // wartosc w seznamie zapisanych budynkow poprzez index petli foreach
                        factoryDatas elem = FactorisComopnents[i];


                        // ladownaie poprzedniej wartosci
                        if (elem.recepteIndex != -1)
                        {
                            factory.recipte = Manager.get().allReciptes[elem.recepteIndex];
                        }
                        else
                        {
                            factory.recipte = null;
                        }
                        factory.recepteIndex = elem.recepteIndex;
                        factory.isActive = elem.active;
                        factory.cancelProduction();
                        factory.startProduction(elem.actualTime);
                    }
                    buildingsGameObjects.Add(go);
                }
                if(isLoaded.Count <= i)
                {
                    isLoaded.Add(true);
                }
                else
                {
                    isLoaded[i] = true;
                }
            }
            i++;
        }

    }

    public void saveBuildings()
    {
        if (buildings.Count > 0)
        {
            Save.setInt("IssetAnyBuilding", 1);
            Save.setList<playerBuilding>("BuildingsDatas", buildings);


            FactorisComopnents.Clear();
            // zapisywanie danych poszczegolnych budynkow
            foreach (GameObject building in buildingsGameObjects)
            {
                if (building != null)
                {
                    Factory factory = building.GetComponentInChildren<Factory>();
                    if (factory != null)
                    {
                        FactorisComopnents.Add(new factoryDatas()
                        {
                            actualTime = factory.actulalTime,
                            recepteIndex = factory.recepteIndex,
                            active = factory.isActive
                        });

                    }
                    else
                    {
                        FactorisComopnents.Add(null);
                    }
                }
            }
            if (FactorisComopnents.Count > 0)
            {
                Save.setList<factoryDatas>("FactorisComopnents", FactorisComopnents);
            }
        }
    }
    // okno wywolujace sie po kliknieciu na miejsec na budynek
    public void addWindow(BuildingPlace bp)
    {
        activeBuildingPlace = bp;
        // jzeeli spelninio sie zlozonego celu misi wcesniejszej to workufj przyciks outka
        if (Manager.get().lockShop)
        {
            Manager.get().shopButton.SetActive(false);
        }
        Manager.get().buildFactoryWindow.SetActive(true);
    }

    //dodawania budyuynkow
    public void addBuilding(buildingType type, GameObject buildPlace)
    {
        // zapisanie budynkow
        saveBuildings();
        // dodawanie budynku
        buildings.Add(new playerBuilding()
        {
            type = type,
            level = 1,
            placeIndex = places.IndexOf(buildPlace)
        });
        //ustawiwnaie wartosci "isLoaded" na false zeby sie zaladowal nowy budynek
        isLoaded.Add(false);
        // zaladowanie budynkow
        loadBuildings();
        // updatowanie ardzuo
        Manager.get().magazineUpdated();
        // zamkniece window
        Manager.get().buildFactoryWindow.SetActive(false);
        // zapusiywanie budynkow
        saveBuildings();
    }
    // przycisesk dodawania budynku 
    public void _addMagazine()
    {
        // jezeli nie za duzo pieniedzy lub nie wibrano miejsca na budynek to wyjdz z metody
        if (Manager.get().money < magazineCost || activeBuildingPlace == null)
        {
            return;
        }
        // jezeli trwa tutorial i indes jest za maly to wyjdz
        if(Manager.get().isTutorialActive && Manager.get().tutorialIndex < 14){
            return;
        }
        // dodanie budynku o wybranej pozycji
        addBuilding(buildingType.magazine, activeBuildingPlace.gameObject);

        // kupienie budynku 
        Manager.get().purchase(magazineCost);

    }

    public void _addFactory()
    {
        if (Manager.get().money < factoryCost || activeBuildingPlace == null)
        {
            return;
        }
        // jezeli trwa tutorial i indes jest za maly to wyjdz
        if(Manager.get().isTutorialActive && Manager.get().tutorialIndex < 4){
            return;
        }
        //dodaj fabryke
        addBuilding(buildingType.factory, activeBuildingPlace.gameObject);

        Manager.get().purchase(factoryCost);

    }
    public void _addShop()
    {
        if (Manager.get().money < shopCost || activeBuildingPlace == null)
        {
            return;
        }
        if(Manager.get().isTutorialActive && Manager.get().tutorialIndex < 16){
            return;
        }
        Manager.get().lockShop = true;
        addBuilding(buildingType.shop, activeBuildingPlace.gameObject);

        Manager.get().purchase(shopCost);

    }


}
