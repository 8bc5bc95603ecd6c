// Plays the game through the example's scenes and the stand-in's host API, as a player would.
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play : IDisposable
{
    readonly string prefs = Path.Combine(Path.GetTempPath(), "game-" + Guid.NewGuid() + ".prefs.json");

    // Each test has its own PlayerPrefs file.
    protected Play()
    {
        Scenes.Register();
        Environment.SetEnvironmentVariable("PLAYERPREFS", prefs);
        PlayerPrefs.Reload();
    }

    public void Dispose() => File.Delete(prefs);

    protected static Manager Game => Manager.instance;
    protected static Item ItemNamed(string name) => GameData.Items.First(i => i.Name == name);
    protected static recipte Metal => GameData.Recipes[1];

    protected static GameObject At(string path) => Host.Find(path) ?? throw new Xunit.Sdk.XunitException("no object at " + path);
    protected static void Click(string path) => Host.Click(At(path));
    protected static void Type(string path, object text) => Host.Type(At(path), text.ToString());
    protected static string Text(string path) => At(path).GetComponent<TextMeshProUGUI>().text;
    protected static bool Shown(string path) => Host.Find(path)?.activeInHierarchy == true;
    protected static int Stock(string item) => Magazine.getItemCount(ItemNamed(item));

    // A new game in the World scene after its first frame; without the tutorial unless asked.
    protected static void NewGame(bool tutorial = false)
    {
        Host.Load("World");
        Host.Frame();
        started = Time.time;
        if (!tutorial) Game.isTutorialActive = false;
    }

    protected static void Build(int place, string kind)
    {
        Click($"BuildingPlaces/Place{place}/Button");
        Click("Canvas/BuildWindow/" + kind);
    }

    // Buys packs of the shop's item at the index through the shop window.
    protected static void Buy(int index, int packs = 1)
    {
        Click("Canvas/HUD/Shop");
        Type($"Canvas/ShopWindow/Items/{index}/Count", packs);
        Click($"Canvas/ShopWindow/Items/{index}/Buy");
        Click("Canvas/ShopWindow/Close");
    }

    // Manager.Start set its timers on the World's first frame: weeks and settlements count from there.
    static float started;
    protected static void UntilWeekEnds() => Host.Wait(Game.WeekTime - (Time.time - started) % Game.WeekTime + 0.2f);
    protected static void UntilSettlement() => Host.Wait(Game.Settlementperiod - (Time.time - started) % Game.Settlementperiod + 0.1f);
}
