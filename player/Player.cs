// The host's part, on the stand-ins of stubs/: what the engine, the native Android app and the phone
// would do. It builds the game's scene from the real components, runs frames of game time, and reads
// commands from standard input: the app's messages, touches, the camera seeing the card.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using EasyAR;
using UnityEngine;
using UnityEngine.UI;

public class Player
{
    /// <summary>
    /// Each frame advances game time by 0.02 s, so Run(0.1f) runs 5 frames and a drag's 25 move
    /// frames (26 frames in all) take about half a second.
    /// </summary>
    private const float Frame = 0.02f;
    private const int MoveFrames = 25;      // a drag or a pinch moves over 0.5 s

    /// <summary>
    /// Only the quit command sets this. Main then stops reading input and does not send
    /// OnApplicationQuit a second time.
    /// </summary>
    public bool Quit { get; private set; }

    public Player(bool gyroscope, string prefs)
    {
        // The scene and clocks are emptied and the device values set before BuildScene and Run,
        // because the components' Awake and Start only run inside Host.RunFrame, and Run(0.1f)
        // below makes the first such call.
        Host.Reset();
        Engine.Resume();
        CardCamera.SetInView(false);
        Input.SetFrame(false, Vector3.zero);
        Screen.width = 750;
        Screen.height = 1334;
        SystemInfo.supportsGyroscope = gyroscope;
        // RepositoryRoot gives the nearest folder at or above the program's folder that holds
        // AssetBundles, so this points at that AssetBundles folder.
        Application.dataPath = Path.Combine(RepositoryRoot(), "AssetBundles");
        PlayerPrefs.Open(prefs);
        BuildScene();
        Run(0.1f);
    }

    public static void Main(string[] args)
    {
        // The word after --prefs names the prefs file. If --prefs is missing or is the last
        // argument, PlayerPrefs.txt is used: "--prefs a.txt" gives index 0 and, since 1 < 2, the
        // file a.txt.
        int prefs = Array.IndexOf(args, "--prefs");
        Player player = new Player(!args.Contains("--no-gyro"), prefs >= 0 && prefs + 1 < args.Length ? args[prefs + 1] : "PlayerPrefs.txt");
        string line;
        // Reading stops at the quit command or at the end of input. At end of input the behaviours
        // still receive OnApplicationQuit below.
        while (!player.Quit && (line = Console.ReadLine()) != null)
        {
            player.Command(line);
        }
        if (!player.Quit)
        {
            Host.ApplicationQuit();
        }
    }

    private static string RepositoryRoot()
    {
        DirectoryInfo folder = new DirectoryInfo(AppContext.BaseDirectory);
        // If no folder up to the file system root holds AssetBundles, the loop stops at the root
        // and returns it.
        while (folder.Parent != null && !Directory.Exists(Path.Combine(folder.FullName, "AssetBundles")))
        {
            folder = folder.Parent;
        }
        return folder.FullName;
    }

    private static void BuildScene()
    {
        // Host.Scene keeps objects in the order they are made, and Awake, Start and Update are
        // sent in that order, so the order of creation below sets the order of those calls.
        GameObject startup = new GameObject("EasyAR_Startup");
        startup.AddComponent<EasyARBehaviour>().Key = "";
        startup.AddComponent<UnityToIos>();
        startup.AddComponent<ScanManager>();
        Child(startup, "ImageTracker", true).AddComponent<ImageTrackerBehaviour>();
        Child(startup, "ImageTarget", true).AddComponent<QJImageTargetBehaviour>();

        new GameObject("ShowTargetManager").AddComponent<ShowTargetManager>().animalParent = new GameObject("AnimalParent");
        GameObject sound = new GameObject("SoundManager");
        sound.AddComponent<SoundManager>().audioSource = sound.AddComponent<AudioSource>();
        new GameObject("Main Camera").AddComponent<Camera>();

        // Children made inactive here are not found by GameObject.Find, and their behaviours get
        // no Awake, Start or Update until they and all their parents are active.
        GameObject canvas = new GameObject("Canvas");
        UIManager ui = canvas.AddComponent<UIManager>();
        ui.scanBox = Child(canvas, "ScanBox", false);
        ui.countDown = Child(canvas, "CountDown", false);
        ui.countDown.AddComponent<FindTargetCountdown>();
        ui.animalModel = Child(canvas, "AnimalModel", false);
        // CartoonAnimal is active itself but stays out of the hierarchy's active set while
        // AnimalModel is inactive.
        ui.cartoonAnimal = Child(ui.animalModel, "CartoonAnimal", true);
        ui.cartoonAnimal.AddComponent<Toggle>();
        ui.realisticAnimal = Child(ui.animalModel, "RealisticAnimal", true);
        ui.realisticAnimal.AddComponent<Toggle>();
        ui.selectConfirm = Child(ui.animalModel, "SelectConfirm", false);
        ui.selectNoti = Child(ui.selectConfirm, "SelectNoti", true).AddComponent<Image>();
        ui.cartoonNotiSprite = new Sprite { name = "cartoonNoti" };
        ui.realisticNotiSprite = new Sprite { name = "realisticNoti" };
        ui.endBg = Child(canvas, "EndBg", false);
        ui.time = Child(canvas, "Time", false).AddComponent<Text>();
    }

    private static GameObject Child(GameObject parent, string name, bool active)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        child.SetActive(active);
        return child;
    }

    /// <summary>Runs that much game time in frames of 0.02 s.</summary>
    public void Run(float seconds)
    {
        // Seconds are rounded to a whole number of frames: 1 s gives 50 frames, 0.009 s gives
        // none, and zero or a negative time gives none.
        for (int frame = 0; frame < Math.Round(seconds / Frame); frame++)
        {
            Host.RunFrame(Frame);
        }
    }

    /// <summary>Reads and does one command line, echoed first.</summary>
    public void Command(string line)
    {
        Console.WriteLine("> " + line);
        // From the second word on, each word is read as an invariant-culture number. Any word that
        // is not a number becomes NaN and makes read false: "tap 10 x" gives [10, NaN].
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float[] numbers = words.Skip(1).Select(word => float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out float number) ? number : float.NaN).ToArray();
        bool read = !numbers.Any(float.IsNaN);
        switch (words.FirstOrDefault())
        {
            // A blank line has no words, so it is only echoed.
            case null:
                break;
            case "wait" when read && numbers.Length == 1:
                Run(numbers[0]);
                break;
            case "tap" when read && numbers.Length == 2:
                Fingers(0, new Vector2(numbers[0], numbers[1]), new Vector2(numbers[0], numbers[1]));
                break;
            // A drag is horizontal only. "drag 100 200 50" moves from (100, 200) to (150, 200) in
            // steps of 2 pixels per frame.
            case "drag" when read && numbers.Length == 3:
                Fingers(MoveFrames, new Vector2(numbers[0], numbers[1]), new Vector2(numbers[0] + numbers[2], numbers[1]));
                break;
            // Two fingers sit on a horizontal line through the centre and their spacing changes
            // from the third number to the fourth. "pinch 375 600 100 300" moves the fingers from
            // 325 and 425 out to 225 and 525.
            case "pinch" when read && numbers.Length == 4:
                Fingers(MoveFrames, new Vector2(numbers[0] - numbers[2] / 2, numbers[1]), new Vector2(numbers[0] - numbers[3] / 2, numbers[1]),
                    new Vector2(numbers[0] + numbers[2] / 2, numbers[1]), new Vector2(numbers[0] + numbers[3] / 2, numbers[1]));
                break;
            case "card" when words.Length == 2 && (words[1] == "in" || words[1] == "out"):
                CardCamera.SetInView(words[1] == "in");
                // One frame is run so that the behaviours' Update sees the new camera state before
                // the next command.
                Host.RunFrame(Frame);
                break;
            case "pause" when words.Length == 1:
            case "resume" when words.Length == 1:
                // Pause and resume run no frames. Only OnApplicationPause is sent, with true for
                // pause.
                Host.ApplicationPause(words[0] == "pause");
                break;
            case "quit" when words.Length == 1:
                Host.ApplicationQuit();
                Quit = true;
                break;
            case "dump" when words.Length == 1:
                // Roots are objects without a parent, inactive ones included, since Host.Scene
                // lists the whole scene.
                foreach (GameObject root in Host.Scene.Where(go => go.transform.parent == null))
                {
                    Dump(root.transform, "");
                }
                break;
            // A known command reaches this case only when its when-clause failed: wrong word count
            // or an unreadable number.
            case "wait" or "tap" or "drag" or "pinch" or "card" or "pause" or "resume" or "quit" or "dump":
                Console.WriteLine("can't read: " + line);
                break;
            default:
                // Any other first word is an object name followed by a method and an optional
                // argument. Find only sees active objects.
                if (words.Length < 2 || words.Length > 3)
                {
                    Console.WriteLine("can't read: " + line);
                }
                else if (GameObject.Find(words[0]) is GameObject target)
                {
                    // On a two-word line ElementAtOrDefault(2) gives null, so the method is called
                    // without an argument.
                    target.SendMessage(words.ElementAtOrDefault(1), words.ElementAtOrDefault(2));
                }
                else
                {
                    Console.WriteLine("no active object named " + words[0]);
                }
                break;
        }
    }

    /// <summary>
    /// Fingers land at their first points (the first finger's landing is also the mouse-down), move
    /// evenly to their second points over that many frames, and lift.
    /// </summary>
    private static void Fingers(int moveFrames, params Vector2[] fromTo)
    {
        // Frame 0 lands the fingers with Began, and frames 1 to moveFrames report Moved, so the
        // last frame sits exactly on the second points. A tap is one frame.
        for (int frame = 0; frame <= moveFrames; frame++)
        {
            Touch[] touches = new Touch[fromTo.Length / 2];
            for (int finger = 0; finger < touches.Length; finger++)
            {
                Vector2 from = fromTo[2 * finger], to = fromTo[2 * finger + 1];
                // The step per frame is the whole move split evenly: a drag of 50 over 25 frames
                // gives 2 per frame.
                Vector2 step = moveFrames == 0 ? new Vector2(0, 0) : new Vector2((to.x - from.x) / moveFrames, (to.y - from.y) / moveFrames);
                touches[finger] = new Touch
                {
                    position = new Vector2(from.x + step.x * frame, from.y + step.y * frame),
                    deltaPosition = frame == 0 ? new Vector2(0, 0) : step,
                    phase = frame == 0 ? TouchPhase.Began : TouchPhase.Moved,
                };
            }
            // The mouse-down is reported only on the landing frame, at the first finger's
            // position. Every frame reports all fingers.
            Input.SetFrame(frame == 0, new Vector3(touches[0].position.x, touches[0].position.y, 0), touches);
            Host.RunFrame(Frame);
        }
        // Input keeps what SetFrame last set, so this clears the fingers and the mouse-down for
        // all later frames.
        Input.SetFrame(false, Vector3.zero);
    }

    /// <summary>
    /// The tree is printed depth first, two spaces deeper per level, with a Text component's text
    /// added after its object's line.
    /// </summary>
    private static void Dump(Transform transform, string indent)
    {
        Text text = transform.gameObject.GetComponent<Text>();
        Console.WriteLine(indent + transform.name + (transform.gameObject.activeSelf ? " active" : " inactive") + " position " + transform.position +
            " rotation " + transform.rotation.eulerAngles + " scale " + transform.localScale + (text != null ? " text \"" + text.text + "\"" : ""));
        for (int child = 0; child < transform.childCount; child++)
        {
            Dump(transform.GetChild(child), indent + "  ");
        }
    }
}
