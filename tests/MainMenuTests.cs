/*
 * Checks the main menu scene through scripted Game commands. It covers sliding between screens,
 * paging the world selection, loading a level through the loading screen, the shop, sign-in and
 * sign-up as seen in Game.Log, ads, the tutorial link, the sound switches and the button colours.
 * Coins and sign-in state carry across the steps of one test, so each assertion depends on the
 * calls before it.
 */
using System;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Xunit;

public class MainMenuTests
{
    /// <summary>
    /// Highlight colour expected on the selected page label and on pressed button text.
    /// </summary>
    private static readonly Color Selected = new Color(1f, 0.8f, 0f);

    [Fact]
    public void MenuSlidesBetweenScreensAndOpensTheDoor()
    {
        // The menu panel sits at x 0 on level selection and at x 402 on the start screen.
        Game.Start("MainMenu", "call MainMenuScreen.MoveToLevelSelection", "wait 1");
        Assert.Equal(0f, Game.Pos("MainMenu").x, 2);
        Game.Do("call MainMenuScreen.MoveToStartScreen", "call MainMenuScreen.OpenDoor", "wait 1");
        Assert.Equal(402f, Game.Pos("MainMenu").x, 2);
        Assert.True(Game.Get<Animator>("Door").GetBool("OpenDoor"));
    }

    [Fact]
    public void WorldsPageWithTheirTogglesAndOnlyOpenLevelsUnlock()
    {
        // Two NextWorld calls still leave World2 showing, with only its toggle on and only its
        // label highlighted.
        Game.Start("MainMenu", "wait 0.1", "call LevelSelectionScreen.NextWorld", "call LevelSelectionScreen.NextWorld", "wait 1");
        Assert.Equal(1f, Game.Alpha("World2"));
        Assert.Equal(0f, Game.Alpha("World1"));
        Assert.True(Game.Get<Toggle>("Page2").isOn);
        Assert.False(Game.Get<Toggle>("Page1").isOn);
        Assert.Equal(Selected, Game.Get<Text>("PageLabel2").color);
        Assert.NotEqual(Selected, Game.Get<Text>("PageLabel1").color);
        Game.Do("call LevelSelectionScreen.PreviousWorld", "wait 1");
        Assert.Equal(1f, Game.Alpha("World1"));
        Assert.Equal(Selected, Game.Get<Text>("PageLabel1").color);
        // At this point only Level1 is unlocked.
        Assert.True(Game.Get<Button>("Level1").interactable);
        Assert.False(Game.Get<Button>("Level2").interactable);
        Assert.Single(Object.FindObjectsOfType<Text>(), t => t.gameObject.name == "Number");
    }

    [Fact]
    public void LevelButtonLoadsTheLevelThroughTheLoadingScreen()
    {
        // Pressing the locked Level2 first must not start a load. Level1 then fades the loading
        // screen in and loads Level_1 with the bar short of full. A second later the bar is full
        // and the screen is gone.
        Game.Start("MainMenu", "wait 1", "press Level2", "press Level1", "wait 0.3");
        Assert.True(Game.Alpha("LoadingScreen") > 0.5f);
        Game.Do("wait 0.3");
        Assert.Equal("Level_1", Game.Scene);
        Assert.Equal(1f, Game.Alpha("LoadingScreen"));
        Assert.True(Game.Get<Image>("LoadingBar").fillAmount < 1f);
        Game.Do("wait 1");
        Assert.Equal(0f, Game.Alpha("LoadingScreen"));
        Assert.Equal(1f, Game.Get<Image>("LoadingBar").fillAmount, 2);
    }

    [Fact]
    public void ShopSellsPowerupsForTheirPriceAndCoinPacks()
    {
        // The shield purchase does not go through, so its quantity stays 0.
        Game.Start("MainMenu", "call ShopScreen.Show", "call ShopScreen.BuyPowerup ShieldItem", "wait 1");
        Assert.Equal(1f, Game.Alpha("Shop"));
        Assert.Equal("0", Game.Text("ShieldQnty"));
        // After the four coin packs and one sprint, both coin labels read 6450, so the menu and
        // the shop stay in step.
        Game.Do("call ShopScreen.BuyCoin SmallCoins", "call ShopScreen.BuyCoin MediumCoins", "call ShopScreen.BuyCoin BigCoins",
            "call ShopScreen.BuyCoin ExtraCoins", "call ShopScreen.BuyPowerup SprintItem");
        Assert.Equal("6450", Game.Text("MenuCoins"));
        Assert.Equal("6450", Game.Text("ShopCoins"));
        Assert.Equal("1", Game.Text("SprintQnty"));
        Game.Do("call ShopScreen.Hide", "wait 1");
        Assert.Equal(0f, Game.Alpha("Shop"));
    }

    [Fact]
    public void GoogleSignInSignsTheAccountInAndReadsItsPlayerData()
    {
        // The sign-in account comes from this environment variable. Once it is cleared, the second
        // sign-in is canceled and logs no account.
        Environment.SetEnvironmentVariable("GOOGLE_SIGNIN_ACCOUNT", "Ana");
        Game.Start("MainMenu", "call MainMenuScreen.SignIn", "call AuthManager.OnSignIn", "wait 0.1", "call MainMenuScreen.GetPlayerData");
        Assert.Contains("Google Sign-In: Ana", Game.Log);
        Assert.Contains("Welcome: Ana!", Game.Log);
        Assert.Contains("Player Name: AnaTheGreat", Game.Log);
        Environment.SetEnvironmentVariable("GOOGLE_SIGNIN_ACCOUNT", null);
        Game.Start("MainMenu", "call MainMenuScreen.SignIn", "call AuthManager.OnSignIn", "wait 0.1");
        Assert.DoesNotContain("Google Sign-In", Game.Log);
        Assert.Contains("Canceled", Game.Log);
    }

    [Fact]
    public void EmailSignUpNeedsBothFieldsAndLoginNeedsTheAccount()
    {
        // An empty email creates no user, and the login that follows fails.
        Game.Start("MainMenu", "call AuthManager.SignUp \"\" secret", "call MainMenuScreen.Login", "wait 0.1");
        Assert.DoesNotContain("user created", Game.Log);
        Assert.Contains("SignIn Error", Game.Log);
        // A valid sign-up then logs in but has no stored player name. Signing up the same address
        // again fails.
        Game.Do("call AuthManager.SignUp test.player@mail.example YOUR_PASSWORD", "call MainMenuScreen.Login", "wait 0.1",
            "call MainMenuScreen.GetPlayerData");
        Assert.Contains("Firebase user created", Game.Log);
        Assert.Contains("signed in successfully", Game.Log);
        Assert.DoesNotContain("Player Name", Game.Log);
        Game.Do("call AuthManager.SignUp test.player@mail.example YOUR_PASSWORD", "wait 0.1");
        Assert.Contains("CreateUser Error", Game.Log);
    }

    [Fact]
    public void AdsShowThroughTheAdService()
    {
        Game.Start("MainMenu", "call MainMenuScreen.ShowAds");
        Assert.Contains("Ad shown", Game.Log);
    }

    [Fact]
    public void PlayTutorialLoadsTheCutscene()
    {
        Game.Start("MainMenu", "call MainMenuScreen.PlayTutorial", "wait 1");
        Assert.Equal("Cutscene", Game.Scene);
    }

    [Fact]
    public void SoundSwitchesSetTheMixerAndAreStored()
    {
        // Music off sets musicVolume to -80 dB. SFX off and then on ends at 0 dB. PlayerPrefs
        // store 0 and 1.
        Game.Start("MainMenu", "call AudioManager.MusicSwitch false", "call AudioManager.SFXSwitch false", "call AudioManager.SFXSwitch true");
        var mixer = Game.Field<AudioMixer>(Object.FindObjectOfType<MainMenuInstaller>(), "audioMixer");
        mixer.GetFloat("musicVolume", out var music);
        mixer.GetFloat("sfxVolume", out var sfx);
        Assert.Equal((-80f, 0f), (music, sfx));
        Assert.Equal((0, 1), (PlayerPrefs.GetInt("Music"), PlayerPrefs.GetInt("SFX")));
    }

    [Fact]
    public void PressedButtonTextChangesColourUntilReleased()
    {
        Game.Start("MainMenu", "wait 0.1");
        // OnPointerDown is called directly, with a null event, to highlight the text.
        Game.Get<ButtonChangeColor>("PlayButton").OnPointerDown(null);
        Assert.Equal(Selected, Game.Get<Text>("PlayText").color);
        // Pressing Play resets its text to white, leaves MusicText black and slides the menu to
        // level selection.
        Game.Do("press PlayButton", "call TextChangeColor.ChangeColor true", "wait 1");
        Assert.Equal(Color.white, Game.Get<Text>("PlayText").color);
        Assert.Equal(Color.black, Game.Get<Text>("MusicText").color);
        Assert.Equal(0f, Game.Pos("MainMenu").x, 2);
    }
}
