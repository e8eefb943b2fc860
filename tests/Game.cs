/*
 * Test helper for driving the program with text commands and inspecting the resulting scene. The
 * static constructor writes a one-player JSON file to the temp folder, publishes its path through
 * FIREBASE_DATABASE_JSON and redirects the console into one shared buffer. Start clears that
 * buffer, opens a scene and runs commands. Do then fails the test if the accumulated log holds
 * "error: ". The remaining helpers find objects by name, read their components or read private
 * fields.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the example's commands and reads what the scene then holds.</summary>
public static class Game
{
    /// <summary>Level paths: from the start to the first teleport pad, and from the second pad to the target.</summary>
    public const string ToTeleport = "drag -6.5,-1.5 -6.5,0.5 -6.5,1.5 -5.5,1.5";
    public const string ToTarget = "drag 5.5,1.5 5.5,2.5 6.5,2.5 6.5,3.5";

    /// <summary>
    /// One buffer serves every test, which is why the assembly attribute disables parallel test
    /// runs.
    /// </summary>
    private static readonly StringWriter Output = new StringWriter();

    static Game()
    {
        var players = Path.Combine(Path.GetTempPath(), "players.json");
        File.WriteAllText(players, "{\"Players\":{\"Ana\":{\"Username\":\"AnaTheGreat\"}}}");
        Environment.SetEnvironmentVariable("FIREBASE_DATABASE_JSON", players);
        Console.SetOut(Output);
    }

    public static string Log => Output.ToString();
    public static string Scene => SceneManager.GetActiveScene().name;

    public static void Start(string scene, params string[] commands)
    {
        // Clearing here makes Log cover only the current test, starting from its Start call.
        Output.GetStringBuilder().Clear();
        Program.Start(scene);
        Do(commands);
    }

    public static void Do(params string[] commands)
    {
        foreach (var command in commands) Program.Execute(command);
        // The check scans the whole log since Start, so an error left by an earlier Do also fails
        // every later Do in the same test.
        Assert.DoesNotContain("error: ", Log);
    }

    /// <summary>Starts Level_1 from the main menu after buying coins and the named shop items.</summary>
    public static void Level1With(params string[] items) =>
        Start("MainMenu", new[] { "wait 0.1", "call ShopScreen.BuyCoin ExtraCoins" }
            .Concat(items.Select(i => "call ShopScreen.BuyPowerup " + i)).Concat(new[] { "press Level1", "wait 3.6" }).ToArray());

    public static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();
    public static string Text(string name) => Get<Text>(name).text;
    public static float Alpha(string name) => Get<CanvasGroup>(name).alpha;
    public static Vector2 Pos(string name) => GameObject.Find(name).transform.position;
    public static int Count<T>() => UnityEngine.Object.FindObjectsOfType<T>().Length;

    /// <summary>
    /// GetField with these flags does not return private fields declared on a base class. A field
    /// such as BaseGameManager's _isPaused, read through a TutorialGameManager, comes back null and
    /// the call throws.
    /// </summary>
    public static T Field<T>(object target, string name) =>
        (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
}
