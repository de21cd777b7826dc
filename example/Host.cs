// The host: does Unity's part for the game's scripts. It builds the scenes and prefabs in code, plays
// the splash, runs frames and turns the commands typed on standard input into input.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Start must run before Run, because it registers the scene builders and fills the prefab root
/// that the later scene builds and commands depend on.
/// </summary>
public static class Host
{
    /// <summary>
    /// OnQuit sets this through Application.quitting, and Start clears it. Main's read loop checks
    /// it, and so does Wait, so a quit raised during a frame stops the waiting early and ends the
    /// loop once the current line has run.
    /// </summary>
    public static bool quit;
    /// <summary>
    /// This is the inactive root that BuildPrefabs makes. Prefab looks children up in it by name,
    /// so BuildPrefabs has to run before any BuildGame. Start does this by building prefabs before
    /// the first scene load.
    /// </summary>
    static Transform prefabs;

    /// <summary>
    /// dotnet run --project example [-- Android]
    /// </summary>
    public static void Main(string[] args)
    {
        // The first argument must be a RuntimePlatform name, such as Android. Any other value
        // throws here, before any input is read.
        Start(args.Length > 0 ? Enum.Parse<RuntimePlatform>(args[0]) : RuntimePlatform.WindowsEditor);
        string line;
        // The assignment runs only while quit is false, so the loop ends either when input ends
        // (ReadLine gives null) or after the command that led to a quit.
        while (!quit && (line = Console.ReadLine()) != null)
        {
            Run(line);
        }
        Console.WriteLine("Quit");
    }

    /// <summary>
    /// A new start: registers scenes and prefabs, loads Splash and plays it into Home.
    /// </summary>
    public static void Start(RuntimePlatform platform)
    {
        // Reset comes first, so objects, routines and registrations left from an earlier Start are
        // dropped. This lets Start be called more than once.
        Engine.Reset();
        Application.platform = platform;
        // OnQuit is removed before it is added, so repeated Starts never leave it subscribed
        // twice. Removing a handler that is not there does nothing.
        Application.quitting -= OnQuit;
        Application.quitting += OnQuit;
        quit = false;
        // These builders must be in place before a load is handled, because Engine.LoadScene looks
        // up builders[scene] at the end of a frame.
        SceneManager.builders["Splash"] = BuildSplash;
        SceneManager.builders["Home"] = BuildHome;
        SceneManager.builders["Game"] = BuildGame;
        // Build holds Awake and OnEnable back until BuildPrefabs returns. Because the root is then
        // inactive, Engine.Refresh never wakes the scripts under it, so the prefabs serve only as
        // sources to copy.
        Engine.Build(BuildPrefabs);
        SceneManager.LoadScene("Splash");
        // This runs round(1 / Time.deltaTime) frames, for example 50 when deltaTime is 0.02. The
        // splash scene's scripts therefore start and update before the completion message below.
        Wait(1);
        // As the splash animation's event would.
        Object.FindObjectOfType<SplashController>().gameObject.SendMessage("OnSplashComplete");
        // Home loads at the end of this frame and starts in the next.
        Engine.Step();
        Engine.Step();
    }

    static void OnQuit()
    {
        quit = true;
    }

    /// <summary>
    /// One command: wait SECONDS, down/up/press KEY, mic LEVEL, click OBJECT, type OBJECT TEXT,
    /// send OBJECT METHOD [VALUE], focus true|false, show.
    /// </summary>
    public static void Run(string line)
    {
        // Empty entries are dropped, so runs of spaces act as one. A blank line gives no words,
        // falls to the default case and prints the help.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A missing word throws IndexOutOfRangeException, a bad number throws FormatException and
        // an unknown object throws ArgumentException. Each is caught below and printed, so one bad
        // line never ends the read loop.
        try
        {
            switch (words.Length > 0 ? words[0] : "")
            {
                // InvariantCulture makes "0.5" parse with a dot whatever the machine's culture is.
                case "wait": Wait(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
                case "down": Input.Hold(Key(words[1])); break;
                case "up": Input.Release(Key(words[1])); break;
                // The key is held for exactly one Step and then released.
                case "press": Input.Hold(Key(words[1])); Engine.Step(); Input.Release(Key(words[1])); break;
                case "mic": Microphone.level = float.Parse(words[1], CultureInfo.InvariantCulture); break;
                // The click listeners are invoked directly. The Step that follows lets any Destroy
                // or scene load they queued take effect before the next command.
                case "click": Find(words[1]).GetComponent<Button>().onClick.Invoke(); Engine.Step(); break;
                case "type":
                    // The text is rejoined from the third word on, so it can contain spaces,
                    // though runs of spaces shrink to one. For example, "type Nickname  Ann  Lee"
                    // gives "Ann Lee", and "type Nickname" alone gives an empty string.
                    string text = string.Join(" ", words, 2, words.Length - 2);
                    InputField field = Find(words[1]).GetComponent<InputField>();
                    field.text = text;
                    // onEndEdit fires with the same text that was just set, as it would when an
                    // edit is finished.
                    field.onEndEdit.Invoke(text);
                    Engine.Step();
                    break;
                // VALUE arrives as a string, or as null when it is left out. Engine.Send converts
                // the string to the method's parameter type, so "3" reaches an int parameter as 3.
                // A null value makes the parameterless overload the one preferred.
                case "send": Find(words[1]).SendMessage(words[2], words.Length > 3 ? words[3] : null); Engine.Step(); break;
                // bool.Parse accepts true or false in any letter case. Broadcast reaches every
                // live script in every object, not just one object.
                case "focus": Engine.Broadcast("OnApplicationFocus", bool.Parse(words[1])); Engine.Step(); break;
                case "show": Show(); break;
                default: Console.WriteLine("Commands: wait SECONDS, down/up/press KEY, mic LEVEL, click OBJECT, type OBJECT TEXT, send OBJECT METHOD [VALUE], focus true|false, show"); break;
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("Can't run \"" + line + "\": " + e.Message);
        }
    }

    public static void Wait(float seconds)
    {
        // The seconds are turned into a frame count by rounding. For example, 0.5 / 0.02 gives 25
        // frames, while anything under half a frame, or a negative value, rounds to zero or below
        // and runs no frames.
        for (int frames = Mathf.RoundToInt(seconds / Time.deltaTime); frames > 0 && !quit; frames--)
        {
            Engine.Step();
        }
    }

    static KeyCode Key(string name)
    {
        // The name is matched without regard to case, so "space" and "Space" give the same
        // KeyCode. An unknown name throws, and Run catches it.
        return Enum.Parse<KeyCode>(name, true);
    }

    static GameObject Find(string name)
    {
        // The throw here replaces a null result with a readable message that Run prints, instead
        // of letting the callers' GetComponent fail.
        return GameObject.Find(name) ?? throw new ArgumentException("no active object " + name);
    }

    static void Show()
    {
        Console.WriteLine("Scene " + SceneManager.GetActiveScene().name + ", time " + Time.time.ToString("F2", CultureInfo.InvariantCulture));
        Player player = Object.FindObjectOfType<Player>();
        if (player != null)
        {
            Console.WriteLine("Player at " + player.transform.position);
        }
        foreach (Text text in Object.FindObjectsOfType<Text>())
        {
            Console.WriteLine("Text " + text.name + ": " + text.text);
        }
        foreach (Button button in Object.FindObjectsOfType<Button>())
        {
            // A Button is reported as hidden only when its world scale is exactly zero. A tiny
            // scale that is not zero still counts as shown.
            Console.WriteLine("Button " + button.name + (button.transform.lossyScale.Equals(Vector3.zero) ? " (hidden)" : ""));
        }
        foreach (InputField field in Object.FindObjectsOfType<InputField>())
        {
            Console.WriteLine("InputField " + field.name + ": " + field.text);
        }
    }

    /// <summary>
    /// With a null parent the object stays a root. Engine.LoadScene destroys only root objects that
    /// are not kept, and children go with their root.
    /// </summary>
    static GameObject Make(string name, Transform parent, params Type[] components)
    {
        var gameObject = new GameObject(name, components);
        if (parent != null)
        {
            gameObject.transform.SetParent(parent);
        }
        return gameObject;
    }

    static GameObject Prefab(string name)
    {
        return prefabs.Find(name).gameObject;
    }

    static void AddGameManager()
    {
        // Every scene builder calls this, so each scene gets its own GameManager with an
        // AudioSource and these three map colours.
        Make("GameManager", null, typeof(GameManager), typeof(AudioSource)).GetComponent<GameManager>().mapColors =
            new[] { new Color(0.9f, 0.4f, 0.3f, 1), new Color(0.3f, 0.7f, 0.4f, 1), new Color(0.3f, 0.5f, 0.9f, 1) };
    }

    static void BuildSplash()
    {
        AddGameManager();
        Make("Splash", null, typeof(SplashController));
    }

    static void BuildHome()
    {
        AddGameManager();
        Transform canvas = Make("Canvas", null, typeof(Canvas)).transform;
        // Each object is named after its script's class, such as PlayButton. That naming is what
        // lets the TaskButton lookup below find its object.
        foreach (Type button in new[] { typeof(PlayButton), typeof(QuitButton), typeof(RateButton), typeof(ShareButton), typeof(LeaderboardButton), typeof(TaskButton), typeof(DebugButton) })
        {
            Make(button.Name, canvas, typeof(Button), button);
        }
        // Since Build holds Awake back until the builder returns, these fields are already set
        // when the TaskButton script wakes.
        TaskButton task = GameObject.Find("TaskButton").GetComponent<TaskButton>();
        task.taskName = "reward";
        task.callback = "OnRewarded";
        Make("Logo", canvas, typeof(Button), typeof(ShowVersion));
        Make("Nickname", canvas, typeof(InputField), typeof(InputNickname));
        Make("BestText", canvas, typeof(Text), typeof(BestText));
        Make("CurrentText", canvas, typeof(Text), typeof(CurrentText));
        Make("TitleZH", canvas, typeof(Text), typeof(ActiveByLanguage)).GetComponent<ActiveByLanguage>().language = "zh";
        Make("TitleEN", canvas, typeof(Text), typeof(ActiveByLanguage)).GetComponent<ActiveByLanguage>().language = "en";
        Make("Runner", null, typeof(Animator), typeof(Animate));
    }

    static void BuildGame()
    {
        AddGameManager();
        Make("Main Camera", null, typeof(Camera)).transform.position = new Vector3(0, 0, -10);
        Make("GameController", null, typeof(GameController));
        GameObject player = Make("Player", null, typeof(Player), typeof(Rigidbody2D), typeof(CapsuleCollider2D), typeof(Animator),
            typeof(SpriteRenderer), typeof(TouchController), typeof(SoundController));
        // The capsule is 2 high and centred on y -0.5, so it spans -1.5 to 0.5. Its bottom
        // therefore rests on the ground tops at y -1.5.
        player.transform.position = new Vector3(0, -0.5f, 0);
        player.GetComponent<CapsuleCollider2D>().size = new Vector2(1, 2);
        player.GetComponent<Rigidbody2D>().gravityScale = 2;
        // This points at the object under the inactive prefab root, not at a copy of it.
        player.GetComponent<Player>().dieEffect = Prefab("DieEffect");
        // The first child, which the revive blink hides.
        Make("Effect", player.transform, typeof(SpriteRenderer));
        MapController maps = Make("MapController", null, typeof(MapController)).GetComponent<MapController>();
        // mapIndices and randomMinIndex refer to positions in this array: 0 is FlatTile, 1 is
        // PitTile and 2 is EnemyTile. So {0, 0} names two flat tiles.
        maps.mapPrefabs = new[] { Prefab("FlatTile"), Prefab("PitTile"), Prefab("EnemyTile") };
        maps.moveUnder = false;
        maps.moveUpper = false;
        maps.mapIndices = new List<int> { 0, 0 };
        maps.randomMinIndex = 1;
        // Both events are given empty objects here rather than being left null.
        maps.onCreateMap = new MapController.CreateMapEvent();
        maps.onRecycleMap = new MapController.RecycleMapEvent();
        // The inner Make builds the Canvas first, then the DistanceText is made under it.
        Make("DistanceText", Make("Canvas", null, typeof(Canvas)).transform, typeof(Text), typeof(DistanceText));
    }

    /// <summary>
    /// Kept under an inactive root that survives scene loads, and registered under "Prefabs".
    /// </summary>
    static void BuildPrefabs()
    {
        GameObject root = new GameObject("Prefabs");
        // Making the root inactive sets activeInHierarchy to false for every descendant. As a
        // result, none of the scripts under it get Awake, Start or Update.
        root.SetActive(false);
        // This keeps the root through scene loads, since LoadScene skips roots marked this way.
        Object.DontDestroyOnLoad(root);
        prefabs = root.transform;

        // Tiles 10 wide; ground blocks 1 high with their top at y -1.5. The pit is 3 wide.
        Tile("FlatTile", 0, 10);
        // The two blocks are centred at x -3.25 and 3.25 and are each 3.5 wide. They span -5 to
        // -1.5 and 1.5 to 5, which leaves a gap of 3 in the middle of the 10-wide tile.
        Tile("PitTile", -3.25f, 3.5f, 3.25f, 3.5f);
        // Tile returns the tile's transform, so the Enemy is made as a child of EnemyTile.
        GameObject enemy = Make("Enemy", Tile("EnemyTile", 0, 10), typeof(Enemy), typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(SpriteRenderer));
        enemy.layer = LayerMask.NameToLayer("Enemy");
        enemy.transform.localPosition = new Vector3(-2, -1, 0);
        enemy.GetComponent<Rigidbody2D>().isKinematic = true;
        enemy.GetComponent<Enemy>().speed = 2;
        enemy.GetComponent<Enemy>().targetX = 1;

        Make("DieEffect", prefabs, typeof(SpriteRenderer));

        RevivePanel revive = Make("RevivePanel", prefabs, typeof(RevivePanel)).GetComponent<RevivePanel>();
        Countdown countdown = Make("Countdown", revive.transform, typeof(Text), typeof(Countdown)).GetComponent<Countdown>();
        countdown.onFinish = new Countdown.FinishEvent();
        // The countdown finishing and the CancelButton both call OnCancel. When the panel is
        // cloned, Engine.Remap points both listeners at the cloned RevivePanel.
        countdown.onFinish.AddListener(revive.OnCancel);
        Make("ReviveButton", revive.transform, typeof(Button)).GetComponent<Button>().onClick.AddListener(revive.OnRevive);
        Make("CancelButton", revive.transform, typeof(Button)).GetComponent<Button>().onClick.AddListener(revive.OnCancel);

        Transform inner = Make("InnerPanel", Make("GameOverPanel", prefabs, typeof(Panel)).transform).transform;
        // NewRecord starts inactive inside the panel.
        Make("NewRecord", inner, typeof(Text)).SetActive(false);
        Make("ScoreText", inner, typeof(Text), typeof(ScoreText));
        Make("BestText", inner, typeof(Text), typeof(BestText));
        Make("ShareButton", inner, typeof(Button), typeof(ShareButton));

        // Only the root's direct children are registered. Nested objects such as Countdown, Enemy
        // or Block are registered only as part of their parent.
        for (int i = 0; i < prefabs.childCount; i++)
        {
            Resources.Register("Prefabs", prefabs.GetChild(i).gameObject);
        }
        // A blank placeholder clip for GameManager.PlaySound.
        Resources.Register("Sounds", AudioClip.Create("Click", 1, 1, 44100, false));
    }

    /// <summary>
    /// A tile with a ground block on layer Block for each (x, width) pair.
    /// </summary>
    static Transform Tile(string name, params float[] blocks)
    {
        GameObject tile = Make(name, prefabs, typeof(Map), typeof(ColorMap));
        // Every tile gets the same 10 by 10 size, whatever blocks it has.
        tile.GetComponent<Map>().width = 10;
        tile.GetComponent<Map>().height = 10;
        // The values are read in pairs of x and width, so an odd count would leave the last x
        // without a width. FlatTile's (0, 10) gives a single block from -5 to 5.
        for (int i = 0; i < blocks.Length; i += 2)
        {
            GameObject block = Make("Block", tile.transform, typeof(BoxCollider2D), typeof(SpriteRenderer));
            block.layer = LayerMask.NameToLayer("Block");
            // With a local y of -2 and a height of 1, each block's top is at y -1.5.
            block.transform.localPosition = new Vector3(blocks[i], -2, 0);
            block.GetComponent<BoxCollider2D>().size = new Vector2(blocks[i + 1], 1);
        }
        return tile.transform;
    }
}
