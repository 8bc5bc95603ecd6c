/*
 * Covers scene flow and scene helpers: the intro timer, the menu's Continue and New Game, tutorial
 * stepping, camera controls, hover tips, and small UI behaviours. Each test drives the scenes
 * through simulated time, frames, keys, drags, scrolls and hovers.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SceneTests : Play
{
    [Fact]
    public void IntroOpensTheMenuAfterFiveSeconds()
    {
        Host.Load("Intro");
        // The switch to the menu happens between 4.9 and 5.1 seconds.
        Host.Wait(4.9f);
        Assert.Equal("Intro", Host.Scene);
        Host.Wait(0.2f);
        Assert.Equal("Menu", Host.Scene);
    }

    [Fact]
    public void MenuContinuesASaveAndNewGameClearsItAfterAsking()
    {
        Host.Load("Menu");
        Host.Frame();
        // Without a save, Continue is hidden and New Game starts at once. Once a save exists, New
        // Game asks for confirmation first.
        Assert.False(Shown("Menu/Continue"));
        Click("Menu/NewGame");
        Assert.Equal("World", Host.Scene);

        Click("Canvas/HUD/SaveExit");
        Assert.Equal("Menu", Host.Scene);
        Assert.True(Shown("Menu/Continue"));
        Click("Menu/NewGame");
        Assert.True(Shown("Menu/Surely"));
        Assert.Equal("Menu", Host.Scene);
        Click("Menu/Surely/No");
        Assert.False(Shown("Menu/Surely"));
        Click("Menu/NewGame");
        // Confirming clears the save flag before the World loads.
        Click("Menu/Surely/Yes");
        Assert.Equal("World", Host.Scene);
        Assert.False(PlayerPrefs.HasKey("HasSave"));
    }

    [Fact]
    public void TutorialAdvancesOnlyOnItsOwnActionAndEnds()
    {
        NewGame(tutorial: true);
        Host.Wait(1);
        Assert.Equal(GameData.Tutorial[0].text, Text("Canvas/HUD/Tutorial/Text"));
        // Only the current step's own action advances the tutorial, so opening the shop at step 0
        // changes nothing.
        Click("Canvas/HUD/Shop");
        Assert.Equal(0, Game.tutorialIndex);
        Click("Canvas/HUD/Recipes");
        Host.Wait(1);
        Assert.Equal(1, Game.tutorialIndex);
        Assert.False(Shown("Canvas/HUD/Tutorial"));
        // The step text moves from the HUD to the tutorial panel of the window that was opened.
        Assert.Equal(GameData.Tutorial[1].text, Text("Canvas/RecipesWindow/Tutorial/Text"));

        // the last steps: the sell window, an item, its price set
        Game.tutorialIndex = 18;
        Click("Canvas/RecipesWindow/Close");
        Click("Canvas/HUD/Sell");
        Click("Canvas/SellWindow/Items/0");
        Type("Canvas/SellWindow/SetSell/Price/Price", 5);
        Click("Canvas/SellWindow/SetSell/Set");
        Assert.Equal(21, Game.tutorialIndex);
        Host.Wait(1);
        Assert.Equal(GameData.Tutorial[21].text, Text("Canvas/SellWindow/Tutorial/Text"));
        // A few seconds after the last step, the tutorial switches off and every step object is
        // removed.
        Host.Wait(5);
        Assert.False(Game.isTutorialActive);
        Assert.Empty(Object.FindObjectsOfType<tutorialStepObject>());
    }

    [Fact]
    public void CameraMovesWithinItsClampsOnlyWhileWindowsAreClosed()
    {
        NewGame();
        var camera = At("MainCamera").transform;
        // One second of the right arrow moves the camera 10 units. Five more seconds stop at the
        // clamp of 20.
        Host.Keys(new[] { KeyCode.RightArrow }, 1);
        Assert.Equal(10, camera.position.x, 1);
        Host.Keys(new[] { KeyCode.RightArrow }, 5);
        Assert.Equal(20, camera.position.x, 1);
        // A drag moves the camera in x and z. In this case it goes back to 10 and to -5.
        Host.Drag(100, 50);
        Assert.Equal(10, camera.position.x, 1);
        Assert.Equal(-5, camera.position.z, 1);
        Host.Scroll(2);
        Assert.Equal(21, camera.position.y, 1);

        // While a window is open, keys and scroll are ignored and the camera stays where it was.
        Click("Canvas/HUD/Magazine");
        Host.Keys(new[] { KeyCode.LeftArrow }, 1);
        Host.Scroll(-2);
        Assert.Equal(new Vector3(10, 21, -5).ToString(), camera.position.ToString());
    }

    [Fact]
    public void HoveringAnItemShowsItsNameInTheTip()
    {
        NewGame();
        Buy(0);
        Click("Canvas/HUD/Magazine");
        // The tip shows only after a hover delay, and leaving the item hides it at once.
        Host.Hover(At("Canvas/MagazineWindow/Items/0"));
        Assert.False(Shown("Canvas/Tip"));
        Host.Wait(1);
        Assert.True(Shown("Canvas/Tip"));
        Assert.Equal("Ruda żelaza", Text("Canvas/Tip/Text"));
        Host.Leave(At("Canvas/MagazineWindow/Items/0"));
        Assert.False(Shown("Canvas/Tip"));
    }

    [Fact]
    public void UiHelpersFitFadeColourAndTurn()
    {
        NewGame();
        // The black screen fades over about a second: nearly opaque at the start, about half at
        // 0.5 s, and gone at 1.1 s.
        var fade = At("Canvas/BlackScreen").GetComponent<Image>();
        Assert.InRange(fade.color.a, 0.9f, 1);
        Host.Wait(0.5f);
        Assert.InRange(fade.color.a, 0.4f, 0.6f);
        Host.Wait(0.6f);
        Assert.Equal(0, fade.color.a);

        Buy(0);
        Buy(1);
        Click("Canvas/HUD/Magazine");
        // Two entries give 2·(40 + 5) + 10 = 100 of list height.
        Assert.Equal(2 * (40 + 5) + 10, ((RectTransform)At("Canvas/MagazineWindow/Items").transform).rect.height);

        Click("Canvas/HUD/Shop");
        var price = At("Canvas/ShopWindow/Items/0/Price").GetComponent<TMPro.TextMeshProUGUI>();
        var affordable = price.color;
        // Leaving 10 in money puts the 50 price out of reach, so the price text takes its disabled
        // colour.
        Game.purchase(Game.money - 10);
        Host.Frame();
        Assert.Equal(price.GetComponent<ifCount>().disableColor, price.color);
        Assert.NotEqual(affordable, price.color);

        Click("Canvas/ShopWindow/Close");
        var label = At("Warehouse/Label").transform;
        var before = label.rotation.eulerAngles.ToString();
        Host.Keys(new[] { KeyCode.RightArrow }, 1);
        Assert.NotEqual(before, label.rotation.eulerAngles.ToString());
        // the label, 3 above the origin, faces the camera itself
        var probe = new GameObject("Probe").transform;
        probe.position = label.position;
        // The label is expected to match a `LookAt` toward the camera with x as up, and to turn
        // back when the camera returns.
        probe.LookAt(At("MainCamera").transform.position, new Vector3(1, 0, 0));
        Assert.Equal(probe.rotation.eulerAngles.ToString(), label.rotation.eulerAngles.ToString());
        Host.Keys(new[] { KeyCode.LeftArrow }, 1);
        Assert.Equal(before, label.rotation.eulerAngles.ToString());
    }
}
