/*
 * Saves a played game, returns to the menu, and continues it, checking that every part of the
 * state comes back. Continue loads the Menu scene and presses Continue. AssertRestored then checks
 * money, buildings, the factory recipe, stock, unlocked recipes, auto-buy counts and the sale
 * entry. The second test uses the key shortcuts to save and to delete the prefs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SaveTests : Play
{
    static void Continue()
    {
        Host.Load("Menu");
        Click("Menu/Continue");
        // One frame lets the World scene apply the loaded save before the asserts run.
        Host.Frame();
    }

    static void AssertRestored()
    {
        Assert.Equal("World", Host.Scene);
        // The money reflects the factory, shop and two packs bought, minus the 5.4 spent just
        // before saving.
        Assert.Contains(">2935$<", Text("Canvas/HUD/Money"));
        var factory = At("BuildingPlaces/Place0/Factory(Clone)").GetComponent<Factory>();
        Assert.Equal(Metal, factory.recipte);
        Assert.True(factory.isActive);
        Assert.True(Shown("BuildingPlaces/Place1/Shop(Clone)"));
        Assert.True(Game.lockShop);
        Assert.Equal(10, Stock("Piasek"));
        Assert.Equal(10, Stock("Drewno"));
        Assert.Contains(Metal, Game.getunlockReciptes());
        // Only index 3 keeps its auto-buy count of 3.
        Assert.Equal(new[] { 0, 0, 0, 3 }, Shop.instance.autoShopItemsCount);
        // Exactly one sale entry has a positive count: the one set before saving.
        var onSale = sell.inst.sellItems.Single(s => s.count > 0);
        Assert.Equal((ItemNamed("Piasek"), 4, 6f, true), (onSale.item, onSale.count, onSale.price, onSale.repeat));
    }

    [Fact]
    public void SaveAndExitThenContinueRestoresTheGameAlsoAfterARestart()
    {
        NewGame();
        Game.unlockRecipte(Metal);
        Build(0, "Factory");
        Build(1, "Shop");
        Buy(2);
        Buy(3);
        Click("BuildingPlaces/Place0/Factory(Clone)");
        Click("Canvas/FactoryWindow/Recipes/1");
        Click("Canvas/FactoryWindow/NewRecipe/Change");
        Click("Canvas/HUD/Shop");
        Click("Canvas/ShopWindow/Items/3/Auto");
        Type("Canvas/ShopWindow/AutoBuy/Count", 3);
        Click("Canvas/ShopWindow/AutoBuy/OK");
        Click("Canvas/HUD/Sell");
        Click("Canvas/SellWindow/Items/2");
        Type("Canvas/SellWindow/SetSell/Price/Price", 6);
        Type("Canvas/SellWindow/SetSell/Count", 4);
        Click("Canvas/SellWindow/SetSell/Set");
        // A fractional spend checks that the saved money survives the settlement rounding.
        Game.purchase(5.4f);
        Click("Canvas/HUD/SaveExit");
        Assert.Equal("Menu", Host.Scene);

        Continue();
        AssertRestored();
        // Reloading the prefs from their file stands for a restart, so the second Continue reads
        // only what was written to disk.
        PlayerPrefs.Reload();
        Continue();
        AssertRestored();
    }

    [Fact]
    public void KeysSaveInPlayAndDeleteThePrefs()
    {
        NewGame();
        // Ctrl+Shift+S saves during play. The money key read after a reload shows the save reached
        // the file.
        Host.Keys(new[] { KeyCode.LeftControl, KeyCode.LeftShift, KeyCode.S });
        Assert.True(PlayerPrefs.HasKey("HasSave"));
        PlayerPrefs.Reload();
        Assert.Equal(10000, PlayerPrefs.GetFloat("s1|1|Money"));
        // Ctrl+Shift+Alt+P deletes the save flag.
        Host.Keys(new[] { KeyCode.LeftControl, KeyCode.LeftShift, KeyCode.LeftAlt, KeyCode.P });
        Assert.False(PlayerPrefs.HasKey("HasSave"));
    }
}
