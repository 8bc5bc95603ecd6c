using System.Collections.Generic;
using UnityEngine;


public class test
{
    public int a;
    public int b;
    public List<int> c = new List<int>();

}
// klasa przechowujaca informacje o iteamie sprzedanym w helper sell window
public class sellItem
{
    public Item item;
    public int count;
    public float price;
    public bool lastMofified;
    public float attachment;
    public bool repeat;
}
