// The example's scenes: what Unity's scenes and prefabs would hold, built in code. Each holds only
// what the scripts of that scene need: objects with their components, tags, layers and serialized
// values, the prefabs, and the animation events that the controller assets would fire.
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using UnityEngine.UI;
using UnityEngine.Video;
using Zenject;

public static class Scenes
{
    /// <summary>
    /// The highlight color is shared by the play button, the page toggles and the first page's
    /// label; Unselected marks the other page.
    /// </summary>
    private static readonly Color Selected = new Color(1f, 0.8f, 0f);
    private static readonly Color Unselected = new Color(0.5f, 0.5f, 0.5f);

    /// <summary>
    /// Every tutorial and numbered level shares the one layout that Level builds; only the scene
    /// name differs, and GameManager reads the level number from it.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene("Intro", Intro);
        Engine.RegisterScene("MainMenu", MainMenu);
        Engine.RegisterScene("Cutscene", Cutscene);
        for (var i = 1; i <= 2; i++) Engine.RegisterScene("TutorialLevel_" + i, () => Level(true));
        for (var i = 1; i <= 12; i++) Engine.RegisterScene("Level_" + i, () => Level(false));
    }

    private static void Intro()
    {
        // IntroStarter fetches IntroLoading from its own object in Start, so both components must
        // sit on this one object.
        var intro = new GameObject("IntroLoading", typeof(IntroLoading), typeof(IntroStarter));
        var bar = Ui<Image>("LoadingBar", intro.transform);
        bar.fillAmount = 0f;
        Set(intro.GetComponent<IntroLoading>(), ("loadingBar", bar));
    }

    private static void MainMenu()
    {
        // MainMenuInstaller hands this mixer to AudioManager's constructor, so it must be set
        // before the bindings install.
        Set(Context<MainMenuInstaller>(), ("audioMixer", new AudioMixer { name = "AudioMixer" }));

        var menu = Ui<MainMenuScreen>("MainMenu", null, typeof(Image));
        ((RectTransform)menu.transform).anchoredPosition = new Vector2(402, 0);
        Set(menu, ("screens", Screens.MainMenu), ("doorAnimator", Ui<Animator>("Door", menu)), ("playerCoins", Label("MenuCoins", menu, "0")));
        var play = Ui<ButtonChangeColor>("PlayButton", menu, typeof(Image), typeof(Button));
        Label("PlayText", play, "Play");
        Set(play, ("toColor", Selected));
        // This listener stands in for the scene's OnClick binding; the press command fires it
        // through onClick.Invoke.
        play.GetComponent<Button>().onClick.AddListener(menu.MoveToLevelSelection);
        Label("MusicText", menu, "Music").gameObject.AddComponent<TextChangeColor>();

        // Builds two worlds of six level buttons: world w and slot i give level w * 6 + i, so
        // world 2's third button is Level9. Each button starts non-interactable with its number
        // hidden.
        var selection = Ui<LevelSelectionScreen>("LevelSelection", null, typeof(ToggleGroup));
        var worlds = new RectTransform[2];
        var pages = new Toggle[2];
        for (var w = 0; w < 2; w++)
        {
            var world = Ui<CanvasGroup>("World" + (w + 1), selection);
            world.alpha = 0f;
            worlds[w] = (RectTransform)world.transform;
            for (var i = 1; i <= 6; i++)
            {
                var level = Ui<Button>("Level" + (w * 6 + i), world, typeof(Image), typeof(Level));
                level.interactable = false;
                Label("Number", level, (w * 6 + i).ToString()).gameObject.SetActive(false);
            }
            pages[w] = Ui<Toggle>("Page" + (w + 1), selection, typeof(ToggleChangeColor));
            // Both page toggles share the selection's ToggleGroup; only the first starts on, with
            // its label already in the selected color.
            Label("PageLabel" + (w + 1), pages[w], (w + 1).ToString()).color = w == 0 ? Selected : Unselected;
            pages[w].group = selection.GetComponent<ToggleGroup>();
            pages[w].isOn = w == 0;
            Set(pages[w].GetComponent<ToggleChangeColor>(), ("selectedColor", Selected), ("unselectedColor", Unselected));
        }
        // Both the move and the fade take a quarter second.
        Set(selection, ("screens", Screens.LevelSelection), ("worlds", worlds), ("pages", pages), ("moveDuration", 0.25f), ("fadeDuration", 0.25f));

        var shop = Ui<ShopScreen>("Shop", null, typeof(CanvasGroup));
        // Hidden needs the CanvasGroup added on the line above.
        Hidden(shop);
        // The array is sized for three power-up types and indexed by each type's number; prices
        // run 100, 150 and 200 in that order.
        var powerups = new Powerup[3];
        foreach (PowerupType type in Enum.GetValues(typeof(PowerupType)))
        {
            powerups[(int)type] = Ui<Powerup>(type + "Item", shop);
            Set(powerups[(int)type], ("powerupType", type), ("powerupQntyText", Label(type + "Qnty", powerups[(int)type], "0")),
                ("powerupPrice", Label(type + "Price", powerups[(int)type], (100 + 50 * (int)type).ToString())));
        }
        // Builds one Coins object per Coin value: Small, Medium, Big and Extra.
        foreach (Coin coin in Enum.GetValues(typeof(Coin))) Set(Ui<Coins>(coin + "Coins", shop), ("coins", coin));
        var panel = Ui<Image>("ShopPanel", shop);
        ((RectTransform)panel.transform).anchoredPosition = new Vector2(0, -267);
        Set(shop, ("screens", Screens.Shop), ("playerCoins", Label("ShopCoins", shop, "0")), ("background", Background("ShopBackground", shop)),
            ("shopBackground", panel), ("powerups", powerups));

        // MainMenu, Cutscene and every level end with a loading screen, which LevelManager fetches
        // to change scenes.
        Loading();
    }

    private static void Cutscene()
    {
        Context<CutsceneInstaller>();
        // The video lasts eight seconds; the story group starts hidden and the skip text disabled.
        var video = new GameObject("Video", typeof(VideoPlayer)).GetComponent<VideoPlayer>();
        video.length = 8;
        var story = Ui<CanvasGroup>("Story", null);
        Hidden(story);
        var skip = Ui<Text>("SkipText", null, typeof(SkipText));
        skip.text = "Tap to skip";
        skip.enabled = false;
        Set(new GameObject("CutsceneManager", typeof(CutsceneManager)).GetComponent<CutsceneManager>(),
            ("_storyCanvasGroup", story), ("cutscene", video), ("skipText", skip));
        Loading();
    }

    /// <summary>A level, or a tutorial level: the Hand and the tutorial screens in place of the cinematic, the HUD and the level's screens.</summary>
    private static void Level(bool tutorial)
    {
        // The prefab fields are filled on whichever installer is picked; Set walks up the base
        // classes, so fields declared on a parent installer are found too.
        Set(tutorial ? Context<TutorialLevelInstaller>() : Context<LevelInstaller>(),
            ("playerPrefab", PlayerPrefab()), ("enemyPrefab", EnemyPrefab()), ("bulletPrefab", BulletPrefab()),
            ("cellPrefab", CellPrefab()), ("markerPrefab", MarkerPrefab()));
        // Tags are how the scripts find the camera and the two start positions.
        Make("Main Camera", 0, 0, typeof(Camera)).tag = "MainCamera";
        Make("PlayerStartPosition", -6.5f, -1.5f).tag = "PlayerStartPosition";
        Make("EnemyStartPosition", 0f, 4.5f).tag = "EnemyStartPosition";
        // Builds a floor of 16 walls along y = -3.5 from x = -7.5 to 7.5, then a divider of 6
        // walls at x = 1.5 from y = -2.5 to 2.5; cells sit on half-unit centers.
        for (var x = -7.5f; x <= 7.5f; x++) Wall(x, -3.5f);
        for (var y = -2.5f; y <= 2.5f; y++) Wall(1.5f, y);
        // Column x = -3.5 is closed from bottom to top: walls at -2.5 and -1.5, the Door at -0.5,
        // and the Bridge over 0.5 to 2.5.
        Wall(-3.5f, -2.5f);
        Wall(-3.5f, -1.5f);

        Make("Vault", -5.5f, -1.5f, typeof(AudioSource), typeof(Vault));
        Make("DoorButton", -6.5f, 0.5f, typeof(Animator), typeof(AudioSource), typeof(DoorButton))
            .GetComponent<AudioSource>().clip = new AudioClip { name = "DoorButtonSound", length = 0.5f };
        // On the Wall layer, the door blocks like a wall until Door.Open disables its collider.
        Make("Door", -3.5f, -0.5f, typeof(Animator), typeof(BoxCollider2D), typeof(Door)).layer = LayerMask.NameToLayer("Wall");

        var bridge = Make("Bridge", -3.5f, 1.5f, typeof(BoxCollider2D), typeof(Bridge));
        bridge.layer = LayerMask.NameToLayer("Hole");
        // A size of 1 by 3 centered on y = 1.5 spans y 0 to 3, covering the three cells at 0.5,
        // 1.5 and 2.5 on the Hole layer.
        bridge.GetComponent<BoxCollider2D>().size = new Vector2(1, 3);
        var plank = Make("BridgePlank", -3.5f, 0.5f);
        plank.transform.parent = bridge.transform;
        Set(bridge.GetComponent<Bridge>(), ("bridge", plank.transform));
        Make("BridgeButton", -4.5f, 2.5f, typeof(Animator), typeof(BridgeButton)).GetComponent<BridgeButton>().bridge = bridge.GetComponent<Bridge>();

        var teleport = Make("Teleport", -5.5f, 1.5f, typeof(Teleport));
        // The first pad shares the Teleport's spot on the left; the second lies across the divider
        // at (5.5, 1.5).
        var pad1 = Make("TeleportPad1", -5.5f, 1.5f).transform;
        var pad2 = Make("TeleportPad2", 5.5f, 1.5f).transform;
        pad1.parent = pad2.parent = teleport.transform;
        Set(teleport.GetComponent<Teleport>(), ("_teleport01", pad1), ("_teleport02", pad2));
        Make("GameOverTarget", 6.5f, 3.5f, typeof(GameOverTarget)).tag = "GameOverTarget";

        if (tutorial)
        {
            // The Hand starts on the player's start position.
            Make("Hand", -6.5f, -1.5f, typeof(Animator), typeof(Hand));
            Ui<TutorialScreen>("TutorialScreen", null, typeof(CanvasGroup));
            GameOverScreen<TutorialGameOverScreen>("TutorialGameOver");
        }
        else
        {
            // The timeline has four empty tracks and a three-second duration; GameManager keeps
            // the player and enemy locked until this intro cinematic has played.
            var timeline = new TimelineAsset { name = "IntroTimeline" };
            for (var i = 0; i < 4; i++) timeline.tracks.Add(new TrackAsset { name = "Track" + i });
            var director = Make("Cinematic", 0, 0, typeof(PlayableDirector)).GetComponent<PlayableDirector>();
            director.duration = 3;
            director.playableAsset = timeline;
            Hud();
            Pause();
            // Each overlay screen starts hidden and lets taps through until it is shown.
            Set(GameOverScreen<GameOverScreen>("GameOver"), ("screens", Screens.GameOver));
            Set(Hidden(Ui<NewPowerupScreen>("NewPowerup", null, typeof(CanvasGroup))), ("screens", Screens.NewPowerup));
            Set(Hidden(Ui<EndGame>("EndGame", null, typeof(CanvasGroup))), ("screens", Screens.EndGame));
        }
        Loading();
    }

    private static void Hud()
    {
        var hud = Ui<HUDScreen>("HUD", null);
        var warning = Ui<CanvasGroup>("NewPowerupWarning", hud);
        warning.alpha = 0f;
        var container = Ui<CanvasGroup>("PowerupContainer", hud);
        container.alpha = 0f;
        var bag = Ui<Image>("Bag", hud);
        ((RectTransform)bag.transform).anchoredPosition = new Vector2(0, -267);
        // Builds one bag slot per power-up type, each with a quantity label starting at 0.
        var slots = Enum.GetValues(typeof(PowerupType)).Cast<PowerupType>().Select(type =>
        {
            var slot = Ui<Powerup>(type + "Powerup", bag);
            Set(slot, ("powerupType", type), ("powerupQntyText", Label(type + "Qnty", slot, "0")));
            return slot;
        }).ToArray();
        // The bag-down button starts inactive, while the bag-up button stays active.
        var bagDown = Ui<Button>("BagDownButton", hud).gameObject;
        bagDown.SetActive(false);
        Set(hud, ("screens", Screens.HUD), ("newPowerupWarning", warning), ("newPowerupQnty", Label("NewPowerupQnty", warning, "0")),
            ("powerupContainer", container), ("powerupBar", Ui<Image>("PowerupBar", container)), ("powerupIcon", Ui<Image>("PowerupIcon", container)),
            ("powerupSprites", new[] { new Sprite { name = "ShieldIcon" }, new Sprite { name = "SprintIcon" }, new Sprite { name = "EMPIcon" } }),
            ("playerCoins", Label("HUDCoins", hud, "0")), ("background", Background("BagBackground", hud)), ("bag", bag),
            ("powerupsContainer", slots), ("bagDownButton", bagDown), ("bagUpButton", Ui<Button>("BagUpButton", hud).gameObject));
    }

    private static void Pause()
    {
        var pause = Hidden(Ui<PauseScreen>("Pause", null, typeof(CanvasGroup)));
        Set(pause, ("screens", Screens.Pause), ("backgroundImage", Ui<Image>("PauseBackground", pause)),
            ("closeButton", Ui<Button>("CloseButton", pause, typeof(Image))));
        Ui<Animator>("PausePanel", pause);
    }

    /// <summary>
    /// Shared by both game-over screens: each starts hidden, with a background, an empty level text
    /// and an animated panel.
    /// </summary>
    private static T GameOverScreen<T>(string name) where T : MonoBehaviour
    {
        var screen = Hidden(Ui<T>(name, null, typeof(CanvasGroup)));
        Set(screen, ("background", Ui<Image>(name + "Background", screen)), ("levelText", Label("LevelText", screen, "")));
        Ui<Animator>(name + "Panel", screen);
        return screen;
    }

    private static void Loading()
    {
        var loading = Ui<LoadingScreen>("LoadingScreen", null, typeof(CanvasGroup));
        Set(loading, ("screens", Screens.Loading), ("loadingBar", Ui<Image>("LoadingBar", loading)));
    }

    #region Prefabs

    private static GameObject PlayerPrefab()
    {
        // Both the tag and the layer are Player; the 0.8 collider sits inside a one-unit cell.
        var player = Prefab("Player", "Player", "Player", typeof(Animator), typeof(AudioSource), typeof(BoxCollider2D), typeof(Player));
        player.GetComponent<BoxCollider2D>().size = new Vector2(0.8f, 0.8f);
        var animator = player.GetComponent<Animator>();
        // Each event names a clip and the method on the object's scripts that it calls, as the
        // controller assets would.
        animator.AddEvent("Teleport", "TeleportPlayer", 0.5f);
        animator.AddEvent("Interact", "StopInteractionAnimation", 0.25f);
        animator.AddEvent("Death", "EndDeathAnimation", 1f);
        animator.AddEvent("Emp", "EndEMPAnimation", 0.5f);
        return player;
    }

    private static GameObject EnemyPrefab()
    {
        var enemy = Prefab("Enemy", "Untagged", "Default", typeof(Animator), typeof(AudioSource), typeof(Enemy));
        var animator = enemy.GetComponent<Animator>();
        animator.AddEvent("Shoot", "SpawnBullet", 4f);
        animator.AddOverride("EMP");
        // Bullets leave from half a unit below the enemy's center.
        var spawn = new GameObject("BulletSpawnPos").transform;
        spawn.parent = enemy.transform;
        spawn.localPosition = new Vector3(0, -0.5f);
        return Engine.Prefab(enemy);
    }

    private static GameObject BulletPrefab()
    {
        var bullet = Prefab("Bullet", "Bullet", "Default", typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(Animator), typeof(Bullet));
        bullet.GetComponent<BoxCollider2D>().size = new Vector2(0.25f, 0.25f);
        bullet.GetComponent<Animator>().AddEvent("Hit", "Destroy", 0.25f);
        Set(bullet.GetComponent<Bullet>(), ("force", 4f));
        return bullet;
    }

    private static GameObject CellPrefab() => Prefab("Cell", "Cell", "Cell", typeof(BoxCollider2D), typeof(Cell));

    private static GameObject MarkerPrefab()
    {
        var marker = Prefab("Marker", "Untagged", "Default", typeof(Marker));
        // The arrow and target renderers are children of the marker and are wired into its fields.
        var arrow = new GameObject("Arrow", typeof(SpriteRenderer));
        var target = new GameObject("Target", typeof(SpriteRenderer));
        arrow.transform.parent = target.transform.parent = marker.transform;
        Set(marker.GetComponent<Marker>(), ("arrow", arrow.GetComponent<SpriteRenderer>()), ("target", target.GetComponent<SpriteRenderer>()));
        return Engine.Prefab(marker);
    }

    #endregion

    #region Helpers

    private static GameObject Prefab(string name, string tag, string layer, params Type[] components)
    {
        // The tag and layer are given by name, and LayerMask.NameToLayer turns the layer name into
        // its number.
        var prefab = new GameObject(name, components) { tag = tag, layer = LayerMask.NameToLayer(layer) };
        return Engine.Prefab(prefab);
    }

    /// <summary>
    /// The installer and the SceneContext share one object, which the call command looks up to
    /// resolve classes.
    /// </summary>
    private static T Context<T>() where T : MonoInstaller => new GameObject("SceneContext", typeof(SceneContext), typeof(T)).GetComponent<T>();

    private static GameObject Make(string name, float x, float y, params Type[] components)
    {
        // Sets the world position; z stays 0.
        var go = new GameObject(name, components);
        go.transform.position = new Vector3(x, y);
        return go;
    }

    private static void Wall(float x, float y)
    {
        var wall = Make("Wall", x, y, typeof(BoxCollider2D));
        wall.tag = "Wall";
        wall.layer = LayerMask.NameToLayer("Wall");
    }

    /// <summary>A UI object under the parent's object, holding T and the other components.</summary>
    private static T Ui<T>(string name, Component parent, params Type[] components) where T : Component
    {
        // RectTransform comes first and T last; Distinct drops a type named twice, as when T is
        // also listed.
        var go = new GameObject(name, components.Prepend(typeof(RectTransform)).Append(typeof(T)).Distinct().ToArray());
        // A null parent leaves the object at the scene root.
        go.transform.parent = parent?.transform;
        go.transform.localPosition = new Vector3();
        return go.GetComponent<T>();
    }

    private static Text Label(string name, Component parent, string text)
    {
        var label = Ui<Text>(name, parent);
        label.text = text;
        return label;
    }

    private static Image Background(string name, Component parent)
    {
        var background = Ui<Image>(name, parent);
        // The background is fully transparent black.
        background.color = new Color(0, 0, 0, 0);
        return background;
    }

    private static T Hidden<T>(T screen) where T : Component
    {
        // The screen's object needs a CanvasGroup: alpha 0 hides it, and turning off
        // blocksRaycasts keeps it from catching taps.
        var group = screen.GetComponent<CanvasGroup>();
        group.alpha = 0f;
        group.blocksRaycasts = false;
        return screen;
    }

    /// <summary>Sets serialized fields, as the scene file would.</summary>
    private static void Set(object target, params (string field, object value)[] values)
    {
        foreach (var (field, value) in values)
        {
            FieldInfo info;
            // Searches the runtime type, then each base class, so private fields declared on a
            // parent are set too; a name that no class declares walks to a null type and throws.
            for (var type = target.GetType(); (info = type.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) == null;)
                type = type.BaseType;
            info.SetValue(target, value);
        }
    }

    #endregion
}
