// The example: does Unity's part for the game. It registers the scenes, starts one through the
// game's own installers, then runs frames on commands read from standard input.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Zenject;
using Object = UnityEngine.Object;

public static class Program
{
    /// <summary>
    /// Parsing and number formatting both use this culture, so "0.5" reads the same in any machine
    /// locale.
    /// </summary>
    private static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;
    /// <summary>
    /// Holds the Transform that ReportScene last saw; when FindObjectOfType returns a different
    /// one, a new scene is assumed and its name is printed.
    /// </summary>
    private static Transform _sceneRoot;

    public static void Main(string[] args)
    {
        // The first argument names the starting scene; with none, Intro runs.
        Start(args.Length > 0 ? args[0] : "Intro");
        // Reads commands until input ends or a line reads quit, ignoring surrounding spaces.
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit") Execute(line);
    }

    /// <summary>Starts a scene as on a new install: the stored preferences are cleared.</summary>
    public static void Start(string scene)
    {
        // Scene builders are registered first, so the name passed to LoadScene has a builder.
        Scenes.Register();
        PlayerPrefs.DeleteAll();
        Engine.LoadScene(scene);
        // Sets _sceneRoot and prints the start scene, so later frames print only on a change.
        ReportScene();
    }

    public static void Execute(string line)
    {
        // Empty entries are dropped, so "wait  2" still parses; a missing argument throws, and the
        // error is printed below.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        try
        {
            switch (words[0])
            {
                case "wait":
                    // Converts seconds to frames: "wait 1" at a deltaTime of 0.02 runs 50 frames,
                    // and a zero or negative time runs none.
                    for (var i = Math.Round(float.Parse(words[1], Invariant) / Time.deltaTime); i > 0; i--) Frame();
                    break;
                case "press":
                    // Find throws when no active object has the name, so pressing a hidden object
                    // prints an error.
                    Engine.Run(() => Press(Find(words[1])));
                    break;
                case "call":
                    // For example "call GameManager.PauseGame", or a method name followed by its
                    // arguments.
                    Engine.Run(() => Call(words[1], words.Skip(2).ToArray()));
                    break;
                case "drag":
                    // Each following word is an x,y point.
                    Drag(words.Skip(1).Select(Point).ToArray());
                    break;
                case "tap":
                    // A tap holds the button and one touch for exactly one frame, then clears
                    // both.
                    Input.mouseButtonDown = true;
                    Input.touchCount = 1;
                    Frame();
                    Input.mouseButtonDown = false;
                    Input.touchCount = 0;
                    break;
                case "show":
                    Show();
                    break;
                default:
                    Console.WriteLine("unknown command: " + words[0]);
                    break;
            }
        }
        catch (Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            // Reflection wraps the invoked method's exception; the loop above unwraps it, so this
            // prints the method's own message.
            Console.WriteLine("error: " + e.Message);
        }
    }

    private static void Frame()
    {
        Engine.Frame();
        ReportScene();
    }

    private static void ReportScene()
    {
        var root = Object.FindObjectOfType<Transform>();
        if (root == _sceneRoot) return;
        _sceneRoot = root;
        Console.WriteLine("scene: " + SceneManager.GetActiveScene().name);
    }

    private static GameObject Find(string name) => GameObject.Find(name) ?? throw new ArgumentException("no active object named " + name);

    /// <summary>A tap on a UI object: its pointer-down and pointer-up handlers, then its button.</summary>
    private static void Press(GameObject target)
    {
        var data = new PointerEventData();
        // All down handlers run before any up handler, as in a real tap.
        foreach (var handler in target.transform.GetComponents<IPointerDownHandler>()) handler.OnPointerDown(data);
        foreach (var handler in target.transform.GetComponents<IPointerUpHandler>()) handler.OnPointerUp(data);
        var button = target.GetComponent<Button>();
        // A non-interactable button ignores the press.
        if (button != null && button.interactable) button.onClick.Invoke();
    }

    /// <summary>What a scene button bound to Type.Method does, on the scene's object or the bound class.</summary>
    private static void Call(string target, string[] args)
    {
        // Splits at the last dot: "GameManager.NextLevel" gives type GameManager and method
        // NextLevel; with no dot, Substring throws.
        var dot = target.LastIndexOf('.');
        var type = typeof(Player).Assembly.GetType(target.Substring(0, dot)) ?? throw new ArgumentException("unknown type " + target);
        // A scene component of the type is used first; otherwise the scene container resolves the
        // type, so plain bound classes are reachable too.
        var instance = (object)Object.FindObjectsOfType<MonoBehaviour>().FirstOrDefault(type.IsInstanceOfType)
            ?? Object.FindObjectOfType<SceneContext>().Container.Resolve(type);
        // Overloads are told apart only by argument count, and the first match is taken.
        var method = type.GetMethods().FirstOrDefault(m => m.Name == target.Substring(dot + 1) && m.GetParameters().Length == args.Length)
            ?? throw new ArgumentException("no public method " + target + " taking " + args.Length + " arguments");
        method.Invoke(instance, method.GetParameters().Select((p, i) => Argument(args[i], p.ParameterType)).ToArray());
    }

    /// <summary>
    /// Component parameters take an object name and enums take a value name; anything else goes
    /// through Convert, so "\"3\"" for an int becomes 3 once the quotes are trimmed.
    /// </summary>
    private static object Argument(string text, Type type) =>
        typeof(Component).IsAssignableFrom(type) ? Find(text).GetComponent(type)
        : type.IsEnum ? Enum.Parse(type, text)
        : Convert.ChangeType(text.Trim('"'), type, Invariant);

    /// <summary>A finger put down on the player, moved through the points a small step a frame, and lifted.</summary>
    private static void Drag(Vector3[] points)
    {
        var player = Object.FindObjectOfType<Player>();
        // The finger goes down at the first point and stays there for one frame before moving.
        Input.mousePosition = points[0];
        Engine.Run(player.InputDown);
        Frame();
        for (var i = 1; i < points.Length; i++)
        {
            // Steps are at most 0.25 units long: a segment of length 1 gives 4 frames, at 0.25,
            // 0.5, 0.75 and 1; a zero-length segment gives none.
            var steps = (int)Math.Ceiling(Vector3.Distance(points[i - 1], points[i]) / 0.25f);
            for (var step = 1; step <= steps; step++)
            {
                Input.mousePosition = points[i - 1] + (points[i] - points[i - 1]) * ((float)step / steps);
                Frame();
            }
        }
        // The finger lifts at the last point, with no frame after it.
        Engine.Run(player.InputUp);
    }

    private static Vector3 Point(string text)
    {
        var xy = text.Split(',');
        // The text "1.5,-2" gives (1.5, -2, 0); z stays 0.
        return new Vector3(float.Parse(xy[0], Invariant), float.Parse(xy[1], Invariant));
    }

    /// <summary>
    /// Lists every found object with its world position and, where present, its text, group alpha
    /// and image fill.
    /// </summary>
    private static void Show()
    {
        Console.WriteLine("scene " + SceneManager.GetActiveScene().name);
        foreach (var transform in Object.FindObjectsOfType<Transform>())
        {
            var go = transform.gameObject;
            var line = "  " + go.name + " " + transform.position;
            var text = go.GetComponent<Text>();
            if (text != null) line += " text=\"" + text.text + "\"";
            var group = go.GetComponent<CanvasGroup>();
            // The format 0.## keeps up to two decimals: 0.333 prints 0.33, and 1 prints 1.
            if (group != null) line += " alpha=" + group.alpha.ToString("0.##", Invariant);
            var image = go.GetComponent<Image>();
            if (image != null) line += " fill=" + image.fillAmount.ToString("0.##", Invariant);
            Console.WriteLine(line);
        }
    }
}
