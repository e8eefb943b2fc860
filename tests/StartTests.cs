/*
 * Covers the intro scene's timed load, PlayerInfo's rules for coins, powerups and progression, the
 * HUD shown at level start, and EventsManager's listener bookkeeping.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests
{
    /// <summary>
    /// Empty marker type used only as the event key, so these listeners are kept apart from game
    /// events.
    /// </summary>
    private interface ITestEvent
    {
    }

    [Fact]
    public void IntroFillsItsBarThenLoadsTheMainMenu()
    {
        Game.Start("Intro", "wait 1");
        Assert.Equal(0.5f, Game.Get<Image>("LoadingBar").fillAmount, 2);
        Game.Do("wait 1.1");
        Assert.Equal("MainMenu", Game.Scene);
    }

    [Fact]
    public void PlayerInfoRefusesWhatIsShortAndOnlyRaisesProgression()
    {
        // Stored prefs are cleared first so PlayerInfo starts with no coins or powerups.
        PlayerPrefs.DeleteAll();
        var info = new PlayerInfo();
        Assert.False(info.RemoveCoins(1));
        Assert.False(info.RemovePowerupQnty(PowerupType.EMP));
        info.AddCoins(10);
        Assert.True(info.RemoveCoins(10));
        Assert.Equal(0, info.GetCoins());
        Assert.Equal(1, info.GetLevelProgression());
        // Raising to 3 and then to 2 leaves 3, because a lower value does not lower progression.
        info.RaiseLevelProgression(3);
        info.RaiseLevelProgression(2);
        Assert.Equal(3, info.GetLevelProgression());
    }

    [Fact]
    public void SceneStartShowsTheStoredCoinsAndPowerups()
    {
        Game.Level1With("EMPItem");
        Assert.Equal("4800", Game.Text("HUDCoins"));
        Assert.Equal("1", Game.Text("EMPQnty"));
        Assert.Null(GameObject.Find("ShieldPowerup"));
    }

    [Fact]
    public void EventsReachEveryListenerUntilRemoved()
    {
        var calls = "";
        System.Action<object, object> first = (sender, args) => calls += "1" + args;
        System.Action<object, object> second = (sender, args) => calls += "2" + args;
        EventsManager.AddListener<ITestEvent>(first);
        EventsManager.AddListener<ITestEvent>(second);
        EventsManager.Raise<ITestEvent>(this, "a");
        EventsManager.RemoveListener<ITestEvent>(first);
        EventsManager.Raise<ITestEvent>(this, "b");
        EventsManager.RemoveListener<ITestEvent>(second);
        EventsManager.Raise<ITestEvent>(this, "c");
        // Both listeners get "a" in the order they were added, only the second gets "b", and none
        // gets "c".
        Assert.Equal("1a2a2b", calls);
    }
}
