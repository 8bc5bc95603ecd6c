/*
 * Lists one ShopObject row per shop listing that has an item. It also fades a "storage full"
 * message. The message is aimed at full opacity while Magazine is at capacity, and flashed by
 * shopFullMessage when a purchase doesn't fit.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Events;

public class ShopWindow : MonoBehaviour
{
    public static ShopWindow instance;
    public GameObject shopItemPrefab;
    public GameObject shopItemsPlace;
    public TextMeshProUGUI fullText;

    float fullTextOpacity;
    float targetFsullTextOpacity;

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        Manager.get().OnMagazineUpdated.Add(new UnityAction(onmagazineUpdated));
    }

    void OnEnable()
    {
        loadWindow();
        fullText.color = new Color
            (fullText.color.r, fullText.color.g, fullText.color.b, 0);
    }

    // Update is called once per frame
    void Update()
    {
        // Each frame, the opacity moves part of the way toward the target, at a rate of 5 per
        // second.
        fullTextOpacity = Mathf.Lerp
            (fullTextOpacity, targetFsullTextOpacity, 5 * Time.deltaTime);
        fullText.color = new Color(fullText.color.r, fullText.color.g, fullText.color.b, fullTextOpacity);
    }

    public void loadWindow()
    {
        Manager.destroyChildrens(shopItemsPlace);

        var shopitems = Manager.get().shopItems;
        for (int i = 0; i < shopitems.Count; i++)
        {
            // Listings without an item get no row.
            if (shopitems[i].item != null)
            {
                GameObject g = Instantiate(shopItemPrefab, shopItemsPlace.transform);

                if (g.TryGetComponent<ItemMenu>(out ItemMenu IM))
                {
                    IM.titem = shopitems[i].item;

                    if (g.TryGetComponent<ShopObject>(out ShopObject so))
                    {
                        so.changeCount(1);
                    }
                }
            }
        }
    }

    public void onmagazineUpdated()
    {
        // The message is aimed at full opacity only while used capacity equals capacity exactly.
        if(Magazine.instance.capacity == Magazine.instance.usedCapacity)
        {
            targetFsullTextOpacity = 1;
        }
        else
        {
            targetFsullTextOpacity = 0;
        }

    }

    public void shopFullMessage()
    {
        // Starting from 5, the lerp takes longer to fall below full opacity than it would from 1.
        fullTextOpacity = 5;
    }
}
