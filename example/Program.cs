/*
 * Runs the level from standard input. Main calls Start, which resets the static engine state,
 * registers BuildLevel as build index 0 and runs one frame; the level is built at the end of that
 * frame. Main then passes each line to Run and prints what it returns. Run turns a command into
 * Input state, a slider value or a pause menu call, runs the frames the command needs and answers
 * with Status. Run and Status reach objects by the names BuildLevel gives them, through
 * GameObject.Find, which sees only active objects.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Does the editor's part: builds the level as the scene and inspector would, runs the player loop
/// at 50 frames a second and plays it from typed commands, one a line.
/// </summary>
public static class Program
{
    /// <summary>
    /// Layer of every interactable. The player's mask 1 &lt;&lt; 8 = 256 selects it, because
    /// OverlapCircle tests the bit of each collider's layer against the mask.
    /// </summary>
    const int Interactables = 8;

    public static void Main(string[] args)
    {
        // Application.Quit raises quitting, which sets this flag. The loop tests it before
        // reading, so no line after the one that quit is read, but that line's status is still
        // printed.
        bool quit = false;
        Application.quitting += () => quit = true;
        Start(args.Contains("--dev"));
        string line;
        while (!quit && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Run(line));
        }
    }

    /// <summary>
    /// Starts as a new process would: puts the level into the build list as build index 0 and loads it
    /// at the end of one empty frame; --dev ticks Music.DevMode.
    /// </summary>
    public static void Start(bool dev)
    {
        // PauseMenu.GameIsPaused and the engine's Time, Input and scene lists are static. Without
        // these resets, a second Start in one process would carry over a pause, a changed
        // timeScale, held axes or an earlier build list.
        PauseMenu.GameIsPaused = false;
        Time.timeScale = 1f;
        Input.axes.Clear();
        SceneManager.scenes.Clear();
        SceneManager.scenes.Add(() => BuildLevel(dev));
        // LoadScene only marks index 0 as pending, so the frame below still runs whatever scene is
        // loaded. At the end of that frame LoadPending clears the scene, sets timeSinceLevelLoad
        // to 0 and calls BuildLevel, and the new scripts get Start on the next frame.
        SceneManager.LoadScene(0);
        PlayerLoop.Frame();
    }

    /// <summary>
    /// Runs one command and returns the status line after it, or a line saying it was skipped.
    /// </summary>
    public static string Run(string command)
    {
        // Empty entries are dropped, so extra spaces between words are allowed. The two click
        // commands compare the whole raw line, so they must be typed exactly.
        var words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var menu = Find<PauseMenu>("Pause Menu");
        if (words.Length == 3 && words[0] == "hold" && (words[1] == "Horizontal" || words[1] == "Vertical") && float.TryParse(words[2], out float axis))
        {
            Input.axes[words[1]] = axis;
        }
        else if (words.Length == 2 && words[0] == "press")
        {
            // The name is down for this one frame only, so GetButtonDown and GetKeyDown each see
            // it once. A KeyCode name such as Escape or Alpha1 acts as that key.
            Input.down.Add(words[1]);
            PlayerLoop.Frame();
            Input.down.Clear();
        }
        else if (words.Length == 2 && words[0] == "wait" && int.TryParse(words[1], out int frames))
        {
            // Each frame is 0.02 s of game time at timeScale 1, so wait 50 is one second. A count
            // of 0 or less runs no frame.
            for (int i = 0; i < frames; i++)
            {
                PlayerLoop.Frame();
            }
        }
        else if (words.Length == 3 && words[0] == "slider" && (words[1] == "Music" || words[1] == "Sfx") && float.TryParse(words[2], out float volume))
        {
            (words[1] == "Music" ? menu.MusicSlider : menu.SfxSlider).value = volume;
            PlayerLoop.Frame();
        }
        else if (command == "click Resume")
        {
            menu.Resume();
            PlayerLoop.Frame();
        }
        else if (command == "click Quit")
        {
            menu.QuitGame();
        }
        else
        {
            // Anything else, including a bad number or a wrong word count, runs no frame and
            // changes nothing.
            return "unknown command, skipped: " + command;
        }
        return Status();
    }

    /// <summary>
    /// Writes key=value pairs joined by single spaces; the tests split them on spaces and '='. The
    /// door is read through its field rather than Find, because Find skips the shut, inactive door.
    /// The sfx value is read from the first active AudioSFX object, which is Death Sound in this
    /// build.
    /// </summary>
    public static string Status()
    {
        var player = Find<Player>("Player");
        var level = Find<LevelController>("Level Controller");
        var turrets = Find<TurretSwitch>("Turret Switch");
        var music = Find<AudioSource>("InGame Music");
        var rewind = Find<RewindBar>("Rewind Bar").slider;
        var cube = GameObject.Find("Cube").transform.position;
        // Turret states follow the order of turretArray, with the x = 5 turret first. The prefab
        // is out of the scene, so it is never counted among the projectiles.
        return $"t={Time.timeSinceLevelLoad:0.00} pos={player.rb.position.x:0.00},{player.rb.position.y:0.00}"
            + $" health={Find<HealthBar>("Health Bar").slider.value:0.00} oxygen={Find<OxygenBar>("Oxygen Bar").slider.value:0.00}"
            + $" period={(level.presentTime ? "present" : "past")} rewind={rewind.value:0.00}/{rewind.maxValue:0.00}"
            + $" paused={PauseMenu.GameIsPaused} dead={player.playerDead}"
            + $" turrets={string.Join(",", turrets.turretArray.Select(t => OnOff(t.GetComponent<Turret>().active)))}"
            + $" projectiles={GameObject.FindGameObjectsWithTag("Turret Projectile").Length} switch={OnOff(turrets.active)}"
            + $" symbol={level.symbols[0].currentSymbol} solved={level.symbols[0].solved} lever={OnOff(level.levers[0].on)}"
            + $" door={(level.door.active ? "open" : "shut")} cube={cube.x:0.00},{cube.y:0.00} dragging={player.draggingCube}"
            + $" music={music.volume:0.00} sfx={GameObject.FindGameObjectsWithTag("AudioSFX")[0].GetComponent<AudioSource>().volume:0.00}"
            + $" playing={music.isPlaying}";
    }

    static string OnOff(bool on) => on ? "on" : "off";

    static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    /// <summary>
    /// The GameObject constructor adds the object to PlayerLoop.scene, so every object made here is
    /// live at once, always with z = 0.
    /// </summary>
    static GameObject Make(string name, float x = 0f, float y = 0f, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        go.transform.position = new Vector3(x, y, 0f);
        return go;
    }

    /// <summary>
    /// An object on the interactables' layer, tagged with its name, with a collider of radius 0.5.
    /// </summary>
    static GameObject Interactable(string name, float x, float y)
    {
        // The tag repeats the name, and layer 8 puts the object in the player's interact mask. The
        // collider keeps its default radius of 0.5.
        var go = Make(name, x, y, name);
        go.layer = Interactables;
        go.AddComponent<Collider2D>();
        return go;
    }

    static AudioSource Sfx(string name) => Make(name, tag: "AudioSFX").AddComponent<AudioSource>();

    static void BuildLevel(bool dev)
    {
        var go = Make("Player");
        go.AddComponent<Collider2D>();
        var player = go.AddComponent<Player>();
        player.rb = go.AddComponent<Rigidbody2D>();
        player.animator = go.AddComponent<Animator>();
        go.AddComponent<DeathClip>();
        // The interaction circle is centred on the player's own transform. With a range of 0.5 and
        // an interactable radius of 0.5, Collider2D.Overlaps matches a centre less than 0.5 + 0.5
        // = 1 unit away.
        player.originalInteractPos = go.transform;
        player.interactRange = 0.5f;
        player.InteractableLayer = 1 << Interactables;
        player.OxygenDecreasing = true;
        player.OxygenRapidLossMultiplier = 2f;
        player.deathSound = Sfx("Death Sound");
        player.pickUpSound = Sfx("Pick Up Sound");

        go = Make("Health Bar");
        go.AddComponent<HealthBar>().slider = go.AddComponent<Slider>();
        go = Make("Oxygen Bar");
        go.AddComponent<OxygenBar>().slider = go.AddComponent<Slider>();
        go = Make("Rewind Bar");
        go.AddComponent<RewindBar>().slider = go.AddComponent<Slider>();

        go = Make("InGame Music", tag: "Music");
        go.AddComponent<Music>().DevMode = dev;
        var music = go.AddComponent<AudioSource>();
        music.Play();
        Make("Music Controller").AddComponent<MusicController>().music = music;

        var level = Make("Level Controller").AddComponent<LevelController>();
        level.presentLevel = Make("Present");
        level.pastLevel = Make("Past");
        level.pastLevel.SetActive(false);
        level.door = Make("Door");
        level.door.SetActive(false);

        var menu = Make("Pause Menu").AddComponent<PauseMenu>();
        menu.pauseMenuUI = Make("Pause Menu UI");
        menu.MusicSlider = Make("Music Slider").AddComponent<Slider>();
        menu.SfxSlider = Make("Sfx Slider").AddComponent<Slider>();

        level.levers = new[] { Interactable("Lever", 1.5f, 0f).AddComponent<Lever>() };
        go = Interactable("Symbol", -1.5f, 0f);
        go.AddComponent<SpriteRenderer>();
        var symbol = go.AddComponent<Symbol>();
        symbol.SymbolArray = new[] { new Sprite(), new Sprite(), new Sprite(), new Sprite() };
        symbol.correctSymbol = 2;
        level.symbols = new[] { symbol };

        var prefab = Make("Projectile", tag: "Turret Projectile");
        // Taken out of the scene, the prefab gets no Start, Update or collisions and is not found.
        // Instantiate copies its components back into the scene, and returns the copy's
        // Rigidbody2D.
        PlayerLoop.scene.Remove(prefab);
        prefab.AddComponent<Collider2D>().radius = 0.1f;
        prefab.AddComponent<Projectile>();
        var projectile = prefab.AddComponent<Rigidbody2D>();
        // Builds turrets at (5, 5) and (-5, 5). ToArray runs the Select once here; a lazy sequence
        // would build new turrets each time it was enumerated.
        var turrets = new[] { 5f, -5f }.Select(x =>
        {
            var turret = Make("Turret", x, 5f).AddComponent<Turret>();
            turret.activeTurret = Make("Active Turret", x, 5f);
            turret.ProjectilePrefab = projectile;
            turret.speed = 8f;
            turret.fireSound = Sfx("Fire Sound");
            return turret.gameObject;
        }).ToArray();

        go = Interactable("Turret Switch", 0f, 1.5f);
        go.AddComponent<SpriteRenderer>();
        var turretSwitch = go.AddComponent<TurretSwitch>();
        turretSwitch.turretArray = turrets;
        turretSwitch.turretSwitchOff = Make("Turret Switch Off");
        turretSwitch.turretSwitchOff.AddComponent<SpriteRenderer>();
        turretSwitch.active = true;

        go = Interactable("Cube", 0f, -1.5f);
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<Cube>().dragSound = Sfx("Drag Sound");
        Interactable("Health Pack", 3f, 0f);
        Interactable("Oxygen Pack", -3f, 0f);
    }
}
