// The start, the host's part: builds the video scene as Unity would load it, runs the frame loop
// and passes one typed command a line to the player's UI handlers.
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the player's scene from a fresh engine state, fills the player's serialized fields with
/// the objects it makes, and turns each typed command into the call that a button, a slider or a
/// native message would make.
/// </summary>
public class VideoScene
{
    /// <summary>
    /// The objects of one orientation's player UI, under the names that VideoPlayerUI gives them.
    /// </summary>
    public class PlayerUI
    {
        /// <summary>
        /// These names must match the fields of the objects in the player's portraitUI_ and
        /// landscapeUI_, since BuildUI copies each public field here to the field of the same name
        /// there; a name with no match there makes Serialize throw.
        /// </summary>
        public RawImage rawImage;
        public Button initButton;
        public Slider slider;
        public Text TimeText;
        public Text loadingText;
        public Button pauseButton;
    }

    public readonly VideoPlayerPlugin player;
    public readonly PlayerUI portrait;
    public readonly PlayerUI landscape;
    public readonly Canvas fullScreenCanvas;
    public readonly GameObject debugMenu;
    public readonly Text debugLabel;
    public readonly GameObject fingerHelp;
    /// <summary>
    /// Callbacks from the last OnPlayError, kept until a retry or close command uses one of them.
    /// </summary>
    private Action retry;
    private Action close;

    public VideoScene()
    {
        // Starts from an empty scene, so objects and per-frame handlers of an earlier scene are
        // gone.
        Engine.Reset();
        GameObject playerObject = new GameObject("VideoPlayerPlugin");
        // The object stays inactive until every serialized field is filled, because Awake is
        // called only on an active object; it runs when the object is activated below.
        playerObject.SetActive(false);
        this.player = playerObject.AddComponent<VideoPlayerPlugin>();

        Transform canvas = Child("Canvas", null);
        // Serialized hands back the player's own portraitUI_ object and BuildUI fills it in place,
        // which works only while that field holds a reference type; a struct would come back as a
        // boxed copy and the filled values would be lost.
        this.portrait = BuildUI("Portrait", canvas, Serialized(this.player, "portraitUI_"));
        Transform fullScreen = Child("FullScreenCanvas", null);
        fullScreen.gameObject.SetActive(false);
        this.fullScreenCanvas = fullScreen.gameObject.AddComponent<Canvas>();
        RectTransform strip = Add<RectTransform>("Strip", fullScreen);
        strip.sizeDelta.y = 100;
        this.landscape = BuildUI("Landscape", fullScreen, Serialized(this.player, "landscapeUI_"));
        this.landscape.loadingText.gameObject.SetActive(false);
        Serialize(this.player, "fullScreenSizeTransform_", strip);
        Serialize(this.player, "fullScreenCanvas_", this.fullScreenCanvas);

        this.debugMenu = Child("DebugMenu", canvas).gameObject;
        this.debugMenu.SetActive(false);
        this.debugLabel = Add<Text>("Label", this.debugMenu.transform);
        this.player.DebugMenu = this.debugMenu.transform;

        Transform move = null;
        // Builds the chain FingerHelp/Panel/fingerHelp/move, each name a child of the one before;
        // move starts null, so FingerHelp is a root.
        foreach (string name in "FingerHelp/Panel/fingerHelp/move".Split('/'))
        {
            move = Child(name, move);
        }
        this.fingerHelp = Child("koduku", move).gameObject;
        Child("harau", move);

        // Awake runs here and Start is left for the next frame; the handlers below are set after
        // this, so a status change made during Awake is not printed.
        playerObject.SetActive(true);
        this.player.OnChangeStatus = (before, after) =>
        {
            string text;
            // A status with no entry leaves text null, which WriteLine prints as nothing.
            VideoPlayerPlugin.StatusText.TryGetValue(after, out text);
            Console.WriteLine("status: {0} -> {1} {2}", before, after, text);
        };
        this.player.OnPlayFinished = () => Console.WriteLine("play finished");
        this.player.OnPlayError = (retry, close) =>
        {
            this.retry = retry;
            this.close = close;
            Console.WriteLine("play error: type retry or close");
        };
        // Start runs before the first frame.
        Engine.Frame();
    }

    /// <summary>
    /// Runs one command; false for quit.
    /// </summary>
    public bool Run(string line)
    {
        // Runs of spaces give no empty words, so "seek   0.5" gives seek and 0.5, and a blank line
        // gives no words and does nothing.
        string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        string arg = words.Length > 1 ? words[1] : null;
        switch (words.Length == 0 ? string.Empty : words[0])
        {
            case "":
                break;
            case "play":
            case "load":
                DordarelCryptoKey key = new DordarelCryptoKey();
                if (key.Setup(arg))
                {
                    // Both commands start the same coroutine, with true only for play.
                    this.player.StartCoroutine(this.player.PlayStartProc(key, words[0] == "play"));
                }
                else
                {
                    Console.WriteLine("unknown video tag: " + arg);
                }
                break;
            case "start":
                this.player.OnPushStart();
                break;
            case "pause":
                this.player.Pause();
                break;
            case "resume":
                this.player.Resume();
                break;
            case "stop":
                this.player.PlayStop();
                break;
            case "seek":
                // Each handler is its own UI event, as the slider's event trigger calls them.
                Engine.Guard(this.player.OnSliderDown);
                // The value goes to the slider of the orientation shown now; invariant parsing
                // reads "0.5" the same on any locale, and a missing or bad number throws, which
                // Main's Guard prints.
                this.Current.slider.value = float.Parse(arg, CultureInfo.InvariantCulture);
                Engine.Guard(this.player.OnSliderUp);
                break;
            case "rotate":
                this.player.OnPushChangeOrientation();
                break;
            case "debug":
                this.player.OnDebugButton();
                break;
            case "view":
                this.player.ViewInitialize(this.debugLabel);
                break;
            case "mode":
                this.player.OnPushPlayMode(this.debugLabel);
                break;
            case "retry":
            case "close":
                Action choice = words[0] == "retry" ? this.retry : this.close;
                // Both are cleared before the chosen one runs, so each error is answered once, and
                // an error raised during that call can store new callbacks without their being
                // wiped.
                this.retry = this.close = null;
                if (choice == null) Console.WriteLine("no play error to answer");
                else choice();
                break;
            case "send":
                // The second word names the method and the third, if any, is its argument; further
                // words are dropped.
                this.player.gameObject.SendMessage(arg, words.Length > 2 ? words[2] : null);
                break;
            case "wait":
                // The time is rounded to whole frames of 1/64 s: wait 1 runs 64 frames, wait 0.5
                // runs 32, and wait 0.005 runs none.
                Engine.Run(float.Parse(arg, CultureInfo.InvariantCulture));
                break;
            case "screen":
                this.PrintScreen();
                break;
            case "battery":
                Console.WriteLine("battery: level {0}, status {1}", BatteryInfo.Instance.level(), BatteryInfo.Instance.status());
                break;
            case "quit":
                return false;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
        return true;
    }

    /// <summary>
    /// The UI of the orientation that the screen shows.
    /// </summary>
    public PlayerUI Current
    {
        get { return Screen.orientation == ScreenOrientation.LandscapeRight ? this.landscape : this.portrait; }
    }

    public void Close()
    {
        UnityEngine.Object.Destroy(this.player.gameObject);
    }

    private void PrintScreen()
    {
        PlayerUI ui = this.Current;
        Console.WriteLine("screen: {0} {1} x {2}, status {3}", Screen.orientation, Screen.width, Screen.height, this.player.VideoStatus);
        // The slider value shows at most three decimals, so 0.12345 prints as 0.123 and 0.5 as
        // 0.5.
        Console.WriteLine("  time {0}, slider {1:0.###} {2}, loading \"{3}\" {4}", ui.TimeText.text, ui.slider.value, ui.slider.interactable ? "takes input" : "locked", ui.loadingText.text, Shown(ui.loadingText.gameObject));
        Console.WriteLine("  play button {0}, pause button {1}, full-screen canvas {2}", On(ui.initButton.interactable), On(ui.pauseButton.interactable), Shown(this.fullScreenCanvas.gameObject));
        Console.WriteLine("  debug menu {0} \"{1}\", finger help {2}", Shown(this.debugMenu), this.debugLabel.text, Shown(this.fingerHelp));
    }

    private static string On(bool value)
    {
        return value ? "on" : "off";
    }

    /// <summary>
    /// Uses activeInHierarchy, so an object under a hidden parent reports hidden, as the landscape
    /// UI does while the full-screen canvas is off.
    /// </summary>
    private static string Shown(GameObject obj)
    {
        return obj.activeInHierarchy ? "shown" : "hidden";
    }

    /// <summary>
    /// Creates the six UI children under a new root named for the orientation, then copies each
    /// public field of PlayerUI into serialized under the same name.
    /// </summary>
    private static PlayerUI BuildUI(string name, Transform parent, object serialized)
    {
        Transform root = Child(name, parent);
        PlayerUI ui = new PlayerUI();
        ui.rawImage = Add<RawImage>("RawImage", root);
        ui.initButton = Add<Button>("PlayButton", root);
        ui.slider = Add<Slider>("Slider", root);
        ui.TimeText = Add<Text>("TimeText", root);
        ui.loadingText = Add<Text>("LoadingText", root);
        ui.pauseButton = Add<Button>("PauseButton", root);
        foreach (FieldInfo field in typeof(PlayerUI).GetFields())
        {
            Serialize(serialized, field.Name, field.GetValue(ui));
        }
        return ui;
    }

    private static Transform Child(string name, Transform parent)
    {
        GameObject obj = new GameObject(name);
        obj.transform.SetParent(parent);
        return obj.transform;
    }

    private static T Add<T>(string name, Transform parent) where T : Component, new()
    {
        return Child(name, parent).gameObject.AddComponent<T>();
    }

    /// <summary>
    /// As Unity's serializer fills a field of any access.
    /// </summary>
    private static void Serialize(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    private static object Serialized(object target, string field)
    {
        // Finds only non-public fields, so the field read must not be public; a public or missing
        // one gives null from GetField, and GetValue then throws.
        return target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
    }
}

public static class Program
{
    public static int Main()
    {
        VideoScene scene = new VideoScene();
        bool running = true;
        string line;
        // Reads until quit or end of input; each line is echoed first, so a transcript shows it
        // above its output.
        while (running && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            // Guard prints an exception from a command and the loop goes on; running changes only
            // when Run returns, so a throwing command never ends the session.
            Engine.Guard(() => running = scene.Run(line));
        }
        scene.Close();
        return 0;
    }
}
