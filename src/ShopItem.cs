/*
 * Asset for one shop listing: the item, units per purchase and base price.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

[CreateAssetMenu(fileName = "new Shop Item", menuName = "EduFactory/Shop Item")]
public class ShopItem : ScriptableObject
{
    public Item item;
    public int count = 1;
    public float price = 1f;

}
