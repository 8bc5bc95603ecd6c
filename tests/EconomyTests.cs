/*
 * Checks money, building, the warehouse, the shop and sales through the UI and the Manager's
 * timers. Spent money goes into `dynamicMoney` first and reaches `money` and the HUD only at a
 * settlement. Auto-buys and sales happen at the end of a week, and the tests wait for these
 * moments with the `Play` timing helpers.
 */
using UnityEngine;
using Xunit;

public class EconomyTests : Play
{
    [Fact]
    public void NewGameBudgetIsSettledFromDynamicMoneyEachPeriod()
    {
        NewGame();
        Assert.Equal("<#FC0>Budżet </COLOR>: <u>10000$</u>", Text("Canvas/HUD/Money"));
        // A spend of 0.6 leaves the HUD at 10000 until the settlement period ends. After that,
        // 9999.4 appears as 9999.
        Game.dynamicMoney -= 0.6f;
        Host.Wait(1);
        Assert.Contains("10000$", Text("Canvas/HUD/Money"));
        UntilSettlement();
        Assert.Contains(">9999$<", Text("Canvas/HUD/Money"));
        Assert.Equal(9999, Game.money);
    }

    [Fact]
    public void BuildingNeedsItsTutorialStepAndMoneyAndHidesTheShopOnceBuilt()
    {
        // While the tutorial is active, building is blocked unless it is the current step, so the
        // button stays.
        NewGame(tutorial: true);
        Click("BuildingPlaces/Place0/Button");
        Assert.True(Shown("Canvas/BuildWindow"));
        Click("Canvas/BuildWindow/Factory");
        Assert.True(Shown("BuildingPlaces/Place0/Button"));

        Game.isTutorialActive = false;
        Click("Canvas/BuildWindow/Factory");
        Assert.True(Shown("BuildingPlaces/Place0/Factory(Clone)"));
        Assert.False(Shown("BuildingPlaces/Place0/Button"));
        Assert.False(Shown("Canvas/BuildWindow"));
        // The factory costs 3000 of the starting 10000.
        Assert.Equal(7000, Game.money);

        // Spending 5000 leaves 2000, too little for a second factory, so place 1 stays empty.
        // Adding the 5000 back then lets a shop be built for 4000, which leaves 3000.
        Game.purchase(5000);
        Build(1, "Factory");
        Assert.True(Shown("BuildingPlaces/Place1/Button"));
        Click("Canvas/BuildWindow/Close");

        Game.purchase(-5000);
        Build(1, "Shop");
        Assert.True(Shown("BuildingPlaces/Place1/Shop(Clone)"));
        Assert.Equal(3000, Game.money);
        Click("BuildingPlaces/Place2/Button");
        // Once a shop exists, the build window no longer offers another one.
        Assert.True(Shown("Canvas/BuildWindow/Magazine"));
        Assert.False(Shown("Canvas/BuildWindow/Shop"));
    }

    [Fact]
    public void WarehouseCapacityAddsUpAndTheWindowListsStoredItems()
    {
        NewGame();
        // The base capacity is 100, and each built magazine adds 100 after a frame.
        Assert.Equal(100, Magazine.instance.capacity);
        Build(0, "Magazine");
        Host.Frame();
        Assert.Equal(200, Magazine.instance.capacity);

        Buy(0, 2);
        Buy(3);
        Click("Canvas/HUD/Magazine");
        Host.Frame();
        // Two packs of ore and one of wood give 20 + 10 = 30 items, and 30 / 200 gives a bar fill
        // of 0.15.
        Assert.Equal("30 / 200", Text("Canvas/MagazineWindow/FullText"));
        Assert.Equal(0.15f, At("Canvas/MagazineWindow/FullBar").GetComponent<UnityEngine.UI.Image>().fillAmount, 3);
        Assert.Equal("Ruda żelaza", Text("Canvas/MagazineWindow/Items/0/Name"));
        Assert.Equal("20", Text("Canvas/MagazineWindow/Items/0/Count"));
        Assert.Equal("Drewno", Text("Canvas/MagazineWindow/Items/1/Name"));
        Assert.Equal("10", Text("Canvas/MagazineWindow/Items/1/Count"));

        // an item bought while the window is open shows at once
        Magazine.addItem(ItemNamed("Węgiel"), 5);
        Host.Frame();
        Assert.Equal("35 / 200", Text("Canvas/MagazineWindow/FullText"));
        Assert.Equal("Węgiel", Text("Canvas/MagazineWindow/Items/1/Name"));
    }

    [Fact]
    public void ShopBuysPacksRefusesWhenFullAndAutoBuysAtTheWeekEnd()
    {
        NewGame();
        Buy(0);
        // One pack is 10 units of ore for 50.
        Assert.Equal(10, Stock("Ruda żelaza"));
        Assert.Equal(9950, Game.money);

        Click("Canvas/HUD/Shop");
        Click("Canvas/ShopWindow/Items/1/Auto");
        Type("Canvas/ShopWindow/AutoBuy/Count", 2);
        Click("Canvas/ShopWindow/AutoBuy/OK");
        Assert.False(Shown("Canvas/ShopWindow/AutoBuy"));
        Assert.Equal("Automatycznie (2)", Text("Canvas/ShopWindow/Items/1/Auto/Text"));
        // At the week's end two auto packs of coal arrive, 20 units costing 60 in total.
        UntilWeekEnds();
        Assert.Equal(20, Stock("Węgiel"));
        Assert.Equal(9950 - 60, Game.dynamicMoney);

        // With a price multiplier of 2, seven packs cost 280, or 40 a pack.
        Game.shopItemMultiplayers[2] = 2;
        Type("Canvas/ShopWindow/Items/2/Count", 7);
        Assert.Equal("Cena : <b>280$</b>", Text("Canvas/ShopWindow/Items/2/Price"));
        Click("Canvas/ShopWindow/Items/2/Buy");
        Assert.Equal(70, Stock("Piasek"));
        // Ore 10, coal 20 and sand 70 now fill the 100 capacity, so the wood purchase is refused
        // and costs nothing.
        Click("Canvas/ShopWindow/Items/3/Buy");
        Assert.Equal(0, Stock("Drewno"));
        Assert.Equal(9890 - 280, Game.dynamicMoney);
        Assert.True(At("Canvas/ShopWindow/FullText").GetComponent<TMPro.TextMeshProUGUI>().color.a > 0.5f);
    }

    [Fact]
    public void SaleSellsByDemandAtTheWeekEndAndListsTheLastSales()
    {
        NewGame();
        // With the random percent zeroed, the week-end sale is expected to sell exactly the set
        // count.
        sell.inst.sellRandompercent = 0;
        Buy(0);
        Click("Canvas/HUD/Sell");
        Click("Canvas/SellWindow/Items/0");
        // The making cost shown for ore is its create cost of 5.
        Assert.Equal("Cena produkcji \n5$", Text("Canvas/SellWindow/SetSell/CreatePrice"));
        Type("Canvas/SellWindow/SetSell/Price/Price", 5);
        Type("Canvas/SellWindow/SetSell/Count", 3);
        Click("Canvas/SellWindow/SetSell/Set");
        Assert.False(Shown("Canvas/SellWindow/SetSell"));
        Assert.Equal("5$", Text("Canvas/SellWindow/Items/0/Price"));
        Assert.False(Shown("Canvas/SellWindow/LastSales"));

        // Three ore sell at 5 each, so stock goes from 10 to 7 and 15 is added to dynamic money.
        UntilWeekEnds();
        Assert.Equal(7, Stock("Ruda żelaza"));
        Assert.Equal(9950 + 15, Game.dynamicMoney);
        Assert.True(Shown("Canvas/SellWindow/LastSales"));
        Assert.Equal("Ruda żelaza", Text("Canvas/SellWindow/LastSales/Items/0/Name"));
        Assert.Equal("3", Text("Canvas/SellWindow/LastSales/Items/0/Count"));
    }

    [Fact]
    public void DemandFollowsThePriceAgainstTheShopOrTheMakingCost()
    {
        NewGame();
        var ore = ItemNamed("Ruda żelaza");
        // For ore, a price of 5 gives full demand, 6 gives 0.01 and 7 gives none.
        Assert.Equal(1, sell.getDemandCount(ore, 5));
        Assert.Equal(0.01f, sell.getDemandCount(ore, 6));
        Assert.Equal(0, sell.getDemandCount(ore, 7));
        var metal = ItemNamed("Metal");
        // Metal at its making cost of 48 gets full demand. A price of 200 gets the fraction
        // 72/276·1.1, and a very high price gets zero.
        Assert.Equal(1, sell.getDemandCount(metal, 48));
        Assert.Equal(72f / 276 * 1.1f, sell.getDemandCount(metal, 200), 4);
        Assert.Equal(0, sell.getDemandCount(metal, 100000));
    }
}
