using UnityEngine;

// poszczegolne itemy na casym srodowksi zalezne od miasta oraz zdolnosic gracza
[CreateAssetMenu(fileName = "new Item", menuName = "EduFactory/Item")]
public class Item : ScriptableObject
{
    public string Name;

    public Sprite Icon;
    public int requiredSpace;
    [Space(15)]
    [TextArea(20, 30)]
    public string description;

    [Space(5)]
    public float demandMultiplayer = 1;
    public float attachmentMultiplayer = 1;

}
