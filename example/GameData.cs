// The game's assets: items, recipes, shop items and tutorial steps, made once a run before any scene,
// always in the same order, so the instance ids that a save holds still fit after a restart.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the asset lists that Scenes hands to the Manager. Create fills them, and list positions
/// matter: items go in as ore 0, coal 1, sand 2, wood 3, metal 4, glass 5 and tools 6.
/// </summary>
public static class GameData
{
    public static readonly List<Item> Items = new List<Item>();
    public static readonly List<recipte> Recipes = new List<recipte>();
    public static readonly List<ShopItem> ShopItems = new List<ShopItem>();
    public static readonly List<tutorialStep> Tutorial = new List<tutorialStep>();
    /// <summary>
    /// Every item uses this sprite as its icon. It is set first in Create, so a non-null value also
    /// shows that Create has already run.
    /// </summary>
    public static Sprite Blank;

    public static void Create()
    {
        // A second call returns here, so the lists never get a second copy of each asset.
        if (Blank != null) return;
        Blank = new Sprite { name = "blank" };
        // The number is requiredSpace: each raw or smelted good takes 1 and tools take 2.
        var ore = NewItem("Ruda żelaza", 1, "Surowiec wydobywany w kopalni, z którego wytapia się metal.");
        var coal = NewItem("Węgiel", 1, "Paliwo do pieców hutniczych.");
        var sand = NewItem("Piasek", 1, "Surowiec do produkcji szkła.");
        var wood = NewItem("Drewno", 1, "Materiał do budowy i na trzonki narzędzi.");
        var metal = NewItem("Metal", 1, "Wytopiony z rudy żelaza przy użyciu węgla.");
        var glass = NewItem("Szkło", 1, "Wytapiane z piasku.");
        var tools = NewItem("Narzędzia", 2, "Wykonane z metalu i drewna.");

        // Counts pair with ingredients by position, so metal takes 2 ore and 1 coal. The glass
        // recipe is added first because World unlocks Recipes[0] at the start.
        NewRecipe(5, 5, 2, 3, new[] { sand }, new[] { 2 }, glass);
        NewRecipe(10, 20, 5, 10, new[] { ore, coal }, new[] { 2, 1 }, metal);
        NewRecipe(15, 30, 5, 10, new[] { metal, wood }, new[] { 1, 1 }, tools);

        // Each offer is 10 units; ore costs 50, wood 40, coal 30 and sand 20.
        NewShopItem(ore, 10, 50);
        NewShopItem(coal, 10, 30);
        NewShopItem(sand, 10, 20);
        NewShopItem(wood, 10, 40);

        // Scenes refers to these steps by position: 0 opens the recipes window, 3 closes it, 5, 15
        // and 17 build, 9 opens the shop, 12 closes the factory window and 13 opens the warehouse.
        // Inserting or moving a line shifts all of those numbers.
        foreach (var text in new[]
        {
            "Witaj w swojej fabryce! Otwórz okno receptur przyciskiem Receptury.",
            "Wybierz z listy recepturę Metal.",
            "Kliknij składniki na liście: rudę żelaza i węgiel, a potem Wytwórz.",
            "Odkryłeś Metal! Zamknij okno receptur.",
            "Kliknij wolne miejsce pod budowę.",
            "Wybierz Fabrykę, aby ją zbudować.",
            "Kliknij swoją fabrykę, aby ją otworzyć.",
            "Wybierz z listy recepturę Metal.",
            "Kliknij Zmień, aby fabryka zaczęła produkować Metal.",
            "Fabryce brakuje składników. Otwórz Sklep.",
            "Ustaw automatyczny zakup co najmniej trzech towarów.",
            "Zamknij sklep i kliknij fabrykę, aby sprawdzić produkcję.",
            "Zamknij okno fabryki.",
            "Otwórz Magazyn, aby zobaczyć zapasy.",
            "Zamknij magazyn i kliknij wolne miejsce pod budowę.",
            "Zbuduj Magazyn, aby zmieścić więcej towarów.",
            "Kliknij kolejne wolne miejsce.",
            "Zbuduj Sklep, aby sprzedawać towary.",
            "Otwórz okno Sprzedaż.",
            "Wybierz towar do sprzedaży.",
            "Ustaw cenę i ilość, a potem kliknij Ustaw.",
            "Świetnie! Znasz już podstawy. Powodzenia!",
        })
        {
            var step = ScriptableObject.CreateInstance<tutorialStep>();
            step.text = text;
            Tutorial.Add(step);
        }
    }

    static Item NewItem(string name, int space, string description)
    {
        var item = ScriptableObject.CreateInstance<Item>();
        // Both the object name and the Name field get the text, and recipes and shop items take
        // their own names from Name.
        item.name = item.Name = name;
        item.requiredSpace = space;
        item.description = description;
        item.Icon = Blank;
        Items.Add(item);
        return item;
    }

    /// <summary>
    /// Every recipe yields one unit of a single result; the four floats are its time and its
    /// workers, water and power costs.
    /// </summary>
    static void NewRecipe(float time, float workers, float water, float power, Item[] ingredients, int[] counts, Item result)
    {
        var r = ScriptableObject.CreateInstance<recipte>();
        r.name = result.Name;
        (r.time, r.workersPrice, r.waterPrice, r.powerPrice) = (time, workers, water, power);
        (r.ingredients, r.ingredientsCount) = (ingredients, counts);
        (r.results, r.resultsCount) = (new[] { result }, new[] { 1 });
        Recipes.Add(r);
    }

    static void NewShopItem(Item item, int count, float price)
    {
        var s = ScriptableObject.CreateInstance<ShopItem>();
        (s.name, s.item, s.count, s.price) = (item.Name, item, count, price);
        ShopItems.Add(s);
    }
}
