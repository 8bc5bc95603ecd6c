/*
 * The row of crafting slots in the recipes window; its children are the slots. updateObjects shows
 * ReceptesWindow.actualItems in the slots, and the craft button works only when every slot is full.
 * addItem puts an item picked from the list into the first empty slot.
 */
using UnityEngine;
using UnityEngine.UI;

public class CraftingConteiner : MonoBehaviour
{
    public static CraftingConteiner Instance;
    public Button craftButton;

    void Awake()
    {
        Instance = this;
    }

    public void updateObjects()
    {
        var items = FindObjectOfType<ReceptesWindow>().actualItems;
        for (int i = 0; i < items.Count && i < transform.childCount; i++)
        {
            var slot = transform.GetChild(i);
            if (slot.TryGetComponent<ItemMenu>(out var itemMenu)) itemMenu.changeItem(items[i]);
            if (slot.TryGetComponent<RecipteItemPlace>(out var place)) place.clear();
        }
        craftButton.interactable = items.Count > 0 && items.IndexOf(null) == -1;
    }

    public void addItem(Item item)
    {
        var window = FindObjectOfType<ReceptesWindow>();
        int index = window.actualItems.IndexOf(null);
        if (index == -1) return;

        window.actualItems[index] = item;
        updateObjects();
        window.loadItems();
    }
}
