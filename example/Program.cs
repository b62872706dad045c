// The start: the part of the host that Unity plays. It lists the two scenes as the build settings do, builds each
// as its scene file would, loads scene 0, then runs frames and taps from the commands on standard input.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Reads commands until standard input ends, so the host runs as long as its input does; Quit
    /// then writes PlayerPrefs.txt, which lets a later run see what this one stored.
    /// </summary>
    public static void Main()
    {
        // Launch runs one frame, so scene 0 is built and awake before the first command is read;
        // its Start methods wait for the first frame that a command runs.
        Scenes.Launch();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Command(line.Trim());
        }
        Engine.Quit();
    }

    /// <summary>
    /// wait SECONDS, click PATH, toggle PATH, focus on|off, print [PATH].
    /// </summary>
    static void Command(string line)
    {
        // The line splits into at most two parts, so the path keeps its inner spaces: "print Main
        // Camera" gives words {"print", "Main Camera"}.
        string[] words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string argument = words.Length > 1 ? words[1] : null;
        // The target is looked up for every command with an argument, wait and focus included, and
        // among inactive objects too. So print can report active=False, and a tap on a hidden
        // object reaches Engine.Tap, which ignores it.
        GameObject target = argument == null ? null : Engine.Find(argument);
        // An empty line leaves words empty, and FirstOrDefault then gives null for case null.
        // Words are matched case-sensitively, so "Wait" goes to default.
        switch (words.FirstOrDefault())
        {
            case null:
                break;
            case "wait":
                // Engine.Run turns seconds into whole frames at 60 a second, so "wait 0.5" runs 30
                // frames. The invariant culture keeps the dot as the decimal point whatever the OS
                // locale.
                Engine.Run(float.Parse(argument, CultureInfo.InvariantCulture));
                break;
            case "focus":
                // Any argument other than exactly "on", a missing one included, reports that focus
                // was lost.
                Engine.Focus(argument == "on");
                break;
            // This case must come before the next one, which would otherwise answer a bare print
            // with "no object".
            case "print" when argument == null:
                foreach (GameObject o in Engine.Objects.Where(o => o.activeInHierarchy))
                {
                    Console.WriteLine(Path(o) + " " + o.transform.position);
                }
                break;
            // The when guard covers all three words, so click or toggle without a path also lands
            // here and prints "no object " with nothing after it.
            case "click" or "toggle" or "print" when target == null:
                Console.WriteLine("no object " + argument);
                break;
            // Both words tap, and the component decides what happens: a Button calls its
            // listeners, a Toggle flips isOn.
            case "click" or "toggle":
                Engine.Tap(target);
                break;
            case "print":
                Print(target);
                break;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
    }

    /// <summary>
    /// Builds the same slash path that Engine.Find walks, so printed paths can be fed back to
    /// click: the settings button gives "Canvas/Settings/NoAds", distinct from "Canvas/NoAds".
    /// </summary>
    static string Path(GameObject o) => o.transform.parent == null ? o.name : Path(o.transform.parent.gameObject) + "/" + o.name;

    static void Print(GameObject o)
    {
        Text text = o.GetComponent<Text>();
        Toggle toggle = o.GetComponent<Toggle>();
        Camera camera = o.GetComponent<Camera>();
        Console.WriteLine(Path(o) + " active=" + o.activeInHierarchy + " position=" + o.transform.position
            + " scale=" + o.transform.localScale
            + (text != null ? " text=\"" + text.text + "\"" : "")
            + (toggle != null ? " isOn=" + toggle.isOn + " enabled=" + toggle.enabled : "")
            + (camera != null ? " color=" + camera.backgroundColor : ""));
    }
}

/// <summary>
/// The game's scenes, built in code with the objects and paths that the scripts look up, and the buttons and
/// toggles wired to their handlers.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Sets the app id to the store id that IAPManager names, as the player settings would, lists the scenes and
    /// loads scene 0.
    /// </summary>
    public static void Launch()
    {
        // Store.InitiatePurchase signs receipts with Application.identifier, and
        // CrossPlatformValidator rejects any whose app id differs from the one it was built with,
        // so this must be set before any purchase. If the field is renamed, GetField returns null
        // and this line throws.
        Application.identifier = (string)typeof(IAPManager)
            .GetField("kProductNameGooglePlay", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        // The list position is the build index: StartScreen is 0 and Game is 1, the numbers
        // LoadScene and LoadSceneAsync take. Clearing first keeps a second Launch from adding
        // duplicates.
        Engine.Scenes.Clear();
        Engine.Scenes.Add(StartScreen);
        Engine.Scenes.Add(Game);
        // LoadScene only records the index; the Frame below builds the scene at the end of that
        // frame and calls Awake, and Start waits for the next frame.
        SceneManager.LoadScene(0);
        Engine.Frame();
    }

    static void StartScreen()
    {
        GameObject canvas = Make("Canvas", null);
        GameObject gdpr = Make("GDPR", canvas);
        // Init is made before its buttons so that its methods can be their listeners; Awake is
        // held back while the scene loads, so it sees every object made here.
        Init init = Make("Init", null).AddComponent<Init>();
        GameObject agreement = Make("agreement", gdpr);
        agreement.AddComponent<Text>().text = "By agreeing you confirm that you are over 16 and would like ads made for you. Learn more.";
        // The agreement text is itself a button, wired to learnMoreGDPR.
        agreement.AddComponent<Button>().onClick.AddListener(init.learnMoreGDPR);
        Button("yes", gdpr, "YES, I AGREE", init.yesGDPR);
        Button("no", gdpr, "No, thanks", init.noGDPR);
        Make("learnMore", canvas).AddComponent<Text>().text = "Our ad partner uses your device's ad id to choose the ads you see.";
    }

    static void Game()
    {
        // Camera.main returns the first active object with a Camera, which is this one, and
        // GameManager.Start paints its backgroundColor.
        Make("Main Camera", null).AddComponent<Camera>();
        Player player = Make("Player", null).AddComponent<Player>();
        GameObject canvas = Make("Canvas", null);
        GameObject settings = Make("Settings", canvas);
        IAPManager iap = Make("IAP", null).AddComponent<IAPManager>();
        GameManager manager = Make("GameManager", null).AddComponent<GameManager>();
        // These fields are set after AddComponent but before Awake, which runs only when the scene
        // has finished loading, so GameManager.Awake copies them into its statics already filled
        // in.
        manager.player = player;
        manager.infoText = Make("Info", canvas).AddComponent<Text>();
        manager.noAdsButton = Button("NoAds", canvas, "NO ADS", iap.BuyNoAds);
        manager.noAdsButton2 = Button("NoAds", settings, "NO ADS", iap.BuyNoAds);
        Button("Restore", settings, "Restore purchases", iap.RestorePurchases);

        ManagerColor colors = Make("Colors", settings).AddComponent<ManagerColor>();
        colors.blueToggle = Toggle("blue", colors, colors.blueToggleClick);
        colors.blackToggle = Toggle("black", colors, colors.blackToggleClick);
        colors.caynToggle = Toggle("cyan", colors, colors.caynToggleClick);
        colors.magentaToggle = Toggle("magenta", colors, colors.magentaToggleClick);
        colors.redToggle = Toggle("red", colors, colors.redToggleClick);
        colors.yellowToggle = Toggle("yellow", colors, colors.yellowToggleClick);
        colors.greenToggle = Toggle("green", colors, colors.greenToggleClick);
        colors.grayToggle = Toggle("gray", colors, colors.grayToggleClick);

        LevelGenerator level = Make("Level", null).AddComponent<LevelGenerator>();
        ConstantSection start = Section("Start", level, Block("Block"));
        // LevelGenerator.StartSection sends OnSectionStarted to the section's object, and the
        // message reaches every MonoBehaviour on it, SectionMessage and SpeedIncreaser included.
        start.gameObject.AddComponent<SectionMessage>().message = "Go!";
        ConstantSection faster = Section("Faster", level, Block("Block"));
        faster.gameObject.AddComponent<SpeedIncreaser>();
        GameObject slidingBlock = Block("SlidingBlock");
        slidingBlock.AddComponent<SlideMotion>().offset = new Vector3(1.5f, 0, 0);
        // The generator goes through these in order and wraps with a modulo, so after Sliding it
        // starts Start again.
        level.sections = new LevelSection[] { start, faster, Section("Sliding", level, slidingBlock) };
    }

    static GameObject Make(string name, GameObject parent)
    {
        GameObject o = new GameObject(name);
        o.transform.SetParent(parent?.transform);
        return o;
    }

    /// <summary>
    /// The label sits on a child called Text, so "Canvas/GDPR/yes/Text" prints the label while a
    /// click must name "Canvas/GDPR/yes".
    /// </summary>
    static GameObject Button(string name, GameObject parent, string label, Action onClick)
    {
        GameObject button = Make(name, parent);
        button.AddComponent<Button>().onClick.AddListener(onClick);
        Make("Text", button).AddComponent<Text>().text = label;
        return button;
    }

    static Toggle Toggle(string name, ManagerColor colors, Action<bool> onValueChanged)
    {
        Toggle toggle = Make(name, colors.gameObject).AddComponent<Toggle>();
        // The toggle is turned on before the listener is added, so the change from false fires no
        // handler; later taps call the handler with the new value.
        toggle.isOn = true;
        toggle.onValueChanged.AddListener(onValueChanged);
        return toggle;
    }

    static ConstantSection Section(string name, LevelGenerator level, GameObject block)
    {
        ConstantSection section = Make(name, level.gameObject).AddComponent<ConstantSection>();
        section.block = block;
        return section;
    }

    /// <summary>
    /// A block prefab, outside the scene, that RandomScaler sizes.
    /// </summary>
    static GameObject Block(string name)
    {
        // A prefab is not in Engine.objects: its RandomScaler gets no Awake, Start or Update, and
        // Find cannot reach it; only copies made by Instantiate run.
        GameObject block = Engine.Prefab(name);
        RandomScaler scaler = block.AddComponent<RandomScaler>();
        scaler.minScale = new Vector3(1, 0.5f, 1);
        scaler.maxScale = new Vector3(1.5f, 2, 1.5f);
        return block;
    }
}
