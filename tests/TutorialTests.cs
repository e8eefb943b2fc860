/*
 * Follows the tutorial from the cutscene through its story and two tutorial levels back to the
 * main menu. It checks timed UI changes, that skips load the next scene only once, and that the
 * tutorial screen holds back input until it is hidden. TutorialLevel1 reaches the first tutorial
 * level from the menu and then runs a test's own commands there.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TutorialTests
{
    /// <summary>The tutorial from the main menu, up to its first level with the tutorial screen hidden.</summary>
    private static void TutorialLevel1(params string[] commands)
    {
        // SkipStory goes straight to TutorialLevel_1 instead of waiting out the story timer.
        Game.Start("MainMenu", "call MainMenuScreen.PlayTutorial", "wait 1", "call CutsceneManager.SkipStory", "wait 1");
        Game.Do(commands);
    }

    [Fact]
    public void CutsceneEndsIntoTheStoryWhichLoadsTheTutorialOnItsTimer()
    {
        // The skip text turns on between 3.9 s and 4.1 s.
        Game.Start("Cutscene", "wait 3.9");
        Assert.False(Game.Get<Text>("SkipText").enabled);
        Game.Do("wait 0.2");
        Assert.True(Game.Get<Text>("SkipText").enabled);
        // By 8.6 s the completion is logged exactly once, the skip text is destroyed and the story
        // shows. The scene stays Cutscene until some point between 12.9 s and 13.9 s.
        Game.Do("wait 4.5");
        Assert.Single(Regex.Matches(Game.Log, "Cutscene Completed"));
        Assert.Null(GameObject.Find("SkipText"));
        Assert.Equal(1f, Game.Alpha("Story"));
        Game.Do("wait 4.3");
        Assert.Equal("Cutscene", Game.Scene);
        Game.Do("wait 1");
        Assert.Equal("TutorialLevel_1", Game.Scene);
    }

    [Fact]
    public void TapSkipsTheVideoAndSkipStoryLoadsOnce()
    {
        // A tap removes the video and shows the story. After SkipStory loads the level, the
        // story's own timer must not log a second load.
        Game.Start("Cutscene", "tap", "wait 1");
        Assert.Null(GameObject.Find("Video"));
        Assert.Equal(1f, Game.Alpha("Story"));
        Game.Do("call CutsceneManager.SkipStory", "wait 1");
        Assert.Equal("TutorialLevel_1", Game.Scene);
        Game.Do("wait 6");
        Assert.Single(Regex.Matches(Game.Log, "scene: TutorialLevel_1"));
    }

    [Fact]
    public void HidingTheTutorialScreenStartsTheGame()
    {
        // Before the tutorial screen is hidden, taps and drags are ignored: the hand does not move
        // and the player stays put.
        TutorialLevel1("tap", "drag -6.5,-1.5 -5.5,-1.5", "wait 1");
        Assert.False(Game.Get<Animator>("Hand").GetBool("Move"));
        Assert.Equal(new Vector2(-6.5f, -1.5f), Game.Pos("Player"));
        Game.Do("call TutorialScreen.Hide", "wait 0.6", "tap", "drag -6.5,-1.5 -5.5,-1.5", "wait 1");
        Assert.Equal(0f, Game.Alpha("TutorialScreen"));
        Assert.True(Game.Get<Animator>("Hand").GetBool("Move"));
        Assert.Equal(new Vector2(-5.5f, -1.5f), Game.Pos("Player"));
        Assert.NotEqual(0f, Game.Pos("Enemy").x);
    }

    [Fact]
    public void TutorialWinsLeadThroughItsLevelsBackToTheMenu()
    {
        // Two tutorial wins lead from TutorialLevel_1 to TutorialLevel_2 and then back to
        // MainMenu.
        TutorialLevel1("call TutorialScreen.Hide", "wait 0.6", Game.ToTeleport, "wait 2", Game.ToTarget, "wait 2");
        Assert.Equal("Next Level", Game.Text("LevelText"));
        Game.Do("call TutorialGameOverScreen.LevelAction", "wait 1");
        Assert.Equal("TutorialLevel_2", Game.Scene);
        Game.Do("call TutorialScreen.Hide", "wait 0.6", Game.ToTeleport, "wait 2", Game.ToTarget, "wait 2", "call TutorialGameOverScreen.LevelAction", "wait 1");
        Assert.Equal("MainMenu", Game.Scene);
    }

    [Fact]
    public void TutorialLossRestartsAndSkipLeavesForTheMenu()
    {
        // After 8 s with no moves the level is lost. LevelAction reloads the same level, and
        // SkipTutorial returns to the menu.
        TutorialLevel1("call TutorialScreen.Hide", "wait 8");
        Assert.Equal("Skip Tutorial", Game.Text("LevelText"));
        Assert.Equal(1f, Game.Alpha("TutorialGameOver"));
        Game.Do("call TutorialGameOverScreen.LevelAction", "wait 1");
        Assert.Equal("TutorialLevel_1", Game.Scene);
        Assert.Equal("", Game.Text("LevelText"));
        Game.Do("call TutorialGameOverScreen.SkipTutorial", "wait 1");
        Assert.Equal("MainMenu", Game.Scene);
    }
}
