/*
 * Rebuilds recipe UI by clearing a container and spawning one prefab per entry. Entries are made
 * for each ingredient of a recipe, or for each locked recipe whose ingredients can all be
 * obtained.
 */
using System.Linq;
using UnityEngine;

public class recipteWindow : MonoBehaviour
{
    public GameObject itemPlace;
    public GameObject itemPrefabs;

    public GameObject listObject;
    public GameObject listPrefab;

    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void updateRecepte(recipte rec)
    {
        Manager.destroyChildrens(itemPlace);

        for(int i = 0; i < rec.ingredients.Length; i++)
        {
            Instantiate(itemPrefabs, itemPlace.transform);
        }
    }

    public void UpdateList()
    {
        Manager.destroyChildrens(listObject);
        // Listed only when still locked and every ingredient is a shop item or an unlocked recipe
        // result.
        foreach(recipte r in (Manager.get().allReciptes.Where(e => Manager.get().unlockedReciptes[Manager.get().allReciptes.IndexOf(e)] == false && Manager.get().isItemsUnlocked(e.ingredients))).ToList())
        {
            Instantiate(listPrefab, listObject.transform);
        }
        
    }
}
