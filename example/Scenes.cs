// The engine's part: the game's three scenes (Intro, Menu, World) built in code, as the scene files would hold them,
// with every component of src/ in its role. Windows start inactive; prefabs are built beside the scene.
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Each scene builder runs inside Host.Load and builds the whole scene from code; objects that are
/// only cloned later are built as prefabs next to it.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // The assets must exist before World runs, since World copies GameData's lists; Create
        // returns early on repeat calls, so registering twice is harmless.
        GameData.Create();
        Host.Register("Intro", Intro);
        Host.Register("Menu", Menu);
        Host.Register("World", World);
    }

    /// <summary>
    /// UI nodes get a RectTransform and world objects a plain Transform. Pass active false for
    /// panels that must start hidden.
    /// </summary>
    static GameObject Node(string name, Transform parent = null, bool active = true, bool ui = true)
    {
        var g = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        g.transform.SetParent(parent);
        g.SetActive(active);
        return g;
    }

    /// <summary>
    /// A prefab has no parent and is marked so that Find and the frame's messages skip it; it only
    /// serves as a template to clone.
    /// </summary>
    static GameObject Prefab(string name, bool ui = true) => Host.Prefab(Node(name, null, true, ui));

    static T With<T>(string name, Transform parent) where T : Component => Node(name, parent).AddComponent<T>();

    static TextMeshProUGUI Label(string name, Transform parent, string text = "")
    {
        var label = With<TextMeshProUGUI>(name, parent);
        label.text = text;
        return label;
    }

    /// <summary>
    /// With onClick null the button starts with no listener, so Step and the Sell button can attach
    /// their own.
    /// </summary>
    static Button Press(string name, Transform parent, UnityAction onClick, string text)
    {
        var button = With<Button>(name, parent);
        if (onClick != null) button.onClick.AddListener(onClick);
        Label("Text", button.transform, text);
        return button;
    }

    // A button whose click passes a fixed number, as the inspector sets it.
    static void Step(string name, Transform parent, UnityAction<int> call, int by)
        => UnityEventTools.AddIntPersistentListener(Press(name, parent, null, by > 0 ? "+" : "-").onClick, call, by);

    /// <summary>
    /// Puts a single tutorial step index on the button; the index is a position in
    /// GameData.Tutorial, e.g. 0 is the step that opens the recipes window.
    /// </summary>
    static void Tutorial(Component button, int index)
        => button.gameObject.AddComponent<checkTutorialStepAfterClick>().tutorialIndexes = new List<int> { index };

    /// <summary>
    /// Windows start inactive and get a Close button that hides them, plus a tutorial bubble. A
    /// closeTutorialIndex of -1 means closing the window advances no tutorial step.
    /// </summary>
    static Transform Window(string name, Transform canvas, int closeTutorialIndex = -1)
    {
        var window = Node(name, canvas, false);
        var close = Press("Close", window.transform, () => window.SetActive(false), "Zamknij");
        if (closeTutorialIndex >= 0) Tutorial(close, closeTutorialIndex);
        var bubble = With<tutorialStepObject>("Tutorial", window.transform);
        // Window bubbles get priority 1, while the HUD bubble keeps the default.
        bubble.priority = 1;
        bubble.text = Label("Text", bubble.transform);
        return window.transform;
    }

    /// <summary>
    /// Adds an ItemMenu with Icon and Name children; the Count label is added only when asked, so
    /// entries without it leave countText unset.
    /// </summary>
    static ItemMenu Entry(GameObject g, bool count = false)
    {
        var menu = g.AddComponent<ItemMenu>();
        menu.icon = With<Image>("Icon", g.transform);
        menu.nameText = Label("Name", g.transform);
        if (count) menu.countText = Label("Count", g.transform);
        return menu;
    }

    // A list entry prefab: a Button and an ItemMenu whose click calls the chosen ItemMenu method.
    static GameObject ButtonEntry(string name, System.Func<ItemMenu, UnityAction> onClick)
    {
        var entry = Prefab(name);
        // onClick runs once here, at build time, on this prefab's ItemMenu; e.g. menu =>
        // menu.selectRecipte yields that ItemMenu's selectRecipte as the listener.
        entry.AddComponent<Button>().onClick.AddListener(onClick(Entry(entry)));
        return entry;
    }

    /// <summary>
    /// Children go in the order Minus, Count, Plus; the buttons call change with -1 and +1 through
    /// persistent listeners.
    /// </summary>
    static TMP_InputField CountField(Transform parent, UnityAction<int> change)
    {
        Step("Minus", parent, change, -1);
        var field = With<TMP_InputField>("Count", parent);
        Step("Plus", parent, change, 1);
        return field;
    }

    /// <summary>
    /// The price label carries an ifCount of the given type; callers take its TextMeshProUGUI with
    /// GetComponent.
    /// </summary>
    static ifCount Price(Transform parent, ifCount.type type)
    {
        var price = Label("Price", parent).gameObject.AddComponent<ifCount>();
        price.selectedType = type;
        return price;
    }

    /// <summary>
    /// The Intro scene holds only a title and the IntroLoader.
    /// </summary>
    static void Intro()
    {
        var intro = Node("Intro");
        Label("Title", intro.transform, "Fabryka");
        intro.AddComponent<IntroLoader>();
    }

    static void Menu()
    {
        var menu = Node("Menu");
        var start = menu.AddComponent<StartMenu>();
        Label("Title", menu.transform, "Fabryka");
        Press("NewGame", menu.transform, start.newGameWindow, "Nowa gra");
        // StartMenu keeps the Continue button's object so it can reach that button later.
        start.kontynuj = Press("Continue", menu.transform, start.continueGame, "Kontynuuj").gameObject;
        Press("Exit", menu.transform, start.exit, "Wyjście");
        // The "Surely" confirmation starts hidden; Yes starts a new game and No hides the panel
        // again.
        start.surely = Node("Surely", menu.transform, false);
        Label("Text", start.surely.transform, "Rozpocząć nową grę? Zapis zostanie usunięty.");
        Press("Yes", start.surely.transform, start.newGame, "Tak");
        Press("No", start.surely.transform, () => start.surely.SetActive(false), "Nie");
    }

    static void World()
    {
        // Save, Manager, Magazine, sell and Shop all sit on one non-UI root.
        var game = Node("Game", null, true, false);
        game.AddComponent<Save>();
        var manager = game.AddComponent<Manager>();
        game.AddComponent<Magazine>();
        game.AddComponent<sell>().sellRandompercent = 10;
        game.AddComponent<Shop>();
        // ToList gives the Manager new lists, so changes it makes leave GameData's lists as they
        // are.
        manager.allItems = GameData.Items.ToList();
        manager.allReciptes = GameData.Recipes.ToList();
        // Recipes[0] is glass, because GameData adds the glass recipe first.
        manager.reciptesUnlockOnStart = new List<recipte> { GameData.Recipes[0] };
        manager.shopItems = GameData.ShopItems.ToList();
        manager.tutorialSteps = GameData.Tutorial.ToList();
        (manager.Settlementperiod, manager.WeekTime, manager.sellMargin, manager.priceFallOff, manager.randomPercent) = (5, 30, 1.5f, 0.5f, 10);

        // These costs also appear in the build window's button texts, so a change here needs those
        // labels changed too.
        var buildings = Node("Buildings", null, true, false).AddComponent<Buildings>();
        (buildings.factoryCost, buildings.magazineCost, buildings.shopCost) = (3000, 2000, 4000);

        var camera = Node("MainCamera", null, true, false);
        // The camera starts 25 units up and is tilted 60 degrees about x.
        camera.transform.localPosition = new Vector3(0, 25, 0);
        camera.transform.Rotate(new Vector3(60, 0, 0));
        var cam = camera.AddComponent<MainCamera>();
        (cam.speed, cam.speedShifted, cam.mouseSpeed, cam.scrollSensivity, cam.zPosition) = (0.5f, 1, 0.1f, 2, 25);
        (cam.xClamp, cam.yClamp) = (new Vector2(-20, 20), new Vector2(-20, 20));

        // Adds a label 3 units above the building that turns toward the camera through
        // LookAtCamera, and returns the same object.
        GameObject Building(GameObject g, string label)
        {
            var text = Node("Label", g.transform, true, false);
            text.transform.localPosition = new Vector3(0, 3, 0);
            text.AddComponent<TextMeshProUGUI>().text = label;
            text.AddComponent<LookAtCamera>();
            return g;
        }
        // A warehouse holds 100 units and opens the magazine window on click; the starting
        // warehouse and the Magazine prefab are both built this way.
        GameObject Warehouse(GameObject g)
        {
            g.AddComponent<BuildingMagazine>().Capity = 100;
            g.AddComponent<actionOnClick>().onclick.AddListener(manager.OpenMagazineWindow);
            return Building(g, "Magazyn");
        }
        Warehouse(Node("Warehouse", null, true, false));

        var places = Node("BuildingPlaces", null, true, false);
        places.AddComponent<BuildingPlaces>();
        // Four building spots at the corners of a square: i=0 at (-10,0,10), 1 at (10,0,10), 2 at
        // (-10,0,-10) and 3 at (10,0,-10).
        for (int i = 0; i < 4; i++)
        {
            var spot = Node("Place" + i, places.transform, true, false);
            spot.transform.localPosition = new Vector3(i % 2 == 0 ? -10 : 10, 0, i < 2 ? 10 : -10);
            spot.AddComponent<BuildingPlace>();
            Node("Button", spot.transform, true, false).AddComponent<BuildingPlaceButton>();
            buildings.places.Add(spot);
        }
        // The Factory prefab gets an inactive effects child, then its label.
        var factory = Prefab("Factory", false).AddComponent<Factory>();
        factory.effects = Node("effects", factory.transform, false, false);
        Building(factory.gameObject, "Fabryka");
        // Each building kind has a single prefab.
        buildings.Factoris = new[] { factory.gameObject };
        buildings.Magazines = new[] { Warehouse(Prefab("Magazine", false)) };
        buildings.Shops = new[] { Building(Prefab("Shop", false), "Sklep") };

        // HUD
        var canvas = Node("Canvas").transform;
        var hud = Node("HUD", canvas).transform;
        manager.moneyCount = Label("Money", hud);
        // The numbers are tutorial steps: 13 opens the warehouse, 9 the shop and 0 the recipes
        // window.
        Tutorial(Press("Magazine", hud, manager.OpenMagazineWindow, "Magazyn"), 13);
        Tutorial(Press("Shop", hud, manager.OpenShopWindow, "Sklep"), 9);
        var sellButton = Press("Sell", hud, null, "Sprzedaż");
        // The Sell button gets its OpenSellWindow component on itself, and that component's method
        // becomes the click listener.
        sellButton.onClick.AddListener(sellButton.gameObject.AddComponent<OpenSellWindow>().openShopWindow);
        Tutorial(Press("Recipes", hud, manager.OpenRecepteWindow, "Receptury"), 0);
        Press("SaveExit", hud, manager.saveAndExit, "Zapisz i wyjdź");
        var hudBubble = With<tutorialStepObject>("Tutorial", hud);
        hudBubble.text = Label("Text", hudBubble.transform);
        // The tip starts hidden and is drawn 10 units right of and below its anchor.
        var tip = Node("Tip", canvas, false).AddComponent<TipObject>();
        tip.tmpro = Label("Text", tip.transform);
        tip.offset = new Vector3(10, -10, 0);
        With<Image>("BlackScreen", canvas).gameObject.AddComponent<blackScreen>().speed = 1;

        // magazine window
        var magazine = Window("MagazineWindow", canvas);
        // The Manager reaches this window through this field.
        manager.magazineWindow = magazine.gameObject;
        var magazineWindow = magazine.gameObject.AddComponent<MagazineWindow>();
        magazineWindow.fullBar = With<Image>("FullBar", magazine);
        magazineWindow.fullText = Label("FullText", magazine);
        magazineWindow.itemPlace = Node("Items", magazine);
        // Entries stack with 5 units of spacing, and HeightByChildrens adds 10 units of padding.
        magazineWindow.itemPlace.AddComponent<VerticalLayoutGroup>().spacing = 5;
        magazineWindow.itemPlace.AddComponent<HeightByChildrens>().padding = 10;
        var stored = Prefab("Entry");
        ((RectTransform)stored.transform).SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 40);
        var storedMenu = Entry(stored, true);
        storedMenu.addTexttmp = Label("AddText", stored.transform);
        // showTip together with the Tip component lets hovering an entry show a tip.
        storedMenu.showTip = true;
        stored.AddComponent<Tip>();
        magazineWindow.prefab = stored;

        // factory window
        var factoryWindow = Window("FactoryWindow", canvas, 12);
        manager.factoryWindow = factoryWindow.gameObject;
        var fw = factoryWindow.gameObject.AddComponent<FactoryWindow>();
        fw.recpteListObject = Node("Recipes", factoryWindow);
        // Clicking a recipe entry here calls factoryOpenRecepte, while the recipes window's
        // entries call selectRecipte.
        fw.recipteListPrefab = ButtonEntry("RecipeEntry", menu => menu.factoryOpenRecepte);
        var required = Prefab("RequiredItem");
        var requiredMenu = Entry(required, true);
        // The count label's ifCount uses the itemCount type.
        requiredMenu.ifcount = requiredMenu.countText.gameObject.AddComponent<ifCount>();
        requiredMenu.ifcount.selectedType = ifCount.type.itemCount;
        fw.requiredItemListPrefab = required;
        // WorkSpace and NewRecipe both start hidden.
        var work = fw.workSpaceObject = Node("WorkSpace", factoryWindow, false);
        fw.productIcon = With<Image>("Icon", work.transform);
        fw.productName = Label("Name", work.transform);
        fw.productPrice = Label("Price", work.transform);
        fw.productDatas = Label("Datas", work.transform);
        fw.ingreadientsObject = Node("Ingredients", work.transform);
        fw.resultsObject = Node("Results", work.transform);
        fw.progressBar = With<Image>("Progress", work.transform);
        fw.checkbox = With<Toggle>("Active", work.transform);
        var newRecipe = fw.newRecipteObject = Node("NewRecipe", factoryWindow, false);
        fw.recepteIcon = With<Image>("Icon", newRecipe.transform);
        fw.recipteNameText = Label("Name", newRecipe.transform);
        fw.describe = Label("Describe", newRecipe.transform);
        fw.timeBar = With<Image>("Time", newRecipe.transform);
        fw.requiredItemListObject = Node("Required", newRecipe.transform);
        // Change calls FactoryWindow.change; tutorial step 8 asks the player to click it.
        Press("Change", newRecipe.transform, fw.change, "Zmień");

        // sell window
        var sellWindowObject = Window("SellWindow", canvas);
        manager.sellWindow = sellWindowObject.gameObject;
        var sw = sellWindowObject.gameObject.AddComponent<sellWindow>();
        sw.sellItemsParent = Node("Items", sellWindowObject);
        var sellEntry = Prefab("SellEntry");
        // The entry carries both sellUiItem and ItemMenu, and the two share a single Icon image.
        var sellUi = sellEntry.AddComponent<sellUiItem>();
        var sellMenu = sellEntry.AddComponent<ItemMenu>();
        sellEntry.AddComponent<Button>().onClick.AddListener(sellUi.openSellWindow);
        sellUi.icon = sellMenu.icon = With<Image>("Icon", sellEntry.transform);
        sellUi.Name = Label("Name", sellEntry.transform);
        sellUi.price = Label("Price", sellEntry.transform);
        sellUi.count = Label("Count", sellEntry.transform);
        sellUi.demandBar = With<Image>("Demand", sellEntry.transform);
        sellUi.attachmentBar = With<Image>("Attachment", sellEntry.transform);
        // These two labels have fixed text and are passed to sellUiItem as objects.
        sellUi.undefinedDemandObject = Label("UndefinedDemand", sellEntry.transform, "Popyt nieznany").gameObject;
        sellUi.autorepeatingInfo = Label("Repeating", sellEntry.transform, "Powtarzaj").gameObject;
        sw.sellItemUiPrefab = sellEntry;
        sw.lastSellWindow = Node("LastSales", sellWindowObject);
        Label("Title", sw.lastSellWindow.transform, "Ostatnia sprzedaż");
        sw.lastSellItemsTransform = Node("Items", sw.lastSellWindow.transform);
        sw.lastSellItemsPrefab = Prefab("LastSale");
        // Entry adds the icon, name and count labels the LastSale prefab needs.
        Entry(sw.lastSellItemsPrefab, true);
        // The SetSell panel starts hidden.
        var setSellObject = sw.setSellWindow = Node("SetSell", sellWindowObject, false);
        var setSell = setSellObject.AddComponent<SetSell>();
        Entry(setSellObject);
        setSell.countField = CountField(setSellObject.transform, setSell.changeCount);
        var priceRow = Node("Price", setSellObject.transform).transform;
        // The price row repeats the CountField layout but assigns its field to priceField and
        // calls changePrice.
        Step("Minus", priceRow, setSell.changePrice, -1);
        setSell.priceField = With<TMP_InputField>("Price", priceRow);
        Step("Plus", priceRow, setSell.changePrice, 1);
        setSell.lastPrice = Label("LastPrice", setSellObject.transform);
        setSell.CreatePrice = Label("CreatePrice", setSellObject.transform);
        setSell.toggle = With<Toggle>("Repeat", setSellObject.transform);
        Press("Set", setSellObject.transform, setSell.set, "Ustaw");

        // shop window
        var shopWindowObject = Window("ShopWindow", canvas);
        manager.shopWindow = shopWindowObject.gameObject;
        var shopWindow = shopWindowObject.gameObject.AddComponent<ShopWindow>();
        // The full-warehouse message is built visible; ShopWindow takes it as fullText.
        shopWindow.fullText = Label("FullText", shopWindowObject, "Magazyn jest pełny!");
        shopWindow.shopItemsPlace = Node("Items", shopWindowObject);
        var shopEntry = Prefab("ShopEntry");
        Entry(shopEntry);
        var shopObject = shopEntry.AddComponent<ShopObject>();
        shopObject.field = CountField(shopEntry.transform, shopObject.changeCount);
        // Price returns an ifCount, and GetComponent gets the label it sits on.
        shopObject.priceFileld = Price(shopEntry.transform, ifCount.type.money).GetComponent<TextMeshProUGUI>();
        Press("Buy", shopEntry.transform, shopObject.buy, "Kup");
        // GetComponentInChildren gets the button's Text label, so ShopObject can change what the
        // button says.
        shopObject.autoButtonText = Press("Auto", shopEntry.transform, shopObject.openAutoMenu, "Automatycznie").GetComponentInChildren<TextMeshProUGUI>();
        shopWindow.shopItemPrefab = shopEntry;
        // The auto-buy panel starts hidden; its OK button calls autoShop.buy.
        var autoObject = Node("AutoBuy", shopWindowObject, false);
        Entry(autoObject);
        var autoShop = autoObject.AddComponent<autoShopObject>();
        autoShop.field = CountField(autoObject.transform, autoShop.changeCount);
        autoShop.priceFileld = Price(autoObject.transform, ifCount.type.money).GetComponent<TextMeshProUGUI>();
        Press("OK", autoObject.transform, autoShop.buy, "OK");

        // build window
        var build = Window("BuildWindow", canvas);
        manager.buildFactoryWindow = build.gameObject;
        // Tutorial steps 5, 15 and 17 are the building choices, and the cost in each text matches
        // the Buildings costs set above.
        Tutorial(Press("Factory", build, buildings._addFactory, "Fabryka (3000$)"), 5);
        Tutorial(Press("Magazine", build, buildings._addMagazine, "Magazyn (2000$)"), 15);
        var shopButton = Press("Shop", build, buildings._addShop, "Sklep (4000$)");
        Tutorial(shopButton, 17);
        // The Manager keeps the Shop build button.
        manager.shopButton = shopButton.gameObject;

        // recipes window
        var recipes = Window("RecipesWindow", canvas, 3);
        // Closing this window completes tutorial step 3.
        manager.recepteWindow = recipes.gameObject;
        var rw = recipes.gameObject.AddComponent<ReceptesWindow>();
        rw.recpteListObject = Node("Recipes", recipes);
        rw.recipteListPrefab = ButtonEntry("RecipeEntry", menu => menu.selectRecipte);
        var crafting = rw.craftingPlace = Node("Crafting", recipes, false);
        rw.recepteIcon = With<Image>("Icon", crafting.transform);
        rw.recepteText = Label("Name", crafting.transform);
        rw.itemPlacesObject = Node("Slots", crafting.transform);
        // CraftingConteiner enables the Craft button only when every slot in actualItems is
        // filled.
        rw.itemPlacesObject.AddComponent<CraftingConteiner>().craftButton = Press("Craft", crafting.transform, rw.checkRecepte, "Wytwórz");
        // CraftingConteiner treats the children of Slots as the slots, in order, so every slot
        // cloned there needs an ItemMenu and a RecipteItemPlace.
        var slot = rw.itemPlacePrefab = Prefab("Slot");
        var place = slot.AddComponent<RecipteItemPlace>();
        Entry(slot);
        place.wrong = Node("Wrong", slot.transform, false);
        place.good = Node("Good", slot.transform, false);
        rw.availableItemsPlace = Node("Items", crafting.transform);
        // Clicking an available item calls putItem on that entry's ItemMenu.
        rw.availableItemPrefab = ButtonEntry("Pick", menu => menu.putItem);
        rw.wrongText = Label("WrongText", crafting.transform, "Te składniki nie pasują do receptury!");
        // The warning text is red with alpha 0, so it starts invisible.
        rw.wrongText.color = new Color(1, 0, 0, 0);
        // The notification panel starts hidden, and its OK button hides it again.
        var note = rw.NotificationObject = Node("Notification", recipes, false);
        rw.NotificationIcon = With<Image>("Icon", note.transform);
        rw.NotificationTitle = Label("Title", note.transform);
        rw.NotificationDescribe = Label("Describe", note.transform);
        rw.requiredItemsPlace = Node("Ingredients", note.transform);
        rw.requiredItemsPrefab = Prefab("Ingredient");
        Entry(rw.requiredItemsPrefab);
        Press("OK", note.transform, () => note.SetActive(false), "OK");
    }
}
