/*
 * Drives Level_1 and Level_12 end to end through scripted Game commands (waits, drags between
 * world points, direct method calls) and checks the grid, player and enemy positions, HUD texts,
 * screen alphas and scene names that result. Each test opens with Game.Start or Game.Level1With
 * and goes on with Game.Do in the same scene, so later assertions see the state left by earlier
 * steps. Most tests first wait 3.1 s, because input given during the opening cinematic is not
 * walked.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using UnityEngine.UI;
using Xunit;
using Zenject;
using Object = UnityEngine.Object;

public class LevelTests
{
    [Fact]
    public void LevelStartsWithTheGridAndUnlocksAfterTheCinematic()
    {
        // The pause and unpause calls and the one-cell drag all come while the cinematic plays, so
        // the assertions below still find the player on its start cell.
        Game.Start("Level_1", "wait 0.1", "call PauseScreen.PauseGame", "call PauseScreen.UnpauseGame", "drag -6.5,-1.5 -5.5,-1.5", "wait 0.5");
        // 16 × 7 + 1 = 113 Cell objects are expected in the scene.
        Assert.Equal(16 * 7 + 1, Game.Count<Cell>());
        Assert.Equal(new Vector2(-6.5f, -1.5f), Game.Pos("Player"));
        Assert.Equal(new Vector2(0f, 4.5f), Game.Pos("Enemy"));
        var director = Object.FindObjectOfType<PlayableDirector>();
        // Tracks are looked up by index, so these assertions expect the enemy bound to track 1 and
        // the player to tracks 2 and 3.
        var tracks = ((TimelineAsset)director.playableAsset).tracks;
        Assert.Equal(PlayState.Playing, director.state);
        Assert.Same(GameObject.Find("Enemy"), director.GetGenericBinding(tracks[1]));
        Assert.Same(GameObject.Find("Player"), director.GetGenericBinding(tracks[2]));
        Assert.Same(GameObject.Find("Player"), director.GetGenericBinding(tracks[3]));
        // The UIManager is resolved from the scene's Zenject container, and its GameOver screen
        // must be the same object as the scene's GameOver.
        var screens = (UIManager)Object.FindObjectOfType<SceneContext>().Container.Resolve(typeof(UIManager));
        Assert.Same(Game.Get<GameOverScreen>("GameOver"), screens.GetScreen<GameOverScreen>(Screens.GameOver));
        // After 2.5 s more the cinematic is over, so the same one-cell drag now moves the player
        // to x = -5.5, and the enemy has left x = 0.
        Game.Do("wait 2.5", "drag -6.5,-1.5 -5.5,-1.5", "wait 0.5");
        Assert.Equal(-5.5f, Game.Pos("Player").x);
        Assert.NotEqual(0f, Game.Pos("Enemy").x);
    }

    [Fact]
    public void PathGetsArrowsIsTrimmedAndIsWalkedCellByCell()
    {
        // A drag from y -1.5 to -1.6 stays inside the start cell, so the player does not move and
        // no markers appear.
        Game.Start("Level_1", "wait 3.1", "drag -6.5,-1.5 -6.5,-1.6", "wait 0.5");
        Assert.Equal(new Vector2(-6.5f, -1.5f), Game.Pos("Player"));
        Assert.Equal(0, Game.Count<Marker>());
        // The path goes down one cell, right two, back one and down one. The assertions expect two
        // markers, an arrow first and a target last, and the walk to end at -5.5,-2.5 rather than
        // at the last dragged point.
        Game.Do("drag -6.5,-1.5 -6.5,-2.5 -4.5,-2.5 -5.5,-2.5 -5.5,-3.5");
        var markers = Object.FindObjectsOfType<Marker>();
        Assert.Equal(2, markers.Length);
        Assert.Equal(-90f, markers[0].transform.rotation.eulerAngles.z, 2);
        Assert.Equal("Arrow", markers[0].GetComponentInChildren<SpriteRenderer>().gameObject.name);
        Assert.Equal("Target", markers[1].GetComponentInChildren<SpriteRenderer>().gameObject.name);
        // Markers disappear as their cells are reached: one is left after 0.3 s and none after
        // 0.55 s, when the player stands on -5.5,-2.5.
        Game.Do("wait 0.3");
        Assert.Equal(1, Game.Count<Marker>());
        Game.Do("wait 0.25");
        Assert.Equal(new Vector2(-5.5f, -2.5f), Game.Pos("Player"));
        Assert.Equal(0, Game.Count<Marker>());
    }

    [Fact]
    public void VaultGivesCoinsOnceAndAPowerup()
    {
        // One step right lands on the vault, which adds 50 coins and one sprint and shows the
        // new-powerup screen.
        Game.Start("Level_1", "wait 3.1", "drag -6.5,-1.5 -5.5,-1.5", "wait 0.8");
        Assert.Equal("50", Game.Text("HUDCoins"));
        Assert.Equal("1", Game.Text("SprintQnty"));
        Assert.Equal(1f, Game.Alpha("NewPowerup"));
        // Leaving the vault cell and entering it again in the same run leaves the coins at 50.
        Game.Do("call NewPowerupScreen.Hide", "drag -5.5,-1.5 -4.5,-1.5", "wait 0.6", "drag -4.5,-1.5 -5.5,-1.5", "wait 0.6");
        Assert.Equal(0f, Game.Alpha("NewPowerup"));
        Assert.Equal("50", Game.Text("HUDCoins"));
        // After a restart the vault pays again and the coins carry over: 50 + 50 = 100.
        Game.Do("call PauseScreen.RestartLevel", "wait 3.6", "drag -6.5,-1.5 -5.5,-1.5", "wait 0.6");
        Assert.Equal("100", Game.Text("HUDCoins"));
        Assert.Equal(1f, Game.Alpha("NewPowerupWarning"));
        Assert.Equal("1", Game.Text("NewPowerupQnty"));
        // The new powerup may be any of the three, so their quantities are summed, with a missing
        // Qnty label counting as zero: the earlier sprint plus the new powerup make 2.
        Assert.Equal(2, new[] { "Shield", "Sprint", "EMP" }.Sum(p => GameObject.Find(p + "Qnty") == null ? 0 : int.Parse(Game.Text(p + "Qnty"))));
        Game.Do("call HUDScreen.HideNewPowerupWarning");
        Assert.Equal(0f, Game.Alpha("NewPowerupWarning"));
    }

    [Fact]
    public void DoorButtonOpensTheDoorAfterItsSound()
    {
        // The door blocks the row, so the path to -2.5,-0.5 stops at -4.5,-0.5.
        Game.Start("Level_1", "wait 3.1", "drag -6.5,-1.5 -6.5,-0.5 -2.5,-0.5", "wait 1");
        Assert.Equal(new Vector2(-4.5f, -0.5f), Game.Pos("Player"));
        // Going back to -6.5,0.5 presses the button. The door collider is still on at 0.8 s and
        // off by 1.4 s.
        Game.Do("drag -4.5,-0.5 -5.5,-0.5 -5.5,0.5 -6.5,0.5", "wait 0.8");
        Assert.True(Game.Get<Collider2D>("Door").enabled);
        Game.Do("wait 0.6");
        Assert.False(Game.Get<Collider2D>("Door").enabled);
        Game.Do("drag -6.5,0.5 -6.5,-0.5 -2.5,-0.5", "wait 1.5");
        Assert.Equal(new Vector2(-2.5f, -0.5f), Game.Pos("Player"));
    }

    [Fact]
    public void BridgeButtonShowsTheBridgeOverTheGap()
    {
        // The route ends at -4.5,2.5 with the bridge collider off and the plank at the bridge's
        // position. A second drag then crosses to -2.5,2.5.
        Game.Start("Level_1", "wait 3.1", "drag -6.5,-1.5 -6.5,-0.5 -4.5,-0.5 -4.5,2.5 -2.5,2.5", "wait 1.8");
        Assert.Equal(new Vector2(-4.5f, 2.5f), Game.Pos("Player"));
        Assert.False(Game.Get<Collider2D>("Bridge").enabled);
        Assert.Equal(Game.Pos("Bridge"), Game.Pos("BridgePlank"));
        Game.Do("drag -4.5,2.5 -2.5,2.5", "wait 0.8");
        Assert.Equal(new Vector2(-2.5f, 2.5f), Game.Pos("Player"));
    }

    [Fact]
    public void TeleportAndTargetWinTheLevelAndOpenTheNext()
    {
        // ToTeleport is a prepared drag command, here with -5.5,2.5 appended as a further point.
        // The player is expected at TeleportPad2's position.
        Game.Start("Level_1", "wait 3.1", Game.ToTeleport + " -5.5,2.5", "wait 2");
        Assert.Equal(Game.Pos("TeleportPad2"), Game.Pos("Player"));
        // Reaching the target wins the level. The GameOver screen shows "Next Level", its action
        // loads Level_2, and back in the menu the Level2 button is unlocked.
        Game.Do(Game.ToTarget, "wait 2");
        Assert.Equal("Next Level", Game.Text("LevelText"));
        Assert.Equal(1f, Game.Alpha("GameOver"));
        Game.Do("call GameOverScreen.LevelAction", "wait 1");
        Assert.Equal("Level_2", Game.Scene);
        Game.Do("call PauseScreen.BackToMainMenu", "wait 1");
        Assert.True(Game.Get<Button>("Level2").interactable);
    }

    [Fact]
    public void LastLevelWinShowsTheEndOfTheGame()
    {
        // On Level_12 the same win action stays in the scene and shows the EndGame screen instead
        // of loading another level.
        Game.Start("Level_12", "wait 3.1", Game.ToTeleport, "wait 2", Game.ToTarget, "wait 2", "call GameOverScreen.LevelAction", "wait 1");
        Assert.Equal("Level_12", Game.Scene);
        Assert.Equal(1f, Game.Alpha("EndGame"));
        Game.Do("call EndGame.LoadMenu", "wait 1");
        Assert.Equal("MainMenu", Game.Scene);
    }

    [Fact]
    public void EnemyFollowsAndShootsBulletsThatWallsStopAndThatKill()
    {
        // By 7.1 s one bullet is in flight between its spawn height and y = 3, and the enemy has
        // lined up with the player's column at about x = -6.5.
        Game.Start("Level_1", "wait 7.1");
        Assert.Equal(1, Game.Count<Bullet>());
        Assert.InRange(Game.Pos("Bullet").y, 3f, Game.Pos("BulletSpawnPos").y);
        Assert.Equal(-6.5f, Game.Pos("Enemy").x, 0);
        // Standing at -4.5,-2.5 puts a wall in the bullet's way: the bullets are gone and no loss
        // is shown.
        Game.Do("drag -6.5,-1.5 -6.5,-2.5 -4.5,-2.5", "wait 2");
        Assert.Equal(0, Game.Count<Bullet>());
        Assert.Equal("", Game.Text("LevelText"));
        // The later drag back is not walked. The Restart label and the unchanged position show the
        // level was already lost.
        Game.Do("wait 5", "drag -4.5,-2.5 -6.5,-2.5", "wait 1");
        Assert.Equal("Restart", Game.Text("LevelText"));
        Assert.Equal(new Vector2(-4.5f, -2.5f), Game.Pos("Player"));
        Assert.Equal(1f, Game.Alpha("GameOver"));
        // LevelAction after a loss restarts Level_1, clearing the label and putting the player
        // back on its start cell.
        Game.Do("call GameOverScreen.LevelAction", "wait 1");
        Assert.Equal("", Game.Text("LevelText"));
        Assert.Equal(new Vector2(-6.5f, -1.5f), Game.Pos("Player"));
        Game.Do("call GameOverScreen.BackToMainMenu", "wait 1");
        Assert.Equal("MainMenu", Game.Scene);
    }

    [Fact]
    public void BagPausesInputAndShieldStopsBullets()
    {
        Game.Level1With("ShieldItem", "SprintItem");
        // While the bag is open the drag is ignored: the player stays at y -1.5 and the bag sits
        // at y 0.
        Game.Do("call HUDScreen.OpenBag", "wait 0.5", "drag -6.5,-1.5 -6.5,-2.5", "wait 0.5");
        Assert.Equal(0f, Game.Pos("Bag").y, 2);
        Assert.Equal(-1.5f, Game.Pos("Player").y);
        // Only one powerup runs at a time. The shield is spent and its label removed, while the
        // sprint selected right after keeps its quantity of 1.
        Game.Do("call HUDScreen.CloseBag", "call HUDScreen.SelectShield", "call HUDScreen.SelectSprint", "wait 2.5");
        Assert.Equal(-267f, Game.Pos("Bag").y, 2);
        Assert.Null(GameObject.Find("ShieldQnty"));
        Assert.Equal("1", Game.Text("SprintQnty"));
        Assert.Equal("ShieldIcon", Game.Get<Image>("PowerupIcon").sprite.name);
        // The bar is about half full 2.5 s after selection. 2.6 s later the container is hidden,
        // and no bullet has got through.
        Assert.Equal(0.5f, Game.Get<Image>("PowerupBar").fillAmount, 1);
        Game.Do("wait 2.6");
        Assert.Equal(0f, Game.Alpha("PowerupContainer"));
        Assert.Equal(0, Game.Count<Bullet>());
        Assert.Equal("", Game.Text("LevelText"));
    }

    [Fact]
    public void EmpStopsTheEnemyAndSprintDoublesSpeed()
    {
        Game.Level1With("EMPItem", "SprintItem");
        // The EMP runs first, so the enemy's x stays put while the player walks and the sprint is
        // left unused.
        Game.Do("call HUDScreen.SelectEMP", "call HUDScreen.SelectSprint", "wait 0.6");
        var x = Game.Pos("Enemy").x;
        Game.Do("drag -6.5,-1.5 -6.5,-2.5 -4.5,-2.5", "wait 1");
        Assert.Equal(x, Game.Pos("Enemy").x);
        Assert.Equal("1", Game.Text("SprintQnty"));
        Game.Do("wait 2.5");
        Assert.Equal(0, Game.Count<Bullet>());
        // With the EMP used up, the sprint runs this time: the enemy moves again and the player
        // covers four cells in 0.55 s.
        Game.Do("wait 1", "call HUDScreen.SelectEMP", "call HUDScreen.SelectSprint", "drag -4.5,-2.5 -6.5,-2.5 -6.5,-0.5", "wait 0.55");
        Assert.NotEqual(x, Game.Pos("Enemy").x);
        Assert.Equal(new Vector2(-6.5f, -0.5f), Game.Pos("Player"));
    }

    [Fact]
    public void PauseFreezesPlayerEnemyAndBullets()
    {
        Game.Start("Level_1", "wait 7.1", "drag -6.5,-1.5 -6.5,-2.5 -4.5,-2.5", "call PauseScreen.PauseGame", "wait 1");
        // Positions are sampled 1 s into the pause and must be the same 1 s later.
        var positions = new[] { "Player", "Enemy", "Bullet" }.Select(Game.Pos).ToArray();
        Game.Do("wait 1");
        Assert.Equal(positions, new[] { "Player", "Enemy", "Bullet" }.Select(Game.Pos));
        Assert.Equal(1f, Game.Alpha("Pause"));
        Game.Do("call PauseScreen.UnpauseGame", "wait 1");
        Assert.Equal(0f, Game.Alpha("Pause"));
        Assert.NotEqual(positions[0], Game.Pos("Player"));
        Assert.NotEqual(positions[2], Game.Pos("Bullet"));
    }
}
