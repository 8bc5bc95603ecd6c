/*
 * Runs recipe discovery. It lists recipes that are not yet unlocked and whose ingredients are all
 * unlocked items, then lets the player fill slots for one chosen recipe. On a correct match it
 * unlocks that recipe and moves on to the next one. actualItems holds one entry per slot in slot
 * order; this class only clears it and fills it with nulls. Tutorial steps 1 and 2 are tied to the
 * metal recipe.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Linq;

public class ReceptesWindow : MonoBehaviour
{
    public GameObject recpteListObject;
    public GameObject recipteListPrefab;
    public GameObject itemPlacesObject;
    public GameObject itemPlacePrefab;
    public GameObject availableItemsPlace;
    public GameObject availableItemPrefab;
    public GameObject craftingPlace;
    public Image recepteIcon;
    public TextMeshProUGUI recepteText;
    public TextMeshProUGUI wrongText;

    public recipte activeRecepte;
    /// <summary>
    /// The recipe list shown now. checkRecepte uses its order to pick which recipe to load next.
    /// </summary>
    private List<recipte> receptes;
    /// <summary>
    /// Set to 5 on a wrong check and pulled toward 0 each frame in Update, so the warning text
    /// shows and then fades.
    /// </summary>
    float wrongTextOpacity;

    public List<Item> actualItems;

    [Header("Notification")]
    public GameObject NotificationObject;

    public TextMeshProUGUI NotificationTitle;
    public Image NotificationIcon;
    public TextMeshProUGUI NotificationDescribe;
    public GameObject requiredItemsPrefab;
    public GameObject requiredItemsPlace;

    void OnEnable() {
        loadReceptesList();
    }

    void Update() {
        wrongTextOpacity = Mathf.Lerp(wrongTextOpacity, 0, 5 * Time.deltaTime);

        wrongText.color = new Color(wrongText.color.r, wrongText.color.g, wrongText.color.b, wrongTextOpacity);

    }

    public void loadItems(){
        Manager.destroyChildrens(availableItemsPlace);
        // Unlocked items that are already sitting in a slot are left out of the pick list.
        var items = Manager.get().getunlockItems().Where(e => actualItems.IndexOf(e) == -1).ToList();

        foreach (var item in items)
        {
            if(item != null && Instantiate(availableItemPrefab, availableItemsPlace.transform).TryGetComponent<ItemMenu>(out var a)){
                a.titem = item;
            }
        }
    }

    void loadReceptesList(){
        Manager.destroyChildrens(recpteListObject);
        // A recipe is listed only if it is not unlocked, isArraryInArray accepts its ingredients
        // against the unlocked items, and it has at least one result.
        receptes = Manager.get().allReciptes.Where(e => Manager.get().getunlockReciptes().IndexOf(e) == -1 && Manager.isArraryInArray(Manager.get().getunlockItems().ToArray(), e.ingredients, true) && e.results.Length!=0).ToList();

        for (int i = 0; i < receptes.Count; i++)
        {
            if(receptes[i].results.Length!=0){
                if(receptes[i].results[0] != null){
                var obj = Instantiate(recipteListPrefab, recpteListObject.transform);
                if(obj.TryGetComponent<ItemMenu>(out var IM))
                {
                    IM.titem = receptes[i].results[0];
                    IM.recipte = receptes[i];

                    // Adding this hook to the metal recipe's entry makes clicking it advance
                    // tutorial step 1.
                    if(receptes[i].results[0].Name.ToLower() == "metal"){
                        obj.AddComponent<checkTutorialStepAfterClick>().tutorialIndexes = new List<int>(){1};
                    }
                }
                }
            }
        }

    }

    /// <summary>
    /// Sets up the crafting area for one recipe. It refreshes the pick list and shows the icon and
    /// name of the first result. It then creates one empty slot per ingredient, with a matching
    /// null in actualItems. The craft button starts disabled.
    /// </summary>
    public void LoadRecipte(recipte recepteToUnlock){

        craftingPlace.SetActive(true);
        Manager.destroyChildrens(itemPlacesObject);

        if(recepteToUnlock.results.Length!=0){
            recepteIcon.sprite = recepteToUnlock.results[0].Icon;
            recepteText.text = recepteToUnlock.results[0].Name;
        }

        activeRecepte = recepteToUnlock;
        actualItems.Clear();
        loadItems();

        CraftingConteiner.Instance.updateObjects();
        CraftingConteiner.Instance.craftButton.interactable = false;

        for (int i = 0; i < recepteToUnlock.ingredients.Length; i++)
        {
            Instantiate(itemPlacePrefab, itemPlacesObject.transform);
            actualItems.Add(null);
        }

    }

    /// <summary>
    /// Checks each slot against the recipe. A slot counts as correct when it holds any of the
    /// recipe's ingredients, not necessarily the one at that position. Each slot is marked good or
    /// bad, and the recipe is unlocked only when every slot is correct.
    /// </summary>
    public void checkRecepte(){
        if(activeRecepte == null) return;
        bool allCorrect=true;

        for (int i = 0; i < activeRecepte.ingredients.Length; i++)
        {
            if(actualItems[i] ==null || activeRecepte.ingredients.ToList().IndexOf(actualItems[i]) ==-1){
                allCorrect = false;
                // Child i of CraftingConteiner's transform is treated as slot i.
                if(CraftingConteiner.Instance.transform.GetChild(i).TryGetComponent<RecipteItemPlace>(out var place)){
                place.showBad();
                }
            }else{
                 if(CraftingConteiner.Instance.transform.GetChild(i).TryGetComponent<RecipteItemPlace>(out var place)){
                place.showGood();
                }
            }
        }


        if(allCorrect){

            // The notification shows the result, with the recipe's ingredients listed below it.
            NotificationObject.SetActive(true);
            if(activeRecepte.results.Length != 0){
                NotificationTitle.text = activeRecepte.results[0].Name;
                NotificationIcon.sprite = activeRecepte.results[0].Icon;
                NotificationDescribe.text = activeRecepte.results[0].description;
            }

            if(activeRecepte.results[0].Name.ToLower() == "metal" && Manager.get().tutorialIndex == 2){
                Manager.get().changeTutorialStep();
            }

            Manager.destroyChildrens(requiredItemsPlace);
            for (int i = 0; i < activeRecepte.ingredients.Length; i++)
            {
                if(Instantiate(requiredItemsPrefab, requiredItemsPlace.transform).TryGetComponent<ItemMenu>(out var IM)){
                    IM.titem = activeRecepte.ingredients[i];
                }
            }


            // Unlocks the recipe before the list is rebuilt, so the loadReceptesList call below no
            // longer lists it.
            Manager.get().unlockRecipte(activeRecepte);

            // Loads the next recipe in the current list, or wraps to the first. E.g. with 3
            // recipes and the second one solved, index 1 < 2, so index 2 loads. If the third is
            // solved, index 2 is not < 2, so index 0 loads. When only the solved recipe was
            // listed, the crafting area closes.
            if(receptes.Count > 1){
                if(receptes.IndexOf(activeRecepte) != -1 && receptes.IndexOf(activeRecepte) < receptes.Count-1){
                    LoadRecipte(receptes[receptes.IndexOf(activeRecepte)+1]);
                }else{
                    LoadRecipte(receptes[0]);
                }
            }else{
                craftingPlace.SetActive(false);
            }

            loadReceptesList();
        }else{
            wrongTextOpacity = 5;
        }
    }
}
