// The start: does the engine's part for this game. It builds the two scenes in code out of the classes in
// src/, with their inspector fields set as the scenes set them, registers them as build indexes 0 and 1, loads
// scene 0, then runs frames on the simulated clock and turns the commands typed on standard input into input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using ChartboostSDK;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Plays the engine's part from the console: Boot builds a fresh engine and registers the scene
/// builders, and each typed line then goes through Command, which moves the simulated clock on by
/// Engine.Frame calls.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Boot(args);
        // The loop checks Engine.quit before it reads, so no line is run after Application.Quit;
        // it also ends at the end of input or on a line that trims to "quit".
        for (string line; !Engine.quit && (line = Console.ReadLine()) != null && line.Trim() != "quit";)
        {
            try
            {
                Command(line);
            }
            catch (Exception e)
            {
                // As the engine does, an exception in a script is logged and the game goes on.
                Console.WriteLine(e);
            }
        }
    }

    /// <summary>
    /// Launches the game afresh: a new engine and SDKs, the player settings, both scenes registered and scene 0
    /// loaded. Options: --no-ads leaves every ad id and key empty; --prefs FILE is where PlayerPrefs lie.
    /// </summary>
    public static void Boot(params string[] args)
    {
        // Options are matched as whole arguments, and the word after --prefs is taken as the file
        // path.
        var noAds = args.Contains("--no-ads");
        var prefs = Array.IndexOf(args, "--prefs");
        // Each SDK reset drops the events that scripts of an earlier launch subscribed to, so a
        // relaunch through Boot does not call back into objects that the engine reset has just
        // killed.
        Engine.Reset();
        RewardBasedVideoAd.Reset();
        // The banner flag is static and outlives any BannerView, so it is cleared by hand here.
        BannerView.showing = false;
        AdColony.Ads.Reset();
        AppLovin.Reset();
        Chartboost.Reset();
        Advertisement.Reset();
        PlayerPrefs.path = prefs >= 0 ? args[prefs + 1] : "playerprefs.json";
        Application.identifier = "com.example.spinner";
        Application.companyName = "Example Games";
        Application.productName = "Spinner";
        // Game reads these sizes when it builds the background collider, so they must be set
        // before the first Frame loads a scene.
        Screen.width = 720;
        Screen.height = 1280;
        // Index 0 is a closure over noAds, so the splash scene keeps this launch's option each
        // time it is built; index 1 is Game.
        SceneManager.scenes.Add(() => Splash(noAds));
        SceneManager.scenes.Add(Game);
        // LoadScene only records the index. The Frame below builds the scene with waking held
        // back, then Awakes the root objects and their children, Starts the active scripts and
        // runs the first Update.
        SceneManager.LoadScene(0);
        Engine.Frame();
    }

    static void Splash(bool noAds)
    {
        // With --no-ads every id becomes empty, and the SDKs then load nothing.
        string Id(string id) => noAds ? "" : id;
        var canvas = Obj("Canvas");
        var splash = canvas.AddComponent<SimpleHideSplash>();
        splash.overlay = Add<Image>("Overlay", canvas);
        // The loading object starts inactive, and the start button is turned off right after Btn
        // makes it, so both begin hidden.
        splash.loading = Obj("Loading", canvas, false);
        splash.startButton = Btn("Start", canvas, splash.OnStartButtonClicked);
        splash.startButton.SetActive(false);

        var ads = Obj("AdvertisementsManager").AddComponent<AdvertisementsManager>();
        ads.AdMobInterstitialID_1 = Id("ca-app-pub-0000000000000000/0000000001");
        ads.AdMobInterstitialID_2 = Id("ca-app-pub-0000000000000000/0000000002");
        ads.AdMobRewardedVideoID_1 = Id("ca-app-pub-0000000000000000/0000000003");
        ads.AdMobBannerID = Id("ca-app-pub-0000000000000000/0000000004");
        ads.AdColonyAppID = Id("app0000000000000000000");
        ads.AdColonyZoneID = Id("vz0000000000000000000");
        ads.UnityGameId = Id("0000000");
        // These two keys are static on the SDK classes, not inspector fields. Chartboost's object
        // reads appId on its first Update, so the key is set before that object exists.
        AppLovin.sdkKey = Id("applovin-sdk-key");
        Chartboost.appId = Id("chartboost-app-id");
        Obj("Chartboost").AddComponent<Chartboost>();

        var notification = Obj("LocalNotification").AddComponent<LocalNotification>();
        notification.gameName = "Spinner";
        notification.descriptionText = "Your spinner is waiting for a new record!";
    }

    static void Game()
    {
        Obj("Main Camera").AddComponent<Camera>();
        var background = Obj("Background");
        var collider = background.AddComponent<Collider>();
        // Integer halves of 720 by 1280 put the centre at (360, 640), and the size covers the
        // whole screen.
        collider.center = new Vector3(Screen.width / 2, Screen.height / 2);
        collider.size = new Vector3(Screen.width, Screen.height);
        background.AddComponent<SwipeHandler>();
        Obj("Screenshots").AddComponent<Screenshots>();
        var rate = Obj("RateMe").AddComponent<RateMe>();
        rate.Store = RateMe.SelectStore.Google_Play;
        rate.privacyPolicy = "https://example.com/privacy";

        var sound = Obj("SoundManager").AddComponent<SoundManager>();
        // The manager's own object gets one AudioSource and the Music object another, so
        // musicSource is a separate source.
        sound.gameObject.AddComponent<AudioSource>();
        sound.musicSource = Obj("Music").AddComponent<AudioSource>();
        (sound.soundOn, sound.soundOff, sound.musicOn, sound.musicOff) = (Sprite("sound_on"), Sprite("sound_off"), Sprite("music_on"), Sprite("music_off"));

        var gm = Obj("GameManager").AddComponent<GameManager>();
        // A clip is only a name here, and Show counts played clips by this name.
        gm.click = new AudioClip { name = "click" };
        gm.sprLock = Sprite("lock");
        // The template sits under an inactive root, so its scripts are never awoken or started and
        // Shown never lists it. A copy made by Instantiate has btn remapped to its own Button.
        var prefabs = Obj("Prefabs", null, false);
        gm.itemPre = Add<Image>("Item", prefabs).gameObject;
        gm.itemPre.AddComponent<ItemHandler>().btn = gm.itemPre.AddComponent<Button>();

        var canvas = Obj("Canvas");
        gm.txtCount = Txt("Count", canvas, "0000");
        gm.txtTurn = Txt("Turn", canvas, "05");
        gm.txtTotal = Txt("Total", canvas, "0");
        // PlayerHandler and Effect share the spinner's root object, and its Image is the one
        // Effect fades.
        gm.player = Spinner("Spinner", canvas).AddComponent<PlayerHandler>();
        gm.player.effect = gm.player.gameObject.AddComponent<Effect>();
        Btn("GameHome", canvas, gm.ActivateQuitPanel);
        Btn("GameLeaderboard", canvas, gm.OnLeaderboardButtonClicked);
        var test = Obj("TestScript").AddComponent<TestScript>();
        // Each test button is named after its method, so "click OnAdMobRewarded", for example,
        // presses the first one.
        foreach (var call in new UnityAction[] { test.OnAdMobRewarded, test.OnUnityAdsRewarded, test.OnAppLovinRewarded,
                     test.OnAdColonyRewarded, test.OnChartboostRewarded, test.AdMobInterstitial, test.AppLovinInterstitial })
            Btn(call.Method.Name, canvas, call);

        var home = gm.homePanel = Obj("HomePanel", canvas);
        Btn("Play", home, gm.OnChooseSpinnerClick);
        Btn("Leaderboard", home, gm.OnLeaderboardButtonClicked);
        Btn("Info", home, gm.OnInfoButtonClicked);
        Btn("Exit", home, gm.ShowExitPanelWithDelay);
        Btn("Rate", home, rate.OnButton_Rate);
        Btn("MoreApps", home, rate.OnButton_MoreApps);
        Btn("Share", home, rate.OnButton_Share);
        Btn("Privacy", home, rate.PrivacyPolicy);
        // The home button and the in-game button of each pair call the same handler, and both are
        // handed to the manager.
        sound.soundButton = new[] { Btn("Sound", home, sound.OnSoundToggled), Btn("GameSound", canvas, sound.OnSoundToggled) };
        sound.musicButton = new[] { Btn("Music", home, sound.OnMusicToggled), Btn("GameMusic", canvas, sound.OnMusicToggled) };

        var spinner = gm.spinnerPanel = Obj("SpinnerPanel", canvas, false);
        gm.previewSpinner = Spinner("Preview", spinner);
        Btn("Spin", spinner, gm.OnSpinButtonClicked);
        Btn("SpinnerBack", spinner, gm.OnSpinerPanelButtonBack);
        var shop = spinner.AddComponent<ShopHandler>();
        (shop.shapeNormal, shop.centerNormal, shop.tailNormal) = (Sprite("shape_normal"), Sprite("center_normal"), Sprite("tail_normal"));
        (shop.shapePressed, shop.centerPressed, shop.tailPressed) = (Sprite("shape_pressed"), Sprite("center_pressed"), Sprite("tail_pressed"));
        // The lambdas fix the tab index: Shape is 0, Center 1 and Tail 2.
        shop.shape = Btn("Shape", spinner, () => shop.OnTabClick(0));
        shop.center = Btn("Center", spinner, () => shop.OnTabClick(1));
        shop.tail = Btn("Tail", spinner, () => shop.OnTabClick(2));
        // Each part panel gets a child named Items. The panel goes to the shop, and the child's
        // transform goes to the manager as the container.
        gm.part1Contain = Obj("Items", shop.part1 = Obj("Shapes", spinner)).transform;
        gm.part2Contain = Obj("Items", shop.part2 = Obj("Centers", spinner)).transform;
        gm.part3Contain = Obj("Items", shop.part3 = Obj("Tails", spinner)).transform;

        gm.leaderboardPanel = Obj("LeaderboardPanel", canvas, false);
        gm.leaderboardText = Txt("LeaderboardText", gm.leaderboardPanel, "LEADERBOARD");
        Btn("LeaderboardBack", gm.leaderboardPanel, gm.LeaderboardButtonBack);

        gm.inputPanel = Obj("InputPanel", canvas, false);
        gm.inputPanelScore = Txt("Score", gm.inputPanel, "0");
        gm.input = Obj("Name", gm.inputPanel).AddComponent<InputField>();
        Btn("OK", gm.inputPanel, gm.AddScore);

        gm.quitPanel = Obj("QuitPanel", canvas, false);
        Txt("QuitText", gm.quitPanel, "Quit this round?");
        Btn("QuitYes", gm.quitPanel, gm.OnYesButtonClickedQuitPanel);
        Btn("QuitNo", gm.quitPanel, gm.DeactivateQuitPanel);

        gm.exitPanel = Obj("ExitPanel", canvas, false);
        Txt("ExitText", gm.exitPanel, "Exit the game?");
        Btn("ExitYes", gm.exitPanel, gm.OnYesButtonExitPanelClicked);
        Btn("ExitNo", gm.exitPanel, gm.OnNoButtonExitPanelClicked);

        gm.infoPanel = Obj("InfoPanel", canvas, false);
        Txt("InfoText", gm.infoPanel, "Build a spinner from three parts and swipe it: five swipes a round.");
        Btn("InfoBack", gm.infoPanel, gm.OnInfoPanelBackButton);

        gm.confirmationPanel = Obj("ConfirmationPanel", canvas, false);
        gm.confirmationText = Txt("ConfirmationText", gm.confirmationPanel);
        gm.confYes = Btn("ConfYes", gm.confirmationPanel, gm.OnYesButtonConfirmationPanelClicked);
        gm.confNo = Btn("ConfNo", gm.confirmationPanel, gm.OnNoButtonConfirmationPanelClicked);
        gm.confOK = Btn("ConfOK", gm.confirmationPanel, gm.OnNoButtonConfirmationPanelClicked);
    }

    /// <summary>
    /// SetActive calls Engine.Wake, but waking is held back during a scene build, so scripts added
    /// here get Awake only after the whole scene exists. A null parent makes a root object.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent?.transform);
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, GameObject parent) where T : Component => Obj(name, parent).AddComponent<T>();

    static Sprite Sprite(string name) => new Sprite { name = name };

    static Text Txt(string name, GameObject parent, string text = "")
    {
        var t = Add<Text>(name, parent);
        t.text = text;
        return t;
    }

    /// <summary>
    /// Every button object also carries an Image. The GameObject is returned, not the Button.
    /// </summary>
    static GameObject Btn(string name, GameObject parent, UnityAction click)
    {
        var button = Add<Image>(name, parent).gameObject.AddComponent<Button>();
        button.onClick.AddListener(click);
        return button.gameObject;
    }

    /// <summary>A spinner: its own Image, and the nested parts part1 > part2 > part3 on child 0.</summary>
    static GameObject Spinner(string name, GameObject parent)
    {
        // Each part is the only child of the one before it, so three GetChild(0) steps from the
        // root reach Part1, Part2 and Part3 in order, which is how Show walks them.
        var spinner = Add<Image>(name, parent).gameObject;
        var part = spinner;
        foreach (var n in new[] { "Part1", "Part2", "Part3" })
            part = Add<Image>(n, part).gameObject;
        return spinner;
    }

    /// <summary>Runs one typed command and the frames it takes, at least one.</summary>
    public static void Command(string line)
    {
        // Only the first space splits the line: words[0] is the command, and the rest, trimmed, is
        // arg.
        var words = line.Trim().Split(' ', 2);
        var arg = words.Length > 1 ? words[1].Trim() : "";
        // Every word of arg is parsed as an invariant-culture float, and a non-number counts as 0;
        // "item 3" gives n = [0, 3].
        var n = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(s => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out var f) ? f : 0).ToArray();
        switch (words[0])
        {
            case "click":
                // Items are numbered from 1 in the order Shown lists them, the same numbers Show
                // prints. "click item 3" takes index 2, and an index out of range gives null. A
                // named button is the first shown one with exactly that name.
                var button = arg.StartsWith("item ") ? Shown<ItemHandler>().ElementAtOrDefault((int)n.Last() - 1)?.btn : Shown<Button>().FirstOrDefault(b => b.name == arg);
                // Under the engine's bool rule, a null or destroyed button tests false.
                if (button)
                    button.onClick.Invoke();
                else
                    Console.WriteLine("No button " + arg + " is shown.");
                // The click runs between frames. The frame after it lets posted SDK answers
                // arrive, newly shown scripts Start and end-of-frame destruction take place.
                Run(1);
                break;
            case "type":
                // Only the first input field that is shown receives the text.
                var field = Shown<InputField>().FirstOrDefault();
                if (field)
                    field.text = arg;
                else
                    Console.WriteLine("No input field is shown.");
                Run(1);
                break;
            // The guards send a swipe, drag, wait or key with the wrong arguments to default. A
            // swipe takes steps + 1 frames: "swipe 100 200 500 200 0.25" gives 15 steps, so a
            // Began touch at (100, 200), 14 Moved touches about 26.7 pixels apart in x, and Ended
            // at (500, 200).
            case "swipe" when n.Length == 5:
                var steps = Math.Max(1, Frames(n[4]));
                for (var i = 0; i <= steps && !Engine.quit; i++)
                {
                    var phase = i == 0 ? TouchPhase.Began : i == steps ? TouchPhase.Ended : TouchPhase.Moved;
                    Touch(phase, n[0] + (n[2] - n[0]) * i / steps, n[1] + (n[3] - n[1]) * i / steps);
                }
                break;
            // A drag sends only Moved touches, one per frame, starting at the screen centre (360,
            // 640) with y growing by one each frame, and it sends no Began or Ended.
            case "drag" when n.Length == 1:
                for (var i = 0; i < Math.Max(1, Frames(n[0])) && !Engine.quit; i++)
                    Touch(TouchPhase.Moved, Screen.width / 2, Screen.height / 2 + i);
                break;
            // The key name is matched without regard to case, and keyDown is set before the one
            // frame that follows, which ends with Input.Clear.
            case "key" when Enum.TryParse<KeyCode>(arg, true, out var key):
                Input.keyDown = key;
                Run(1);
                break;
            // Run raises zero frames to one, so "wait 0" still runs a frame.
            case "wait" when n.Length == 1:
                Run(Frames(n[0]));
                break;
            case "show":
                // One frame runs before printing, so the state printed includes the effects of the
                // last command.
                Run(1);
                Show();
                break;
            default:
                Console.WriteLine("Commands: click NAME, click item N, type TEXT, swipe X1 Y1 X2 Y2 SECONDS, drag SECONDS, key NAME, wait SECONDS, show, quit.");
                Run(1);
                break;
        }
    }

    /// <summary>
    /// At 60 frames a second, 0.5 seconds gives 30 frames, and 0.01 gives 0.6, which rounds to 1.
    /// </summary>
    static int Frames(float seconds) => (int)Math.Round(seconds * 60);

    static void Run(int frames)
    {
        // A frame that calls Application.Quit stops the run early.
        for (var i = 0; i < Math.Max(1, frames) && !Engine.quit; i++)
            Engine.Frame();
    }

    static void Touch(TouchPhase phase, float x, float y)
    {
        // A new array replaces any earlier touches before this single frame runs.
        Input.touches = new[] { new Touch { phase = phase, position = new Vector2(x, y) } };
        Engine.Frame();
    }

    /// <summary>
    /// Only components on objects active in the hierarchy are found, in creation order, so buttons
    /// on hidden panels can be neither clicked nor listed.
    /// </summary>
    static List<T> Shown<T>() where T : Component => Object.FindObjectsOfType<T>().ToList();

    /// <summary>Prints what the screen shows, and the sounds played since the last show.</summary>
    static void Show()
    {
        // The manager exists only in scene 1, so this part is skipped in the splash scene.
        var gm = Object.FindObjectOfType<GameManager>();
        if (gm)
        {
            var panels = new[] { gm.homePanel, gm.spinnerPanel, gm.leaderboardPanel, gm.inputPanel, gm.quitPanel, gm.exitPanel, gm.infoPanel, gm.confirmationPanel };
            // activeSelf is used, so a panel counts as shown even when an ancestor is inactive.
            Print("panels", panels.Where(p => p.activeSelf).Select(p => p.name));
            var parts = new List<string>();
            // Walks child 0 three times from the player and takes each part's sprite name.
            for (var part = gm.player.transform; parts.Count < 3;)
                parts.Add(SpriteName((part = part.GetChild(0)).GetComponent<Image>().sprite));
            Print("spinner", parts.Append($"speed {gm.Speed:0.##}").Append($"angle {gm.player.transform.eulerAngles.z:0}")
                .Append($"effect alpha {gm.player.effect.GetComponent<Image>().canvasRenderer.GetAlpha():0.##}"));
            // Item buttons are listed here with their numbers and are left out of the buttons
            // line.
            Print("items", Shown<ItemHandler>().Select((item, i) => $"{i + 1} {SpriteName(item.btn.image.sprite)}"));
        }
        var splash = Object.FindObjectOfType<SimpleHideSplash>();
        if (splash)
            Print("splash", new[] { $"overlay alpha {splash.overlay.canvasRenderer.GetAlpha():0.##}" }.Concat(splash.loading.activeInHierarchy ? new[] { "Loading" } : new string[0]));
        foreach (var text in Shown<Text>())
            Console.WriteLine($"text {text.name}: {text.text}");
        foreach (var field in Shown<InputField>())
            Console.WriteLine($"input {field.name}: {field.text}");
        // A button with a sprite prints as its name followed by the sprite's name in brackets.
        Print("buttons", Shown<Button>().Where(b => !b.GetComponent<ItemHandler>()).Select(b => b.image.sprite ? $"{b.name} [{b.image.sprite.name}]" : b.name));
        Console.WriteLine("banner: " + (BannerView.showing ? "shown" : "hidden"));
        var sources = Shown<AudioSource>();
        // Clips from every shown source are grouped by name, so three clicks print "click x3".
        Print("sounds", sources.SelectMany(s => s.played).GroupBy(c => c.name).Select(g => g.Count() > 1 ? $"{g.Key} x{g.Count()}" : g.Key));
        // Clearing means the next show reports only newer sounds; sources on hidden objects keep
        // what they played.
        sources.ForEach(s => s.played.Clear());
    }

    /// <summary>
    /// A missing or destroyed sprite prints as "none".
    /// </summary>
    static string SpriteName(Sprite sprite) => sprite ? sprite.name : "none";

    /// <summary>
    /// With no values, the line ends right after the colon.
    /// </summary>
    static void Print(string label, IEnumerable<string> values) => Console.WriteLine(label + ": " + string.Join(", ", values));
}
