using System.Collections.Generic;
using UnityEngine;

public class Magazine : MonoBehaviour
{
    public static Magazine instance;
    public int capacity;
    public int usedCapacity;

    public int magazineIndex = 1;
    public List<int> itemCounts = new List<int>();
    

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }else
        {
            Debug.LogError(name);
        }
        // antyzapis kliknecjen.
        Manager m = FindObjectOfType<Manager>();
        magazineIndex = m.map;
        for (int i = 0; i < m.allItems.Count; i++)
        {
            itemCounts.Add(0);
        }


    }
    private void Start()
    {
        updateCapity();
    }
    private void Update()
    {
        
    }

    public void updateCapity()
    {
        int newCapacity= 0;
        // aktualizaca poszczegolnego minumum kazdeog magazynu
        foreach (BuildingMagazine magazine in FindObjectsOfType<BuildingMagazine>())
        {
            newCapacity += magazine.Capity;
        }
        // aktualizacja maxiamlnego minimum
        capacity = newCapacity;

        int newUsedCapacity = 0;
        // aktualizaja zajetego mimnimum
        foreach (Item item in Manager.instance.allItems)
        {
            int it = getItemIndex(item);

            newUsedCapacity += item.requiredSpace * itemCounts[it];
        }
        //aktualizacja zajetego minimum
        usedCapacity = newUsedCapacity;

    }

    // dodawanei itemow do magazynu , w ktorych uzwycaany jets core
    public static void addItem(Item item, int count = 1)
    {
       // pobramniee itemindex
        int itemIndex = Magazine.getItemIndex(item);
        // jezelui istniej to
        if (itemIndex > -1)
        { // odnajdz w listcie itemincdesse i dodaj liczbe do niego i modysyfkuj wartosc
            instance.itemCounts[itemIndex] += count;
            instance.updateCapity();
            // uastawowywaj zaktulizlizowaanie wartosc w liscie serived obejctow 
            Manager.get().magazineUpdated();
        }

    }

    public static void removeItem(Item item, int count = 1)
    {
        int itemIndex = Magazine.getItemIndex(item);
        // odjecanie ilsoci checmy  musunać  licbze ktora będzie pwoniżej 0 jej wartść jest tm 000
        instance.itemCounts[itemIndex] -= count;
          // clampowanei filtrowanei spordem naszch wartosci jest clampiwowoanie jest pomoceych
        //  odrzucanei wartosci z zaalozonego zakresu;  albo jezeli cfg jest mniejny niz vfg zwroci dfg
        instance.itemCounts[itemIndex] = (int)Mathf.Clamp(instance.itemCounts[itemIndex], 0, float.PositiveInfinity);
        instance.updateCapity();
        // aktualizacja itemow
        Manager.get().magazineUpdated();

    }

    // pobieranei index itemu 
    public static int getItemIndex(Item item)
    {
        return Manager.getItemIndex(item);
    }

    // jaka ie lscb tych itemow jets w magazynie 
    public static int getItemCount(Item item)
    {
        // jezeli istanca  sie rownie nullem to zwroc 0

        if (instance == null)
        {
            return 0;
        }
        // jezeli instancja nie jest null,  i liczby itemicw w dopuscuszczalnym zakrezsi to zwroc 0
        if (instance != null && instance.itemCounts.Count <= Manager.get().allItems.IndexOf(item))
        {
            return 0;
        }
        // filtrowanei nie nullem jezeli jest to wroc 0
        if( Manager.get().allItems.IndexOf(item)== -1)
        {
            return 0;
        }
        
        return instance.itemCounts[Manager.get().allItems.IndexOf(item)];
    }
    public static bool isFit(Item item, int count = 1)
    {
        return instance.capacity - instance.usedCapacity - item.requiredSpace * count >= 0;
    }



}
