/*
 * Drives the crafting flow end to end through the scene UI. It covers recipe discovery in the
 * recipes window, factory production against the warehouse stock, the Manager's cost, set and area
 * helpers, and the list loaders. Every test starts from NewGame, so each one begins with a fresh
 * World scene and the starting stock and money. The `Play` base also gives each test its own prefs
 * file.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CraftTests : Play
{
    const string Crafting = "Canvas/RecipesWindow/Crafting/";
    /// <summary>
    /// Reads the Craft button's `interactable` flag, so the asserts can tell when both ingredient
    /// slots hold something.
    /// </summary>
    static bool CraftReady => At(Crafting + "Craft").GetComponent<Button>().interactable;

    [Fact]
    public void RecipeDiscoveryUnlocksOnlyTheRightIngredients()
    {
        // The tutorial is off here, so the HUD buttons act at once.
        NewGame();
        Click("Canvas/HUD/Recipes");
        Assert.Equal("Metal", Text("Canvas/RecipesWindow/Recipes/0/Name"));
        Click("Canvas/RecipesWindow/Recipes/0");
        Assert.False(CraftReady);
        // Clicking an item moves it from the list into the next free slot. The list then shifts,
        // so index 0 now shows coal.
        Click(Crafting + "Items/0");
        Assert.Equal("Ruda żelaza", Text(Crafting + "Slots/0/Name"));
        Assert.Equal("Węgiel", Text(Crafting + "Items/0/Name"));
        Assert.False(CraftReady);
        Click(Crafting + "Items/1");
        Assert.Equal("Piasek", Text(Crafting + "Slots/1/Name"));
        Assert.True(CraftReady);
        // Both slots are full, so a third pick is ignored and slot 1 keeps sand.
        Click(Crafting + "Items/0");
        Assert.Equal("Piasek", Text(Crafting + "Slots/1/Name"));

        // Ore plus sand is a wrong guess. Slot 0 is marked good and slot 1 wrong, the warning text
        // fades in, and the recipe stays locked.
        Click(Crafting + "Craft");
        Assert.True(Shown(Crafting + "Slots/0/Good"));
        Assert.True(Shown(Crafting + "Slots/1/Wrong"));
        Assert.True(At(Crafting + "WrongText").GetComponent<TMPro.TextMeshProUGUI>().color.a > 0.5f);
        Assert.DoesNotContain(Metal, Game.getunlockReciptes());

        // Reopening the recipe clears the slots and restores the item list to its start.
        Click("Canvas/RecipesWindow/Recipes/0");
        Assert.Equal("", Text(Crafting + "Slots/0/Name"));
        Assert.Equal("Ruda żelaza", Text(Crafting + "Items/0/Name"));
        Assert.False(Shown(Crafting + "Slots/0/Good"));
        // The two clicks on index 0 take ore and then coal, because coal slides up into index 0
        // after the first pick.
        Click(Crafting + "Items/0");
        Click(Crafting + "Items/0");
        Click(Crafting + "Craft");
        Assert.Contains(Metal, Game.getunlockReciptes());
        Assert.True(Shown("Canvas/RecipesWindow/Notification"));
        Assert.Equal("Metal", Text("Canvas/RecipesWindow/Notification/Title"));
        // Once Metal is unlocked it leaves the list. Only the next recipe remains, so the list has
        // one entry.
        Assert.Equal("Narzędzia", Text("Canvas/RecipesWindow/Recipes/0/Name"));
        Assert.Equal(1, At("Canvas/RecipesWindow/Recipes").transform.childCount);
    }

    [Fact]
    public void FactoryProducesFromTheWarehouseAndPaysItsRunningCosts()
    {
        NewGame();
        // Metal is unlocked directly so both factories can pick it without crafting first.
        Game.unlockRecipte(Metal);
        Build(0, "Factory");
        Build(1, "Factory");
        Buy(0);
        Buy(1);
        // Both factories cost 6000 together. The two packs then put 10 ore and 10 coal in the
        // warehouse.
        Click("BuildingPlaces/Place0/Factory(Clone)");
        Assert.True(Shown("Canvas/FactoryWindow"));
        Assert.False(Shown("Canvas/FactoryWindow/WorkSpace"));
        Assert.Equal("Metal", Text("Canvas/FactoryWindow/Recipes/1/Name"));
        Click("Canvas/FactoryWindow/Recipes/1");
        Assert.Equal("Metal", Text("Canvas/FactoryWindow/NewRecipe/Name"));
        Click("Canvas/FactoryWindow/NewRecipe/Change");
        // One frame is needed before production shows as running.
        Host.Frame();
        var factory = At("BuildingPlaces/Place0/Factory(Clone)").GetComponent<Factory>();
        Assert.True(factory.IsInvoking("endProduction"));
        Assert.True(Shown("BuildingPlaces/Place0/Factory(Clone)/effects"));
        // Starting a batch takes its ingredients at once: 10 ore falls to 8 and 10 coal falls to
        // 9.
        Assert.Equal(8, Stock("Ruda żelaza"));
        Assert.Equal(9, Stock("Węgiel"));
        // a later building leaves the running factory as it is
        Click("Canvas/FactoryWindow/Close");
        Build(2, "Magazine");
        Assert.Equal(8, Stock("Ruda żelaza"));
        Click("BuildingPlaces/Place0/Factory(Clone)");
        float before = Game.dynamicMoney;
        // After ten seconds one Metal is done and 35 running cost is paid. The next batch has
        // already taken 2 more ore, so ore drops from 8 to 6.
        Host.Wait(10);
        Assert.Equal(1, Stock("Metal"));
        Assert.Equal(before - 35, Game.dynamicMoney, 0);
        Assert.Equal(6, Stock("Ruda żelaza"));

        // Toggling Active stops the invoke, so no further Metal appears during the next ten
        // seconds.
        Click("Canvas/FactoryWindow/WorkSpace/Active");
        Host.Frame();
        Assert.False(factory.IsInvoking("endProduction"));
        Host.Wait(10);
        Assert.Equal(1, Stock("Metal"));

        Click("Canvas/FactoryWindow/Close");
        Click("BuildingPlaces/Place1/Factory(Clone)");
        // The second factory switches to the recipe at index 0. With this stock its production
        // does not start, but the workspace still shows the recipe name.
        Click("Canvas/FactoryWindow/Recipes/0");
        Click("Canvas/FactoryWindow/NewRecipe/Change");
        Host.Wait(1);
        Assert.False(At("BuildingPlaces/Place1/Factory(Clone)").GetComponent<Factory>().IsInvoking("endProduction"));
        Assert.Equal("Szkło", Text("Canvas/FactoryWindow/WorkSpace/Name"));
    }

    [Fact]
    public void ManagerRules()
    {
        NewGame();
        Item ore = ItemNamed("Ruda żelaza"), coal = ItemNamed("Węgiel"), sand = ItemNamed("Piasek");
        // A cost scales with the count: 5 per ore, so 3 ore cost 15. Metal's cost is the sum 2·5 +
        // 3 + 35 = 48.
        Assert.Equal(5, Game.getCreateCost(ore));
        Assert.Equal(15, Game.getCreateCost(ore, 3));
        Assert.Equal(2 * 5 + 3 + 35, Game.getCreateCost(ItemNamed("Metal")));

        // With true, every element of the second array must be in the first, in any order. With
        // false, one shared element is enough.
        Assert.True(Manager.isArraryInArray(new[] { 1, 2, 3 }, new[] { 3, 1 }, true));
        Assert.False(Manager.isArraryInArray(new[] { 1, 2 }, new[] { 1, 4 }, true));
        Assert.True(Manager.isArraryInArray(new[] { 1, 2 }, new[] { 4, 2 }, false));
        Assert.False(Manager.isArraryInArray(new[] { 1, 2 }, new[] { 4, 5 }, false));

        // Order in the list does not matter, but an incomplete set or a wrong item fails.
        Assert.True(Game.correctRecepte(new List<Item> { coal, ore }, Metal));
        Assert.False(Game.correctRecepte(new List<Item> { ore }, Metal));
        Assert.False(Game.correctRecepte(new List<Item> { ore, sand }, Metal));

        // A 2×2 square around the origin holds (1,-1) on its edge but not x = 1.5. The third
        // argument moves the centre, so (5.5,0) lies inside a square centred at (5,0).
        Assert.True(Manager.inSquere(new Vector2(2, 2), new Vector2(1, -1)));
        Assert.False(Manager.inSquere(new Vector2(2, 2), new Vector2(1.5f, 0)));
        Assert.True(Manager.inSquere(new Vector2(2, 2), new Vector2(5.5f, 0), new Vector2(5, 0)));

        // The starting unlocked items come in this order. Unlocking Metal appends its product at
        // the end.
        Assert.Equal(new[] { "Ruda żelaza", "Węgiel", "Piasek", "Drewno", "Szkło" }, Game.getunlockItems().Select(i => i.Name));
        Game.unlockRecipte(Metal);
        Assert.Equal("Metal", Game.getunlockItems().Last().Name);
    }

    [Fact]
    public void ListHelpersBuildTheirEntries()
    {
        NewGame();
        var entry = Host.Prefab(new GameObject("Entry"));
        entry.AddComponent<ItemMenu>();
        var loader = new GameObject("List").AddComponent<ItemListLoader>();
        (loader.prefab, loader.items, loader.reciptes) = (entry, GameData.Items.Take(3).ToList(), new List<recipte> { Metal });
        // The loader makes one child per item and hands the recipe to the first child.
        loader.loadObject();
        Assert.Equal(3, loader.transform.childCount);
        Assert.Equal(GameData.Items[2], loader.transform.GetChild(2).GetComponent<ItemMenu>().titem);
        Assert.Equal(Metal, loader.transform.GetChild(0).GetComponent<ItemMenu>().recipte);

        var window = new GameObject("Window").AddComponent<recipteWindow>();
        (window.itemPlace, window.listObject) = (new GameObject("Items"), new GameObject("List"));
        (window.itemPrefabs, window.listPrefab) = (entry, entry);
        // Metal has two ingredients, so two item entries are placed.
        window.updateRecepte(Metal);
        Assert.Equal(2, window.itemPlace.transform.childCount);
        // Metal only: Tools needs Metal, which is still locked
        window.UpdateList();
        Assert.Equal(1, window.listObject.transform.childCount);
    }
}
