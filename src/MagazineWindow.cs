/*
 * Shows how full the warehouse is as a bar and a used / total label, and lists one entry for each
 * stored item type. Start subscribes to Manager's OnMagazineUpdated, and the view also reloads
 * when it is enabled again, so it follows changes.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MagazineWindow : MonoBehaviour
{
    public Image fullBar;

    public GameObject prefab;
    public GameObject itemPlace;
    public TextMeshProUGUI fullText;

    Magazine mg;

    void Start()
    {
        mg = Magazine.instance;

        Manager.get().OnMagazineUpdated.Add(loadMagazineItems);
        loadMagazineItems();
    }

    void OnEnable() {
            // mg stays null until Start runs, so the first enable skips this and Start does the
            // first load.
            if(mg != null)
            loadMagazineItems();
    }
    public void loadMagazineItems(){
         if(mg.capacity >0){
        fullBar.fillAmount = (float)mg.usedCapacity / (float)mg.capacity;
        fullText.text = mg.usedCapacity.ToString() + " / " + mg.capacity;
        }else{
        fullBar.fillAmount = 1;
        fullText.text = "-";
        }

        Manager.destroyChildrens(itemPlace);
        var items = Manager.get().allItems;
        for (int i = 0; i < items.Count; i++)
        { 
            // itemCounts uses the same order as allItems. Only items with a positive count get an
            // entry, labelled with their requiredSpace.
            if(mg.itemCounts[i] > 0){
            if(Instantiate(prefab, itemPlace.transform).TryGetComponent<ItemMenu>(out var ig)){
            ig.titem = items[i];
            ig.count = mg.itemCounts[i];
            ig.addText = "x" + items[i].requiredSpace;
            }
            }

        }
    }
}
