using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

// zaladowawnie list itemow
public class ItemListLoader : MonoBehaviour
{
    public GameObject prefab; // prefab item  menu
    public List<Item> items;// lsta wszytskich itemos
    public List<recipte> reciptes; // liczby wszystich mozliwch racptow

    [Header("ObjectValues")]
    public Image icon;
    [Space(10)]
    public TextMeshProUGUI nameText;
    public TextMeshProUGUI costText;
    public TextMeshProUGUI timeText;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    // laduj wyglad itemow gettowych do zakupu
    public void loadObject()
    {
        // usuwanie wszystkich wartosci sporod listy
        Manager.destroyChildrens(gameObject);
        // licznik iteracji
        int i = 0;
        // iteracja po wszystkich itemach do zakupu
        foreach (var item in items)
        {
            // instalcja przyicsku na podstwie prefaba
            GameObject newItem = Instantiate(prefab, transform);
            // jezeli TryGetComponent  zwroci gametbjket gameobject out  na bool i sie to uda  wtedy 
            if (newItem.TryGetComponent<ItemMenu>(out var itemMenu))
            {
                itemMenu.titem = item;
                // jezeli recepcije z rescept itemow 
                if (reciptes.Count > i && reciptes[i] != null)
                {
                    itemMenu.recipte = reciptes[i];
                }
                
            }
            i++;
        }

    }
}
