/*
 * Row for one sellItem: on Start it hands the item to an ItemMenu on the same object. A click
 * opens the sell settings for it, first advancing the tutorial when it is at step 19.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class sellUiItem : MonoBehaviour
{
    public sellItem sItem;
    public Image icon;
    public Image demandBar;
    public Image attachmentBar;
    public TextMeshProUGUI Name;
    public TextMeshProUGUI price;
    public TextMeshProUGUI count;
    public GameObject undefinedDemandObject;
    public GameObject autorepeatingInfo;

    void Start()
    {
        ItemMenu itemMenu = null;
        if (TryGetComponent(out itemMenu))
        {
            itemMenu.titem = sItem.item;
        }
    }

    void Update()
    {
        
    }

    public void openSellWindow()
    {
        if(Manager.get().tutorialIndex == 19) { Manager.get().changeTutorialStep(); }
        FindObjectOfType<sellWindow>().openSellSetWindow(sItem);
    }
}
