// The engine's part of the start: builds in code what the scenes "Startup", "Main" and "Game" would hold
// (scene files are not written; the art is blank placeholders) and registers them with the engine stand-in.
using System;
using System.Collections.Generic;
using System.Reflection;
using QuadaTix.Framework;
using Renrebex.Game;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

/// <summary>
/// Builds each scene's object graph in code. MakeAssets creates the shared assets once per Start,
/// and BuildGame reuses them every time "Game" is loaded.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Audio clips keyed by name. MakeAssets fills them, and Character and BuildGame look them up,
    /// so MakeAssets must run before either.
    /// </summary>
    public static readonly Dictionary<string, AudioClip> Clips = new Dictionary<string, AudioClip>();
    /// <summary>
    /// These templates are filled by MakeAssets and only read by the scene builders.
    /// </summary>
    static List<Fart> farts;
    static List<Background> backgrounds;
    static GameObject[] itemPrefabs;
    static List<Segment> segments;
    static GameObject popupPrefab;

    // Starts the program as a device build: registers the scenes, loads "Startup" and runs its first frame.
    public static void Start(string dataPath)
    {
        // All state is reset before anything is built, so a repeated Start does not carry over
        // objects, native flags or user data from an earlier run.
        EngineHost.Reset();
        Renrebex.Sdk.NativeInterface.ResetAll();
        GameUserData.userData = new GameUserData.UserData();
        EngineHost.DataPath = dataPath;
        Application.isEditor = false;
        // Assets are made before any scene is registered, because the builders read farts,
        // backgrounds, itemPrefabs, segments and popupPrefab.
        MakeAssets();
        // Registration stores only the builders; Main and Game are built when something loads
        // them, and only Startup is loaded here.
        EngineHost.RegisterScene("Startup", () => new GameObject("Startup").AddComponent<StartupController>());
        EngineHost.RegisterScene("Main", BuildMain);
        EngineHost.RegisterScene("Game", BuildGame);
        SceneManager.LoadScene("Startup");
        EngineHost.Frame();
    }

    /// <summary>
    /// The Main scene holds a single object carrying Main and Initializer.
    /// </summary>
    static void BuildMain()
    {
        var main = new GameObject("Main");
        main.AddComponent<Main>();
        main.AddComponent<Initializer>();
    }

    static void MakeAssets()
    {
        // Clearing removes clips left by an earlier Start; the loop then adds each name again.
        Clips.Clear();
        foreach (var name in new[] { "MenuMusic", "GameMusic", "Empty", "NewHighscore", "Comeback", "StopHit", "Fart1", "Fart2", "Fart3", "Fart4" })
            Clips[name] = AudioClip.Create(name, 44100, 1, 44100, false);
        // All characters share this one effect prefab.
        var effect = EngineHost.Prefab("FartEffect");
        // The order matters: BuildGame selects farts[1] (Bean) at first, and Bean is the only one
        // unlocked at start. Chili costs 50 coins, Cabbage needs 2 videos, and UnlockAll has
        // neither a price nor videos.
        farts = new List<Fart>
        {
            new Fart { FartConfig = Character("UnlockAll", false, 0, false, 0, effect) },
            new Fart { FartConfig = Character("Bean", true, 0, false, 0, effect), Unlocked = true },
            new Fart { FartConfig = Character("Chili", false, 50, false, 0, effect) },
            new Fart { FartConfig = Character("Cabbage", false, 0, true, 2, effect) },
        };
        // Sky is free and unlocked, and BuildGame uses backgrounds[0] as the current background;
        // Space costs 100.
        backgrounds = new List<Background> { new Background { BackgroundConfig = Scenery("Sky", 0), Unlocked = true }, new Background { BackgroundConfig = Scenery("Space", 100) } };

        // The stop block is the only solid item. Its collider is not a trigger, while every other
        // item's collider is.
        var stopBlock = Item<Stop>("StopBlock", true);
        Set(stopBlock.GetComponent<Stop>(), "breakBlockParticle", EngineHost.Prefab("BreakBlock"));
        Set(stopBlock.GetComponent<Stop>(), "sounds", new[] { Clips["StopHit"] });
        var coin = Item<Coin>("Coin", false);
        // The coin's child MagnetArea has a kinematic body and a trigger of radius 6, ten times
        // the item radius of 0.6. MagnetLogic on it points back at the coin.
        var magnetArea = Obj("MagnetArea", coin.transform);
        magnetArea.AddComponent<Rigidbody2D>().isKinematic = true;
        Circle(magnetArea, 6f, true);
        Set(magnetArea.AddComponent<MagnetLogic>(), "item", coin.GetComponent<Coin>());
        var energy = Item<Energy>("Energy", false);
        Set(energy.GetComponent<Energy>(), "energyAmount", 3);
        var boost = Item<Boost>("Boost", false);
        Set(boost.GetComponent<Boost>(), "forceStrength", 25f);
        // BuildGame wires these indices in order: 0 coin, 1 boost, 2 energy, 3 magnet, 4 super
        // energy, 5 stop block. Reordering the array changes that wiring.
        itemPrefabs = new[] { coin, boost, energy, Item<Magnet>("Magnet", false), Item<SuperEnergy>("SuperEnergy", false), stopBlock };

        segments = new List<Segment>();
        // Each of the three segments holds one copy of every item, with the list rotated by s.
        // Segment 0 starts with Coin, segment 1 with Boost and segment 2 with Energy.
        for (int s = 0; s < 3; s++)
        {
            var prefab = EngineHost.Prefab("Segment" + s);
            for (int i = 0; i < itemPrefabs.Length; i++)
            {
                var item = UnityEngine.Object.Instantiate(itemPrefabs[(i + s) % itemPrefabs.Length], prefab.transform);
                // Instantiate adds a "(Clone)" suffix to the name, so the item's name is reset to
                // its prefab's name.
                item.name = itemPrefabs[(i + s) % itemPrefabs.Length].name;
                // Even indices sit at x 0 and odd ones at x 2, with y = 4 + 3i, so the six items
                // reach from y 4 (i 0) to y 19 (i 5).
                item.transform.localPosition = new Vector3(i % 2 == 0 ? 0f : 2f, 4 + i * 3, 0);
            }
            var segment = new Segment { SegmentPrefab = prefab, Width = 6, Height = 22, VerticalPadding = 2 };
            // The prefab and its Segment refer to each other through MapSegment.
            prefab.AddComponent<MapSegment>().Segment = segment;
            segments.Add(segment);
        }

        popupPrefab = EngineHost.Prefab("Popup");
        // The popup has a Content text field and a close button; BuildGame passes this prefab to
        // both scene controllers.
        Set(popupPrefab.AddComponent<PopupController>(), "Content", Label("Content", popupPrefab.transform, ""));
        var popup = popupPrefab.GetComponent<PopupController>();
        Btn("ClosePopup", popupPrefab.transform, popup.ClosePopup);
    }

    /// <summary>
    /// Every character gets the same weight, energy, fire rate and forces; only the name, unlock
    /// terms, icon and sound differ.
    /// </summary>
    static FartConfig Character(string name, bool atStart, int price, bool video, int videos, GameObject effect)
    {
        var config = ScriptableObject.CreateInstance<FartConfig>();
        config.name = name;
        config.FartName = name;
        config.UnlockedAtStart = atStart;
        config.Price = price;
        config.VideoADS = video;
        config.VideoCounter = videos;
        config.Weight = 2;
        config.Energy = 5;
        config.FireRate = 0.5f;
        config.UpForce = 4f;
        config.ShootingForce = 12f;
        config.RotationForce = 30f;
        config.FartParticleEffectObj = effect;
        config.Icon = Art(name);
        // A price is checked first, then video, then the UnlockAll name. Chili (price 50) gets
        // Fart2, Cabbage (video) Fart3, UnlockAll Fart4 and Bean Fart1.
        config.sounds = new[] { Clips["Fart" + (price > 0 ? 2 : video ? 3 : name == "UnlockAll" ? 4 : 1)] };
        return config;
    }

    static BackgroundConfig Scenery(string name, int price)
    {
        var config = ScriptableObject.CreateInstance<BackgroundConfig>();
        config.name = name;
        // Prefab names are built from the background name; for "Sky" they are "SkyStart",
        // "SkyTileA" and "SkyTileB".
        config.StartPrefab = EngineHost.Prefab(name + "Start");
        config.Prefabs = new List<GameObject> { EngineHost.Prefab(name + "TileA"), EngineHost.Prefab(name + "TileB") };
        config.Height = 2f;
        // Free backgrounds get a white gradient and priced ones gray.
        config.GradientColor = price == 0 ? Color.white : Color.gray;
        config.Table = Art(name + "Table");
        config.Price = price;
        return config;
    }

    /// <summary>
    /// Every item has a collider of radius 0.6, which is a trigger unless solid. An Animator is
    /// added before the item component T.
    /// </summary>
    static GameObject Item<T>(string name, bool solid) where T : Item
    {
        var prefab = EngineHost.Prefab(name);
        Circle(prefab, 0.6f, !solid);
        prefab.AddComponent<Animator>();
        prefab.AddComponent<T>();
        return prefab;
    }

    /// <summary>
    /// Every root is created inactive, and all fields are set before the final loop activates the
    /// roots. Components therefore find a fully wired graph when they are enabled.
    /// </summary>
    static void BuildGame()
    {
        var managers = Root("Managers");
        var config = managers.AddComponent<Config>();
        config.VesselBuild = true;
        config.EmptySounds = new List<AudioClip> { Clips["Empty"] };
        config.FullColor = Color.green;
        config.MediumColor = Color.yellow;
        config.LowColor = Color.red;
        config.SuperEnergyColor = Color.blue;
        // The indices follow the order of itemPrefabs set in MakeAssets.
        config.CoinPrefab = itemPrefabs[0];
        config.BoostPrefab = itemPrefabs[1];
        config.EnergyPrefab = itemPrefabs[2];
        config.MagnetPrefab = itemPrefabs[3];
        config.SuperEnergyPrefab = itemPrefabs[4];
        config.StopBlockPrefab = itemPrefabs[5];
        var unlocks = managers.AddComponent<UnlocksManager>();
        // UnlocksManager gets fresh Fart and Background entries on every build, so Unlocked flags
        // changed in play leave the templates alone; the configs inside are shared.
        unlocks.FartList = farts.ConvertAll(f => new Fart { FartConfig = f.FartConfig, Unlocked = f.Unlocked });
        unlocks.Backgrounds = backgrounds.ConvertAll(b => new Background { BackgroundConfig = b.BackgroundConfig, Unlocked = b.Unlocked });
        var sound = Obj("SoundManager", managers.transform).AddComponent<SoundManager>();
        sound.AudioList = new List<AudioClip> { Clips["MenuMusic"], Clips["GameMusic"], Clips["Empty"], Clips["NewHighscore"], Clips["Comeback"], Clips["StopHit"] };
        // The music names match keys of clips in AudioList.
        sound.BgMusic = new List<string> { "MenuMusic", "GameMusic" };

        // Worlds: the menu environment, the in-game environment (its camera) and the always-active world.
        var ui = managers.AddComponent<UIManager>();
        var menuWorld = Root("MenuEnvironment");
        var menuCamera = Obj("MenuCamera", menuWorld.transform).AddComponent<Camera>();
        // Both cameras carry the MainCamera tag. gameWorld is deactivated at the end, so at first
        // only the menu camera is active.
        menuCamera.gameObject.tag = "MainCamera";
        var menuPlayer = Obj("MenuPlayer", menuWorld.transform);
        var menuAnimator = menuPlayer.AddComponent<Animator>();
        menuPlayer.AddComponent<MenuPlayer>().EffectContainer = Obj("Effects", menuPlayer.transform).transform;
        var menuBackgrounds = Obj("MenuBackgrounds", menuWorld.transform);

        var gameWorld = Root("IngameEnvironment");
        var camera = Obj("GameCamera", gameWorld.transform).AddComponent<Camera>();
        camera.gameObject.tag = "MainCamera";
        // The game camera sits at z -10.
        camera.transform.position = new Vector3(0, 0, -10);
        var topLimit = Obj("TopLimit", camera.transform);
        // In world space the limit sits at (0, 8, 0), that is 8 units above the camera on the
        // plane at z 0.
        topLimit.transform.localPosition = new Vector3(0, 8, 10);
        var cameraMovement = camera.gameObject.AddComponent<CameraMovement>();
        cameraMovement.CameraWidth = 12f;
        ui.DefaultEnvironment = menuWorld;
        ui.IngameEnvironment = gameWorld;

        var world = Root("World");
        var grid = world.AddComponent<Grid>();
        var player = Obj("Player", world.transform);
        player.tag = "Player";
        var body = player.AddComponent<Rigidbody2D>();
        Circle(player, 0.5f, false);
        var animator = player.AddComponent<Animator>();
        Obj("EffectContainer", player.transform);
        var fart = player.AddComponent<FartBehaviour>();
        fart.Rigidbody2D = body;
        fart.anim = animator;
        fart.MinRotationClamp = 20f;
        fart.MaxEffects = 3;
        // The magnet and super effects start inactive.
        fart.MagnetEffect = Obj("MagnetEffect", player.transform, false);
        fart.SuperEffect = Obj("SuperEffect", player.transform, false);
        // Set writes private serialized fields through reflection; the starting character is Bean.
        Set(fart, "selectedFartConfig", farts[1].FartConfig);
        Set(fart, "topLimit", topLimit.transform);
        Set(fart, "mainCamera", camera);
        Set(fart, "speedStrokes", Obj("SpeedStrokes", player.transform, false));
        Set(fart, "flash", Obj("Flash", player.transform, false));
        Set(fart, "redFlash", Obj("RedFlash", player.transform, false));
        cameraMovement.Player = player.transform;
        var spawner = Obj("MapSpawner", world.transform).AddComponent<MapSpawner>();
        spawner.Segments = segments;
        var ribbon = Obj("HighscoreRibbon", world.transform);
        var gameBackgrounds = Obj("Backgrounds", world.transform);

        // UI: a canvas whose layer root leaves room for the banner, one root per layer with its "Container".
        var canvas = Root("Canvas");
        canvas.AddComponent<Canvas>();
        var layersRoot = UI("Layers", canvas.transform);
        // LayerScaler is given the RectTransform of the root that holds every layer.
        managers.AddComponent<LayerScaler>().LayersRoot = layersRoot.GetComponent<RectTransform>();
        var gradient = Img("Gradient", canvas.transform);
        ui.Layers = new List<UILayer>();
        var lr = layersRoot.transform;

        // Layer returns the view component on the layer root, and main is that layer's Container,
        // where its widgets go.
        var mainView = Layer<MainView>(ui, global::QuadaTix.Framework.Layer.Main, lr, out var main);
        // The lambda looks up GameManager at click time, because GameManager is added to managers
        // only near the end of this method. The Backgrounds and Pause buttons work the same way.
        var start = Btn("Start", main, () => MonoSingleton<GameManager>.Instance.StartGame());
        var coinsUnlock = Obj("CoinsUnlock", main);
        // A Btn given null gets no listener here.
        Tmp("Price", Btn("UnlockWithCoins", coinsUnlock.transform, null).transform);
        var adsUnlock = Obj("AdsUnlock", main);
        Tmp("Videos", Btn("UnlockWithVideo", adsUnlock.transform, null).transform);
        var allUnlock = Obj("AllUnlock", main);
        // SettingsController exists before its methods are bound below, so those listeners call
        // this instance.
        var settings = managers.AddComponent<SettingsController>();
        Btn("BuyUnlockAll", allUnlock.transform, settings.PurchaseIapUnlockEverything);
        var left = Btn("Left", main, null);
        var right = Btn("Right", main, null);
        var scrollSnap = Obj("ScrollSnap", main).AddComponent<ScrollSnap>();
        scrollSnap.RectTransforms = new List<RectTransform>();
        scrollSnap.LeftButton = left;
        scrollSnap.RightButton = right;
        Set(scrollSnap, "menuPlayer", menuAnimator);
        var selectionContainer = Obj("Selection", main);
        var backgroundButton = Btn("Backgrounds", main, () => MonoSingleton<UIManager>.Instance.Switch(global::QuadaTix.Framework.Layer.BackgroundSelection, UIAction.Show));
        // The "NEW" notification sits under the Backgrounds button and starts hidden; MainView
        // receives it.
        var notification = Label("NewBackgroundAvailable", backgroundButton.transform, "NEW").gameObject;
        notification.SetActive(false);
        var leaderboard = Btn("Leaderboard", main, settings.ShowLeaderboard);
        Btn("Settings", main, settings.ShowSettings);
        Btn("Facebook", main, GameUserData.OpenFacebookPage);
        var removeAds = Btn("RemoveAds", main, settings.PurchaseIapRemoveAds);
        Btn("Restore", main, settings.RestoreInAppPurchases);
        Btn("ReloadGame", main, settings.CloseSettings);
        var gameController = managers.AddComponent<GameController>();
        var news = Btn("News", main, gameController.OpenNews);
        // The news button starts hidden, and GameController keeps it in newsButtonObject.
        news.gameObject.SetActive(false);
        gameController.newsButtonObject = new[] { news.gameObject };
        gameController.NewsImages = new List<RawImage> { UI("NewsImage", news.transform).AddComponent<RawImage>() };
        // Set walks the base types, so the Canvas and PopupPrefab fields declared on
        // SceneController are found for both controllers.
        foreach (SceneController controller in new SceneController[] { settings, gameController })
        {
            Set(controller, "Canvas", canvas.GetComponent<Canvas>());
            Set(controller, "PopupPrefab", popupPrefab);
        }
        Set(mainView, "ActivatedButton", Art("Activated"));
        Set(mainView, "DeactivatedButton", Art("Deactivated"));
        // Characters and the unlock-all entry use separate slot prefabs; only the inner button's
        // name differs.
        Set(mainView, "FartPrefab", ToggleSlot("Character", false));
        Set(mainView, "FartUnlockAllPrefab", ToggleSlot("UnlockAllSlot", true));
        Set(mainView, "FartSelectionPrefab", SelectionPrefab());
        Set(mainView, "FartSelectionContainer", selectionContainer.transform);
        Set(mainView, "StartButton", start.gameObject);
        Set(mainView, "CoinsUnlock", coinsUnlock);
        Set(mainView, "AdsUnlock", adsUnlock);
        Set(mainView, "AllUnlock", allUnlock);
        Set(mainView, "scrollSnap", scrollSnap);
        Set(mainView, "backgroundButtonNotification", notification);

        var ingame = Layer<IngameView>(ui, global::QuadaTix.Framework.Layer.Ingame, lr, out var ingameC);
        Set(ingame, "scoreText", Tmp("Score", ingameC));
        Set(ingame, "gameplayText", Tmp("GameplayText", ingameC));
        var energyBar = UI("EnergyBar", ingameC);
        UI("EnergyIcon", energyBar.transform);
        // bulletcontainer is public and is assigned directly; the bullet prefab carries a
        // BulletFilled image.
        ingame.bulletcontainer = UI("Bullets", energyBar.transform).transform;
        var bullet = EngineHost.Prefab("Bullet");
        Img("BulletFilled", bullet.transform);
        Set(ingame, "bulletPrefab", bullet);
        Btn("Pause", ingameC, () => MonoSingleton<UIManager>.Instance.Switch(global::QuadaTix.Framework.Layer.Pause, UIAction.Show));
        // CoinsBar hangs directly off the canvas, outside every layer Container, so it stays
        // visible whichever layers are shown.
        var coinsBar = UI("CoinsBar", canvas.transform);
        UI("Coin", coinsBar.transform);
        Set(ingame, "coinsText", Label("Coins", coinsBar.transform, "0"));

        var tutorial = Layer<TutorialView>(ui, global::QuadaTix.Framework.Layer.Tutorial, lr, out var tutorialC);
        // The tutorial view also gets its own Container as a field.
        tutorial.Container = tutorialC.gameObject;
        Label("TapToFart", tutorialC, "Tap to fart!");
        Set(tutorial, "handImage", Img("Hand", tutorialC).gameObject);

        var selection = Layer<BackgroundSelectionView>(ui, global::QuadaTix.Framework.Layer.BackgroundSelection, lr, out var selectionC);
        // BackgroundSelectionView finds the slot's children by the names Name, Price, Lock and
        // Selected; renaming any of them makes its Find calls return null.
        var slot = EngineHost.Prefab("BackgroundSlot");
        slot.AddComponent<Image>();
        slot.AddComponent<Button>();
        Label("Name", slot.transform, "");
        Label("Price", slot.transform, "");
        Obj("Lock", slot.transform);
        Obj("Selected", slot.transform);
        Set(selection, "buttonPrefab", slot);
        Set(selection, "buttonContainer", UI("List", selectionC).transform);
        Btn("CloseBackgrounds", selectionC, selection.Close);

        var secondChance = Layer<SecondChanceView>(ui, global::QuadaTix.Framework.Layer.SecondChance, lr, out var secondC);
        Obj("Heart", secondC).AddComponent<Animator>();
        Label("SecondChanceTitle", secondC, "Second chance?");
        Set(secondChance, "YesButton", Btn("Revive", secondC, null));
        Set(secondChance, "NoButton", Btn("NoRevive", secondC, null));
        Set(secondChance, "heartFill", Img("HeartFill", secondC));

        var restart = Layer<RestartView>(ui, global::QuadaTix.Framework.Layer.Restart, lr, out var restartC);
        Set(restart, "NoButton", Btn("RestartNo", restartC, null));
        Set(restart, "HomeButton", Btn("Home", restartC, null));

        var doubleCoins = Layer<DoubleCoinsView>(ui, global::QuadaTix.Framework.Layer.DoubleCoins, lr, out var doubleC);
        doubleCoins.NormalCounter = Label("RoundCoins", doubleC, "0");
        doubleCoins.DoubledCounter = Label("DoubledCoins", doubleC, "0");
        Set(doubleCoins, "DoubleButton", Btn("DoubleCoins", doubleC, null));
        Set(doubleCoins, "NoButton", Btn("NoThanks", doubleC, null));

        var pause = Layer<PauseView>(ui, global::QuadaTix.Framework.Layer.Pause, lr, out var pauseC);
        Label("Paused", pauseC, "Paused");
        Set(pause, "ContinueButton", Btn("Continue", pauseC, null));
        Set(pause, "CloseButton", Btn("ClosePause", pauseC, null));
        Set(pause, "QuitButton", Btn("Quit", pauseC, null));

        // The Highscore layer gets no view component. Its container only holds the high-score text
        // that MainView writes.
        Layer<Transform>(ui, global::QuadaTix.Framework.Layer.Highscore, lr, out var highscoreC);
        Set(mainView, "HighscoreText", Tmp("Highscore", highscoreC));
        // Each dialog is a layer with a message and a button that hides that layer.
        Dialog(ui, global::QuadaTix.Framework.Layer.ExitGame, lr, "Leave the game?", "ExitNo");
        Dialog(ui, global::QuadaTix.Framework.Layer.NotEnoughCoins, lr, "Not enough coins!", "CloseNotEnoughCoins");
        Dialog(ui, global::QuadaTix.Framework.Layer.NoAds, lr, "No video available", "CloseNoAds");
        Dialog(ui, global::QuadaTix.Framework.Layer.NoConnection, lr, "No connection", "CloseNoConnection");

        var background = world.AddComponent<BackgroundSpawner>();
        // The spawner starts on Sky, backgrounds[0].
        Set(background, "currentBackground", backgrounds[0].BackgroundConfig);
        Set(background, "backgroundContainer", gameBackgrounds.transform);
        Set(background, "backgroundMenuContainer", menuBackgrounds.transform);
        Set(background, "gradientImage", gradient);

        var game = managers.AddComponent<GameManager>();
        game.FartBehaviour = fart;
        game.MapSpawner = spawner;
        game.CameraMain = camera;
        game.SettingsController = settings;
        game.GameController = gameController;
        game.leaderboardButtonObj = leaderboard.gameObject;
        // This list holds the Sky template entry itself, not a copy.
        game.UnlockedBackgrounds = new List<Background> { backgrounds[0] };
        game.newHighscoreSounds = new[] { Clips["NewHighscore"] };
        game.comebackSounds = new[] { Clips["Comeback"] };
        game.EditorMusicEnabled = true;
        game.EditorSoundEnabled = true;
        game.GameplayTexts = new List<GameplayText>
        {
            new GameplayText { gameplayTextRule = GameplayText.GamePlayTextRule.Perfect, textStrings = new[] { "PERFECT!" } },
            new GameplayText { gameplayTextRule = GameplayText.GamePlayTextRule.RandomTextWhenGoodEnough, textStrings = new[] { "NICE!", "GOOD ONE!" } },
            new GameplayText { gameplayTextRule = GameplayText.GamePlayTextRule.SaveFromDeath, textStrings = new[] { "WHAT A SAVE!" } },
        };
        Set(game, "ribbonHighscoreObj", ribbon);
        Set(game, "grid", grid);
        Set(game, "removeAdsIAPButtonObj", removeAds.gameObject);
        Set(game, "durationTimeMagnetMode", 8f);
        Set(game, "durationTimeSuperEnergyMode", 5f);

        // As the scene was saved: the menu and its high score shown, the in-game camera waiting in its inactive environment.
        main.gameObject.SetActive(true);
        highscoreC.gameObject.SetActive(true);
        gameWorld.SetActive(false);
        // The roots are activated in array order, managers first.
        foreach (var root in new[] { managers, canvas, menuWorld, world })
            root.SetActive(true);
    }

    /// <summary>
    /// The character selection prefab has a Center table and an infinite ScrollRect whose Content
    /// carries a ToggleGroup.
    /// </summary>
    static GameObject SelectionPrefab()
    {
        var prefab = EngineHost.Prefab("CharacterSelection");
        var center = Obj("Center", prefab.transform);
        Img("Table", center.transform);
        var scroll = UI("Scroll", prefab.transform);
        var rect = scroll.AddComponent<ScrollRect>();
        scroll.AddComponent<UI_InfiniteScroll>();
        var content = UI("Content", scroll.transform);
        content.AddComponent<ToggleGroup>();
        rect.content = content.GetComponent<RectTransform>();
        return prefab;
    }

    /// <summary>
    /// Builds a slot with a Toggle and a FartToggle whose private meal, lock and effect fields are
    /// set. The unlock effect starts inactive, and the inner button is named UnlockAllSlot or
    /// CharacterSlot.
    /// </summary>
    static GameObject ToggleSlot(string name, bool unlockAll)
    {
        var prefab = EngineHost.Prefab(name);
        prefab.AddComponent<RectTransform>();
        prefab.AddComponent<Image>();
        prefab.AddComponent<Toggle>();
        var slot = prefab.AddComponent<FartToggle>();
        Set(slot, "meal", Img("Meal", prefab.transform));
        Set(slot, "lockTransform", Obj("Lock", prefab.transform).transform);
        Set(slot, "fxGameObject", Obj("UnlockEffect", prefab.transform, false));
        Btn(unlockAll ? "UnlockAllSlot" : "CharacterSlot", prefab.transform, null);
        return prefab;
    }

    /// <summary>
    /// Creates a root named after the layer (for example "Pause") and an inactive "Container" under
    /// it, then registers the root with UIManager. Host.Screen reads that same Container to decide
    /// visibility. When T is Transform, no component is added and null is returned.
    /// </summary>
    static T Layer<T>(UIManager ui, Layer layer, Transform parent, out Transform container) where T : Component
    {
        var root = UI(layer.ToString(), parent);
        container = UI("Container", root.transform).transform;
        container.gameObject.SetActive(false);
        ui.Layers.Add(new UILayer { Layer = layer, Root = root });
        return typeof(T) == typeof(Transform) ? null : root.AddComponent<T>();
    }

    static void Dialog(UIManager ui, Layer layer, Transform parent, string text, string close)
    {
        Layer<Transform>(ui, layer, parent, out var container);
        // The label is named after the layer plus "Text", for example "ExitGameText".
        Label(layer + "Text", container, text);
        // The lambda captures this call's layer, so each close button hides only its own dialog.
        Btn(close, container, () => MonoSingleton<UIManager>.Instance.Switch(layer, UIAction.Hide));
    }

    /// <summary>
    /// A root has no parent and starts inactive.
    /// </summary>
    static GameObject Root(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    static GameObject Obj(string name, Transform parent, bool active = true)
    {
        var go = new GameObject(name);
        // Passing false keeps the new object's local position at its defaults instead of adjusting
        // it for the parent.
        go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    static GameObject UI(string name, Transform parent)
    {
        var go = Obj(name, parent);
        go.AddComponent<RectTransform>();
        return go;
    }

    /// <summary>
    /// The sprite takes the object's name.
    /// </summary>
    static Image Img(string name, Transform parent)
    {
        var image = UI(name, parent).AddComponent<Image>();
        image.sprite = Art(name);
        return image;
    }

    static Text Label(string name, Transform parent, string text)
    {
        var label = UI(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static TextMeshProUGUI Tmp(string name, Transform parent)
    {
        return UI(name, parent).AddComponent<TextMeshProUGUI>();
    }

    /// <summary>
    /// The Image is added before the Button; the listener wraps onClick only when one is given.
    /// </summary>
    static Button Btn(string name, Transform parent, Action onClick)
    {
        var go = UI(name, parent);
        go.AddComponent<Image>();
        var button = go.AddComponent<Button>();
        if (onClick != null)
            button.onClick.AddListener(() => onClick());
        return button;
    }

    static void Circle(GameObject go, float radius, bool trigger)
    {
        var collider = go.AddComponent<CircleCollider2D>();
        collider.radius = radius;
        collider.isTrigger = trigger;
    }

    static Sprite Art(string name)
    {
        // Each sprite is a new 2x2 texture with its pivot at zero.
        var sprite = Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2), Vector2.zero);
        sprite.name = name;
        return sprite;
    }

    // Sets a serialized field, public or private, as the scene file would.
    public static void Set(object target, string field, object value)
    {
        for (var type = target.GetType(); type != null; type = type.BaseType)
        {
            var info = type.GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            if (info != null)
            {
                info.SetValue(target, value);
                return;
            }
        }
        throw new MissingFieldException(target.GetType().Name, field);
    }
}
