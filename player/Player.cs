// The player: does the engine's part in place of Unity. It builds the game's scenes from the scripts in src/,
// runs the frames of the stand-in engine, and takes a player's taps and button presses as typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Every member is static, like the stub engine it drives, so one game runs per process. Each scene
/// refills the button map as it is built.
/// </summary>
public static class Player
{
    // The current scene's buttons and the public methods they are wired to.
    static readonly Dictionary<string, Action> buttons = new Dictionary<string, Action>();

    public static void Main()
    {
        // Reads prefs from PlayerPrefs.txt in the working directory. Each input line is then one
        // command, until ReadLine returns null at end of input.
        Start("PlayerPrefs.txt");
        for (string line; (line = Console.ReadLine()) != null;)
            Run(line);
    }

    // Starts the game on StartGame, as a new run of the program does.
    public static void Start(string prefsFile)
    {
        PlayerPrefs.Load(prefsFile);
        // Cleared so that InitializeInstance, which only fills a null Instance, makes a fresh
        // platform with no stored scores for this start.
        PlayGamesPlatform.Instance = null;
        Scene("StartGame", StartGame);
        for (int n = 1; n <= 22; n++)
        {
            // Copied on each pass because a lambda captures the for variable itself, which reads
            // 23 once the loop ends. With the copy, scene "7" builds Level(7).
            int level = n;
            Scene("" + n, () => Level(level));
        }
        // Reset unloads the previous run's objects and zeroes the frame count. LoadScene only
        // queues StartGame. The single Frame swaps it in at its end and runs Start on its objects
        // before Status prints.
        Engine.Reset();
        SceneManager.LoadScene("StartGame");
        Engine.Frame();
        Status();
    }

    // tap, wait SECONDS or click BUTTON; anything else prints what it takes.
    public static void Run(string command)
    {
        // Empty entries are dropped, so several spaces between words still give the expected word
        // count.
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 1 && words[0] == "tap")
        {
            Input.tapped = true;
            Engine.Frame();
        }
        else if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds))
        {
            // A frame is 0.02 s, so the count is seconds / 0.02 rounded: wait 0.5 runs 25 frames
            // and wait 1.56 runs 78. Zero or negative seconds run no frame but still print the
            // status.
            for (int i = 0; i < Math.Round(seconds / Time.deltaTime); i++)
                Engine.Frame();
        }
        else if (words.Length == 2 && words[0] == "click" && buttons.TryGetValue(words[1], out Action press))
        {
            // The button's method runs between frames, as a UI click would. The following frame
            // lets any scene load or destroy it queued take effect.
            press();
            Engine.Frame();
        }
        else
        {
            // Bad commands, unknown buttons and unparsable numbers advance no frame and print no
            // status.
            Console.WriteLine("commands: tap, wait SECONDS, click BUTTON; buttons: " + string.Join(" ", buttons.Keys));
            return;
        }
        Status();
    }

    // The scene's name, every Text that shows, and the life icons that show.
    static void Status()
    {
        // Only enabled Texts on objects active in the hierarchy count, in creation order. Labels
        // under a hidden game-over canvas stay out until the canvas is shown.
        IEnumerable<string> texts = Engine.Active<Text>().Where(t => t.enabled).Select(t => t.text);
        // Each active IconPencil counts as one life. The start screen has none, so it reads lives
        // 0.
        int lives = UnityEngine.Object.FindObjectsOfType(typeof(IconPencil)).Length;
        Console.WriteLine("[" + Engine.scene + "] " + string.Join(" | ", texts.Append("lives " + lives)));
    }

    /// <summary>
    /// Registering wraps the builder, so loading a scene first forgets the last scene's buttons and
    /// then lists the new ones.
    /// </summary>
    static void Scene(string name, Action build) => SceneManager.scenes[name] = () =>
    {
        buttons.Clear();
        build();
        Console.WriteLine("buttons: " + string.Join(" ", buttons.Keys));
    };

    static void StartGame()
    {
        StartManager manager = new GameObject("StartManager").AddComponent<StartManager>();
        Services();
        buttons["play"] = manager.LoadLevel;
        buttons["rate"] = manager.RateApp;
        buttons["leaderboard"] = manager.OnLeaderboardShow;
        // Three buttons, pencil0 to pencil2, each bound to the SelectPencil whose i matches.
        for (int i = 0; i < 3; i++)
        {
            SelectPencil pencil = new GameObject("Pencil" + i).AddComponent<SelectPencil>();
            pencil.i = i;
            buttons["pencil" + i] = pencil.UpdatePencil;
        }
    }

    static void Level(int n)
    {
        GameManager manager = new GameObject("GameManager").AddComponent<GameManager>();
        // The scene number becomes checkLevel, so scene "5" plays level 5.
        manager.checkLevel = n;
        manager.textScore = Label("Score", null);
        manager.textStage = Label("Stage", null);
        // Both game-over canvases start inactive, which also keeps their child labels out of
        // Status until one is activated.
        manager.canvasGameOver = Hidden("CanvasGameOver");
        manager.textScoreOver = Label("ScoreOver", manager.canvasGameOver);
        manager.textBest = Label("Best", manager.canvasGameOver);
        manager.textStageOver = Label("StageOver", manager.canvasGameOver);
        manager.canvasGameOver2 = Hidden("CanvasGameOver2");
        manager.textScoreOver2 = Label("ScoreOver2", manager.canvasGameOver2);
        manager.textBest2 = Label("Best2", manager.canvasGameOver2);
        manager.textStageOver2 = Label("StageOver2", manager.canvasGameOver2);
        manager.tapToShoot = Hidden("TapToShoot");
        manager.tapToShoot.AddComponent<TapToShoot>();
        manager.tapToShoot.AddComponent<Text>().text = "TAP TO SHOOT";
        Services();

        var icons = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            icons[i] = new GameObject("IconPencil" + i);
            icons[i].AddComponent<IconPencil>();
        }
        // A 20-wide floor at y -5, given the three life icons and the manager's object.
        Floor floor = Body("Floor", 0, -5, 20, 1).AddComponent<Floor>();
        floor.iconPencil = icons;
        floor.gameManager = manager.gameObject;

        // The pen is built outside the scene and handed to SpawnPens as a prefab. Instantiate
        // remaps fields that point into the original, so root and target must point at the pen's
        // own objects to follow each copy.
        GameObject pen = Body("Pen", 0, 0, 0.2f, 1, false);
        pen.tag = "Player";
        pen.AddComponent<Rigidbody2D>();
        ShootPen shoot = pen.AddComponent<ShootPen>();
        shoot.speed = 10;
        shoot.root = pen;
        // The parent is set before the position, so the world point (0, -1) becomes a local offset
        // one unit below the pen. The throw's direction follows this offset.
        shoot.target = new GameObject("Target", false).transform;
        shoot.target.parent = pen.transform;
        shoot.target.position = new Vector2(0, -1);
        // Levels 1 to 5 swing with RotationPen, 6 and above with Test, both with angleMax 45 and
        // speed 2.
        if (n < 6)
        {
            RotationPen swing = pen.AddComponent<RotationPen>();
            swing.angleMax = 45;
            swing.speed = 2;
        }
        else
        {
            Test swing = pen.AddComponent<Test>();
            swing.angleMax = 45;
            swing.speed = 2;
        }
        // Width 0 gives SpawnPens no collider, so it never takes part in triggers.
        SpawnPens spawn = Body("SpawnPens", 0, 4, 0, 0).AddComponent<SpawnPens>();
        spawn.playerPrefab = pen;

        // One particle prefab with a 0.5 s life serves every balloon and the rising balloon.
        GameObject pop = Particles(0.5f);
        // Takes the first min(n, 3) positions. Level 1 has one balloon at x 0, level 2 adds -2,
        // and level 3 and up also add 2.
        foreach (int x in new[] { 0, -2, 2 }.Take(Math.Min(n, 3)))
        {
            GameObject balloon = Body("Balloon", x, 0, 1, 1);
            balloon.tag = "balloon";
            Balloons balloons = balloon.AddComponent<Balloons>();
            balloons.point = 10;
            balloons.particleBalloons = pop;
            // From level 6 each balloon also moves sideways, starting from its own x.
            if (n >= 6)
            {
                HorizontalScript sideways = balloon.AddComponent<HorizontalScript>();
                sideways.initalPositionX = x;
                sideways.rangeMax = 1;
                sideways.speed = 1;
                sideways.direction = 1;
            }
        }
        // Level 2 and up add a bomb at (-1, -2) with its own 1 s particles.
        if (n >= 2)
            Body("Bomb", -1, -2, 1, 1).AddComponent<BoomScript>().particleBoom = Particles(1);
        // Level 4 and up add a rising balloon at (3, -5).
        if (n >= 4)
        {
            MoveBalloons rising = Body("MoveBalloons", 3, -5, 1, 1).AddComponent<MoveBalloons>();
            rising.speed = 1;
            rising.particleBalloons = pop;
        }
        // Rate and leaderboard are bound again here, since loading the scene cleared the start
        // screen's bindings.
        buttons["retry"] = manager.LoadCurrentLevel;
        buttons["home"] = manager.Home;
        buttons["rate"] = manager.RateApp;
        buttons["more"] = manager.OpenApp;
        buttons["leaderboard"] = manager.OnLeaderboardShow;
    }

    // What both kinds of scene hold: the sounds and the banner.
    static void Services()
    {
        var sound = new GameObject("SoundController");
        sound.AddComponent<AudioSource>();
        SoundController controller = sound.AddComponent<SoundController>();
        // Each clip is named after its soundGame member, so PlayOneShot prints lines such as
        // "sound swipe".
        controller.soundBalloons = new AudioClip { name = "" + soundGame.balloons };
        controller.soundBoom = new AudioClip { name = "" + soundGame.boom };
        controller.soundNext = new AudioClip { name = "" + soundGame.next };
        controller.soundEndarrow = new AudioClip { name = "" + soundGame.endArrow };
        controller.soundSwipe = new AudioClip { name = "" + soundGame.swipe };
        new GameObject("AdmobScript").AddComponent<AdmobScript>();
    }

    static Text Label(string name, GameObject parent)
    {
        var label = new GameObject(name);
        label.transform.parent = parent?.transform;
        return label.AddComponent<Text>();
    }

    static GameObject Hidden(string name)
    {
        var hidden = new GameObject(name);
        hidden.SetActive(false);
        return hidden;
    }

    // An object at (x, y) with a box of width × height, or none when both are 0.
    static GameObject Body(string name, float x, float y, float width, float height, bool inScene = true)
    {
        var body = new GameObject(name, inScene);
        body.transform.position = new Vector2(x, y);
        if (width > 0)
            body.AddComponent<Collider2D>().size = new Vector2(width, height);
        return body;
    }

    static GameObject Particles(float lifeTime)
    {
        var particles = new GameObject("Particles", false);
        particles.AddComponent<ParticleLifeManager>().lifeTime = lifeTime;
        return particles;
    }
}
