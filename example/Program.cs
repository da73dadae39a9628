// The example plays the host's part: it builds the menu (scene 0) and the game (scene 1) from the
// project's classes with the values the inspector would hold, wires the buttons as the inspector
// would, and plays a script of touches and clicks from standard input on the stand-in's time.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>Stands for the animation clip of the loss states: it shows the lose panel.</summary>
public class ShowPanel : StateMachineBehaviour {
    public GameObject panel;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        panel.SetActive(true);
    }
}

public static class Host {
    public static int scene;
    public static PlayerManager player;
    static RectTransform indicator;
    static int nextStatus = 1;

    static readonly Dictionary<string, Action<UserInterface>> clicks = new Dictionary<string, Action<UserInterface>> {
        ["RestartButton"] = ui => ui.LoadScene(1),
        ["MenuButton"] = ui => ui.LoadScene(0),
        ["PauseButton"] = ui => {
            ui.StopScene(0);
            Named("PausePanel").SetActive(true);
        },
        ["ResumeButton"] = ui => {
            ui.StopScene(1);
            ui.transform.parent.gameObject.SetActive(false);
        },
        ["RateButton"] = ui => ui.LoadAppHomePage(),
        ["ExitButton"] = ui => ui.Exit(),
        ["PlayButton"] = ui => ui.GetComponent<Animator>().SetTrigger("Play"),
    };

    /// <summary>An object of the scene by name, shown or hidden.</summary>
    public static GameObject Named(string name) => Engine.objects.FirstOrDefault(o => o.name == name);

    public static void Register() {
        SceneManager.scenes[0] = Menu;
        SceneManager.scenes[1] = Game;
    }

    public static void Click(string name) {
        Engine.Print("> click " + name);
        var go = Named(name);
        var toggle = go?.GetComponent<Toggle>();
        if (go == null || !go.activeInHierarchy || !toggle && !clicks.ContainsKey(name)) {
            Engine.Print(name + " is not a button or toggle that is shown");
            return;
        }
        go.GetComponent<AudioClipPlayer>().AudioClipPlay();
        if (toggle) toggle.isOn = !toggle.isOn;
        else clicks[name](go.GetComponent<UserInterface>());
    }

    public static void Touch(string button, float hold) {
        Engine.Print($"> touch {button} {hold}");
        var pad = GameObject.Find(char.ToUpper(button[0]) + button.Substring(1) + "Button")?.GetComponent<GUITexture>();
        if (pad) Engine.Touch(pad.pixelInset.center, hold);
    }

    public static void Main() {
        UnityEngine.Random.InitState(2026);
        Register();
        SceneManager.LoadScene(0);
        var last = 0.0;
        string line;
        while ((line = Console.ReadLine()) != null) {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length < 3 || !double.TryParse(words[0], NumberStyles.Float, CultureInfo.InvariantCulture, out var time)) continue;
            last = time;
            RunUntil(time);
            if (Engine.quit) return;
            if (words[1] == "touch") Touch(words[2], words.Length > 3 ? float.Parse(words[3], CultureInfo.InvariantCulture) : 0);
            else Click(words[2]);
        }
        RunUntil(last + 5);
    }

    static void RunUntil(double time) {
        while (!Engine.quit && Engine.realTime < time - 1e-9) {
            Engine.Frame();
            if (Engine.realTime < nextStatus - 1e-9) continue;
            nextStatus++;
            if (scene == 0) Engine.Print("status: scene 0, menu");
            else Engine.Print($"status: scene 1, player x {player.transform.position.x - Camera.main.transform.position.x:F2}, shade {player.alpha:F3}, " +
                $"indicator x {indicator.localPosition.x:F0}, stage {player.stageManager.stageColorFlag}, points {player.points}");
        }
    }

    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0) {
        var go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static GameObject Shape(string name, float width, float height, bool trigger, Transform parent = null, float x = 0, float y = 0) {
        var go = Make(name, parent, x, y);
        go.tag = name;
        var collider = go.AddComponent<Collider2D>();
        collider.size = new Vector2(width, height);
        collider.isTrigger = trigger;
        go.AddComponent<SpriteRenderer>();
        return go;
    }

    static void Clip(GameObject go, string sound) {
        var clip = go.AddComponent<AudioClipPlayer>();
        clip.audioOnjectName = sound;
        clip.audioObject = new AudioSource[1];
    }

    static GameObject Button(string name, Transform parent = null) {
        var go = Make(name, parent);
        go.AddComponent<UserInterface>();
        Clip(go, "ClickSound");
        return go;
    }

    static Toggle MakeToggle(string name, Transform parent = null) {
        var go = Make(name, parent);
        Clip(go, "ClickSound");
        return go.AddComponent<Toggle>();
    }

    static Text Label(string name) => Make(name).AddComponent<Text>();

    static void Sounds() {
        var sounds = Make("Sounds");
        sounds.AddComponent<AudioSource>();
        foreach (var name in new[] { "ClickSound", "PickupSound", "HitSound", "LevelUpSound", "SwitchColorSound", "DefeatSound" }) {
            Make(name, sounds.transform).AddComponent<AudioSource>();
        }
    }

    static void Menu() {
        scene = 0;
        var music = Make("Music");
        music.tag = "Music";
        music.AddComponent<Soundtrack>().audioObjectName = "Music";
        music.AddComponent<AudioSource>().playOnAwake = true;
        Sounds();
        Label("ValueOfPointsText").gameObject.AddComponent<UserInterface>();
        Button("PlayButton").AddComponent<Animator>().states["Play"] = new StateMachineBehaviour[] { new LoadScene { sceneIndex = 1 } };
        Button("RateButton");
        Button("ExitButton");
        var musicToggle = MakeToggle("MusicToggle");
        var musicActivator = musicToggle.gameObject.AddComponent<MusicToggleActivator>();
        musicToggle.onValueChanged = on => musicActivator.SetMusic();
        var soundsToggle = MakeToggle("SoundsToggle");
        var soundsActivator = soundsToggle.gameObject.AddComponent<SoundsToggleActivator>();
        soundsToggle.onValueChanged = on => soundsActivator.SetSounds();
    }

    static void Game() {
        scene = 1;
        Sounds();
        var camera = Make("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<Rigidbody2D>().gravityScale = 0;
        var cameraManager = camera.AddComponent<CameraManager>();
        typeof(CameraManager).GetField("speed", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(cameraManager, 6f);
        var stage = camera.AddComponent<StageManager>();
        stage.difficultUpTime = 10;
        Clip(camera, "LevelUpSound");
        Shape("Boundary", 1, 30, true, camera.transform, -28).AddComponent<BoundaryManager>();
        var scroller = Make("Background", camera.transform).AddComponent<BackgroundScroller>();
        scroller.material = new Material();
        scroller.scrollSpeed = 0.1f;
        foreach (var x in new[] { 0f, 8f }) {
            var floor = Shape("Floor", 1, 1, false, null, x, -4);
            floor.transform.localScale = new Vector3(36, 1, 1);
            var floorManager = floor.AddComponent<FloorManager>();
            floorManager.camera = camera;
            floorManager.yPosition = -4;
        }

        var ball = Shape("Ball", 1, 1, false);
        ball.AddComponent<Rigidbody2D>();
        var ballManager = ball.AddComponent<BallManager>();
        ballManager.angularSpeed = 200;
        ballManager.jumpForceModule = 5;
        ballManager.alphasArray = new[] { 0.2f, 0.8f };
        ballManager.difficultUpTime = 10;
        var box = Shape("Box", 1, 2, true);
        box.AddComponent<BoxManager>().difficultUpTime = 10;
        var ramp = Shape("Ramp", 1, 1, false);
        ramp.AddComponent<RampManager>().difficultUpTime = 10;
        var coin = Shape("Coin", 0.5f, 0.5f, true);
        coin.AddComponent<CoinManager>().rotateSpeed = 180;
        Clip(coin, "PickupSound");
        var hit = Make("HitEffect");
        hit.AddComponent<ParticleSystem>();
        var lose = Make("LoseEffect");
        lose.AddComponent<ParticleSystem>();
        var prefabs = new List<GameObject> { ball, box, ramp, coin, hit, lose };
        foreach (var shade in new[] { "BlackSphere", "WhiteSphere" }) {
            var parent = Make(shade);
            parent.AddComponent<Rigidbody2D>().gravityScale = 0;
            var sphere = Shape("Sphere", 1, 1, true, parent.transform).AddComponent<SpheresManager>();
            sphere.gameObject.tag = shade;
            sphere.parentObject = parent;
            sphere.rotateSpeed = 90;
            sphere.destroyTime = 20;
            sphere.difficultUpTime = 10;
            prefabs.Add(parent);
        }
        prefabs.ForEach(Engine.Prefab);
        var generators = new (GameObject prefab, float start, float period, float[] rows)[] {
            (ball, 2, 4, new[] { -1f, 0f }), (box, 6, 9, new[] { -2.5f }), (ramp, 9, 11, new[] { -2.9f }),
            (prefabs[6], 5, 12, new[] { -2.6f, -1.4f }), (prefabs[7], 11, 12, new[] { -2.6f, -1.4f }), (coin, 3, 5, null)
        };
        foreach (var (prefab, start, period, rows) in generators) {
            var generatorObject = Make(prefab.name + "Generator");
            var generator = rows == null ? generatorObject.AddComponent<CoinGenerator>() : generatorObject.AddComponent<ObjectsGenerator>();
            generator.spawnedObject = prefab;
            generator.camera = camera;
            generator.spawnStartTime = start;
            generator.spawnPeriodTime = period;
            generator.yPositions = rows;
            if (generator is CoinGenerator coins) {
                coins.yMinSpawnPosition = -3;
                coins.yMaxSpawnPosition = -1;
            }
            if (prefab == ball) {
                generator.difficultFuncOn = true;
                generator.difficultStartTime = 10;
                generator.difficultPeriodTime = 10;
                generator.maxDifficultValue = 2;
            }
        }

        var playerObject = Shape("Player", 1, 1, false, null, -5, -3);
        playerObject.AddComponent<Rigidbody2D>().gravityScale = 5;
        Clip(playerObject, "HitSound");
        player = playerObject.AddComponent<PlayerManager>();
        player.stageManager = stage;
        player.camera = camera;
        player.angularSpeed = 451.95f;
        player.alpha = 0.5f;
        player.effect = hit;
        player.playerLoseEffect = lose;
        stage.playerManager = player;
        stage.pointsText = Label("PointsText");
        stage.levelText = Label("LevelText");
        stage.levelText.gameObject.AddComponent<Animator>();
        stage.completeText = Label("CompleteText");
        stage.completeText.gameObject.AddComponent<Animator>();
        player.earnedPointsText = Label("EarnedPointsText").gameObject;
        player.earnedPointsText.AddComponent<UserInterface>();
        player.earnedPointsText.SetActive(false);
        var indicatorObject = Make("AlphaIndicator");
        indicator = indicatorObject.AddComponent<RectTransform>();
        indicatorObject.AddComponent<AlphaIndicator>().playerManager = player;

        var touch = Make("TouchButtons").AddComponent<TouchButtonsManager>();
        touch.playerManager = player;
        var pads = new[] { ("LeftButton", 0f), ("RightButton", 220f), ("JumpButton", 1080f) }.Select(p => {
            var pad = Make(p.Item1).AddComponent<GUITexture>();
            pad.pixelInset = new Rect(p.Item2, 0, 200, 200);
            return pad;
        }).ToArray();
        (touch.leftButton, touch.rightButton, touch.jumpButton) = (pads[0], pads[1], pads[2]);

        player.pauseButton = Button("PauseButton");
        var panel = Make("PausePanel");
        Button("ResumeButton", panel.transform);
        foreach (var (name, source) in new[] { ("MusicToggle", "Music"), ("SoundToggle", "Sounds") }) {
            var toggle = MakeToggle(name, panel.transform);
            var audioManager = toggle.gameObject.AddComponent<AudioManager>();
            audioManager.audioObjectName = source;
            toggle.onValueChanged = on => audioManager.SetVolume();
        }
        panel.SetActive(false);
        var gameOver = Make("GameOver");
        player.animator = gameOver.AddComponent<Animator>();
        var losePanel = Make("LosePanel", gameOver.transform);
        Button("RestartButton", losePanel.transform);
        Button("MenuButton", losePanel.transform);
        losePanel.SetActive(false);
        player.animator.states["LoseTrigger"] = new StateMachineBehaviour[] { new ShowPanel { panel = losePanel } };
        player.animator.states["AdTrigger"] = new StateMachineBehaviour[] { new ShowPanel { panel = losePanel }, new AdShower() };
    }
}
