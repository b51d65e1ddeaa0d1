using System.Linq;
using Camelot.Entities;
using Camelot.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

using PlayerInput = Camelot.Controls.Input;

/// <summary>
/// The UI jobs (dialog, narration, item list, icons and clicks, fades, day and night) through the
/// game as Program builds it, and the lock queue that the fades rest on.
/// </summary>
public class UITests
{
    static Color FadeColour => UIManager.fadeScreen.transform.GetChild(0).GetComponent<Image>().color;

    /// <summary>A left (0) or right (1) click on the object under the pointer, in one frame.</summary>
    static void Click(Game game, GameObject target, int button)
    {
        UnityEngine.Input.pointerObject = target;
        UnityEngine.Input.SetMouseButton(button, true);
        game.Frames(2);
        UnityEngine.Input.SetMouseButton(button, false);
        game.Frames();
    }

    [Fact]
    public void Dialog()
    {
        var game = new Game();
        game.Ok("CreateCharacter(Ann, f)", "CreateCharacter(Bob, m)", "ShowDialog()");
        Assert.True(UIManager.dialog.gameObject.activeSelf);
        Assert.False(PlayerInput.isEnabled);

        game.Ok("SetDialog(Hello)", "SetLeft(Ann)", "SetRight(Bob)");
        Assert.Equal("Hello\n", UIManager.dialog.lines.text);
        Assert.Equal("Ann", UIManager.dialog.left.text);
        Assert.True(UIManager.dialog.left.gameObject.activeSelf);
        Assert.Equal("Bob", UIManager.dialog.right.text);
        Assert.True(UIManager.dialog.right.gameObject.activeSelf);

        game.Ok("ClearDialog()", "HideDialog()");
        Assert.Equal("", UIManager.dialog.lines.text);
        Assert.False(UIManager.dialog.gameObject.activeSelf);
        Assert.True(PlayerInput.isEnabled);
    }

    [Fact]
    public void Narration()
    {
        var game = new Game();
        game.Ok("ShowNarration()", "SetNarration(Once)");
        Assert.True(UIManager.narration.activeSelf);
        Assert.Equal("Once", UIManager.narration.transform.Find("Parchment").Find("Text").GetComponent<Text>().text);
        Assert.False(PlayerInput.isEnabled);

        game.Ok("HideNarration()");
        Assert.False(UIManager.narration.activeSelf);
        Assert.True(PlayerInput.isEnabled);
    }

    [Fact]
    public void ItemList()
    {
        var game = new Game();
        game.Ok("CreatePlace(Tavern, Tavern)", "CreateItem(Cup1, Cup)", "CreateItem(Apple1, Apple)",
            "EnableIcon(Drink, Cup, Cup1, Sip, true)", "EnableIcon(Look, Eye, Cup1)", "ShowList(Tavern)");
        Assert.True(UIManager.list.gameObject.activeSelf);
        Assert.Equal("Tavern", UIManager.list.GetComponent<Text>().text);
        Assert.False(PlayerInput.isEnabled);

        // The entry takes the object's icons and its default action.
        game.Ok("AddToList(Cup1, Mug)", "AddToList(Apple1)");
        Interactable entry = UIManager.list.Find("Cup1").GetComponent<Interactable>();
        Assert.Equal("Mug", entry.GetComponent<Text>().text);
        var buttons = entry.GetButtons(out string defaultAction);
        Assert.Equal(new[] { "Drink Cup Sip", "Look Eye " }, buttons.Select(z => $"{z.name} {z.icon} {z.description}"));
        Assert.Equal("Drink", defaultAction);
        Assert.Equal("failed", game.Run("AddToList(Cup1)"));

        // Removed once; removing an absent entry still succeeds.
        game.Ok("RemoveFromList(Cup1)", "RemoveFromList(Cup1)");
        Assert.Null(UIManager.list.Find("Cup1"));
        Assert.NotNull(UIManager.list.Find("Apple1"));
        game.Ok("ClearList()", "HideList()");
        Assert.Equal(0, UIManager.list.transform.childCount);
        Assert.False(UIManager.list.gameObject.activeSelf);
        Assert.True(PlayerInput.isEnabled);
    }

    [Fact]
    public void IconsAndClicks()
    {
        var game = new Game();
        game.Ok("CreateItem(Cup1, Cup)", "EnableIcon(Drink, Cup, Cup1, Sip, true)", "EnableIcon(Look, Eye, Cup1)");
        GameObject cup = Game.Find("Cup1");

        // A left click performs the default action.
        Click(game, cup, 0);
        Assert.Contains("input Drink Cup1", game.Replies);

        // A right click opens the radial menu; choosing an entry sends it and closes the menu.
        Click(game, cup, 1);
        Assert.True(UIManager.menu.gameObject.activeSelf);
        Click(game, UIManager.menu.transform.Find("Look").gameObject, 0);
        Assert.Contains("input Look Cup1", game.Replies);
        Assert.False(UIManager.menu.gameObject.activeSelf);

        Assert.Equal("failed", game.Run("DisableIcon(Drink, Nobody)"));
    }

    [Fact]
    public void Fades()
    {
        var game = new Game();
        Assert.True(UIManager.fadeScreen.activeSelf);
        Assert.Equal(Color.black, FadeColour);

        // The colour runs from black to clear, then the screen is hidden.
        game.Send("start FadeIn()");
        game.Frames(30);
        Assert.InRange(FadeColour.a, .3f, .7f);
        Assert.True(game.Until(z => z == "succeeded FadeIn()", 60));
        Assert.Equal(Color.clear, FadeColour);
        Assert.False(UIManager.fadeScreen.activeSelf);

        // A fade sent with another waits for it to end, then takes its own time.
        int from = game.Replies.Count;
        game.Send("start FadeOut()");
        game.Send("start FadeIn()");
        Assert.True(game.Until(z => z == "succeeded FadeOut()", 90));
        Assert.DoesNotContain("succeeded FadeIn()", game.Replies.Skip(from));
        Assert.True(UIManager.fadeScreen.activeSelf);
        float outEnd = Time.time;
        Assert.True(game.Until(z => z == "succeeded FadeIn()", 90));
        Assert.InRange(Time.time - outEnd, .9f, 1.1f);
    }

    [Fact]
    public void DayAndNight()
    {
        var game = new Game();
        UIManager ui = UIManager.uiManager;
        game.Ok("CreatePlace(Tavern, Tavern)");
        Transform tavern = Game.Find("Tavern").transform;
        GameObject day = new GameObject("DayTime"), night = new GameObject("NightTime");
        day.transform.SetParent(tavern);
        night.transform.SetParent(tavern);
        night.SetActive(false);
        MeshRenderer forest = new GameObject("Forest").AddComponent<MeshRenderer>();
        forest.material = ui.dayForest;

        game.Ok("SetNight()");
        Assert.Same(ui.nightSky, RenderSettings.skybox);
        Assert.Same(ui.nightForest, forest.sharedMaterial);
        Assert.Equal((false, true, false, true), (ui.DayLight.activeSelf, ui.NightLight.activeSelf, day.activeSelf, night.activeSelf));

        game.Ok("SetDay()");
        Assert.Same(ui.dayForest, RenderSettings.skybox);
        Assert.Same(ui.dayForest, forest.sharedMaterial);
        Assert.Equal((true, false, true, false), (ui.DayLight.activeSelf, ui.NightLight.activeSelf, day.activeSelf, night.activeSelf));
    }

    /// <summary>
    /// The fade screen's lock queue: a fade that was waiting and now runs still holds the screen,
    /// so a fade sent during it waits too.
    /// </summary>
    [Fact]
    public void FadeLockQueue()
    {
        var game = new Game();
        game.Send("start FadeIn()");
        game.Send("start FadeOut()");
        Assert.True(game.Until(z => z == "succeeded FadeIn()", 90));

        // FadeOut now runs; a FadeIn sent now must wait for it.
        game.Frames(20);
        game.Send("start FadeIn()");
        Assert.True(game.Until(z => z == "succeeded FadeOut()", 90));
        Assert.True(FadeColour.a > .9f);
        float outEnd = Time.time;
        Assert.True(game.Until(z => z == "succeeded FadeIn()", 90));
        Assert.InRange(Time.time - outEnd, .9f, 1.1f);
    }
}
