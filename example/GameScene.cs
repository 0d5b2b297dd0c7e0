/*
 * Builds the Game scene in code and wires each script's fields by hand. Each button word is stored
 * in Buttons with its object and the method its click calls, so Program can look clicks up by
 * word. Build runs while the loop is loading, so no behaviour wakes until Load wakes the root
 * objects afterwards. Pages are hidden before that, so the scripts under them wake only once a
 * page is shown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds in code the scene that the scripts expect, its fields set as the Inspector would, and
/// keeps each button's word with its object and its click.
/// </summary>
public static class GameScene
{
    public const string Name = "Game";
    /// <summary>
    /// Sets the width of the platform prefabs' sprite and box and of the white platform sprite; the
    /// generator sits at 5 - 3/2 = 3.5, so a 3-wide box centred there ends at x = 5, the right edge
    /// of the 10-wide start ground centred on 0.
    /// </summary>
    public const float PlatformWidth = 3;

    public static readonly Dictionary<string, (GameObject button, Action click)> Buttons = new Dictionary<string, (GameObject, Action)>();

    /// <summary>
    /// Must run before a LoadScene of Name takes effect, since Load looks the builder up by scene
    /// name in the loop's dictionary.
    /// </summary>
    public static void Register() => PlayerLoop.Register(Name, Build);

    /// <summary>
    /// The platforms in the scene from left to right.
    /// </summary>
    public static List<Collider2D> Platforms() => PlayerLoop.Objects
        .Where(go => go.activeInHierarchy && go.GetComponent<PlatformDestroyer>() != null)
        .Select(go => go.GetComponent<Collider2D>()).OrderBy(c => c.transform.position.x).ToList();

    private static void Build()
    {
        // A reload rebuilds the scene, so entries pointing at the last build's destroyed objects
        // are dropped before new ones are added; a word added twice keeps its last entry.
        Buttons.Clear();
        GameManager gm = Make("GameManager").AddComponent<GameManager>();

        GameObject ground = Make("StartPlatform", null, 0, -1);
        ground.AddComponent<SpriteRenderer>().sprite = Blank(10);
        // Left solid, so Move stops a falling body on its top; the coloured platforms are triggers
        // and never hold the ball up.
        ground.AddComponent<Collider2D>().size = new Vector2(10, 1);

        // The ball's default 1 by 1 box has its bottom at -0.4, above the ground's top at -1 + 0.5
        // = -0.5, so the first physics steps let it fall and then set it on the ground at y = 0.
        GameObject ball = Make("Chameleon", null, 0, 0.1f);
        PlayerController pc = ball.AddComponent<PlayerController>();
        pc.rb = ball.AddComponent<Rigidbody2D>();
        pc.sr = ball.AddComponent<SpriteRenderer>();
        // Move skips a body whose object has no Collider2D, so without this box the ball would
        // neither fall nor report triggers.
        ball.AddComponent<Collider2D>();
        pc.rotateSpeed = 5;
        (pc.blueForm, pc.greenForm, pc.yellowForm, pc.magentaForm, pc.purpleForm) = (Blank(1), Blank(1), Blank(1), Blank(1), Blank(1));
        pc.whitePlatform = Blank(PlatformWidth);
        (pc.blue, pc.green, pc.yellow, pc.magenta, pc.purple) = (new Color(0, 0, 1), new Color(0, 1, 0), new Color(1, 1, 0), new Color(1, 0, 1), new Color(0.5f, 0, 0.5f));
        pc.starParticle = Particle("StarParticle");
        pc.dieParticle = Particle("DieParticle");
        gm.playerControllerScript = pc;

        // The camera runs 5 ahead of the ball; its children ride with it.
        GameObject camera = Make("Main Camera", null, 5, 0);
        camera.AddComponent<CameraController>().player = ball.transform;
        // Make sets the parent before the position, so 15 is an offset from the camera and the
        // point sits at world x 20 while the camera is at 5.
        Transform generationPoint = Make("PlatformGenerationPoint", camera.transform, 15).transform;
        Make("PlatformDestructionPoint", camera.transform, -15);

        PlatformGenerator generator = Make("PlatformGenerator", null, 5 - PlatformWidth / 2, -1).AddComponent<PlatformGenerator>();
        // Each colour becomes a prefab named by the colour plus Platform and tagged with the
        // colour; prefabs stay out of the scene, so only copies made by Instantiate appear in
        // Platforms().
        generator.thePlatforms = new[] { "Blue", "Green", "Yellow", "Magenta", "Purple" }.Select(Platform).ToArray();
        generator.thePlatform = generator.thePlatforms[0];
        generator.generationPoint = generationPoint;

        AudioManager audio = Make("AudioManager").AddComponent<AudioManager>();
        // The second argument is the clip length in seconds: a sound that does not loop stops
        // playing once that much time has passed, while a looping theme plays on.
        audio.sounds = new[]
        {
            Sound("ButtonSound", 0.2f, false), Sound("ScoreSound", 0.5f, false), Sound("DeathSound", 1, false),
            Sound("Theme", 60, true), Sound("MenuTheme", 60, true), Sound("GameOverTheme", 60, true)
        };

        Transform canvas = Make("Canvas").transform;
        GameObject startPage = gm.startPage = Make("StartPage", canvas);
        StartPage start = startPage.AddComponent<StartPage>();
        start.pc = pc;
        start.titleLogo = Make("TitleLogo", startPage.transform).AddComponent<Image>();
        (start.blueLogo, start.greenLogo, start.yellowLogo, start.magentaLogo, start.purpleLogo) = (Blank(4), Blank(4), Blank(4), Blank(4), Blank(4));
        Label("StartText", startPage, "Match the colour of the next platform").gameObject.AddComponent<StartText>();
        Label("HighscoreText", startPage, "").gameObject.AddComponent<HighscoreText>();
        start.startButton = Button("start", startPage, gm.StartGame);
        Button("about", startPage, gm.OpenAbout);
        MusicButton music = Make("MusicButton", startPage.transform).AddComponent<MusicButton>();
        music.musicButton = Button("mute-music", music.gameObject, music.MuteMusic);
        music.musicMuteButton = Button("unmute-music", music.gameObject, music.UnMuteMusic);
        SoundButton sound = Make("SoundButton", startPage.transform).AddComponent<SoundButton>();
        sound.soundButton = Button("mute-sounds", sound.gameObject, sound.MuteGameSounds);
        sound.soundMuteButton = Button("unmute-sounds", sound.gameObject, sound.UnMuteGameSounds);

        GameObject inGamePage = gm.inGamePage = Make("InGamePage", canvas);
        gm.scoreText = Label("ScoreText", inGamePage, "0");
        Button("pause", inGamePage, gm.Pause);
        Button("blue", inGamePage, pc.SetBlue);
        Button("green", inGamePage, pc.SetGreen);
        Button("yellow", inGamePage, pc.SetYellow);
        Button("magenta", inGamePage, pc.SetMagenta);
        Button("purple", inGamePage, pc.SetPurple);
        Button("jump", inGamePage, pc.Jump);

        gm.countdownPage = Make("CountdownPage", canvas);
        Label("CountdownText", gm.countdownPage, "3").gameObject.AddComponent<CountdownText>();
        gm.pausePage = Make("PausePage", canvas);
        Button("resume", gm.pausePage, gm.Resume);
        gm.gameOverPage = Make("GameOverPage", canvas);
        Label("FinalScoreText", gm.gameOverPage, "0").gameObject.AddComponent<FinalScoreText>();
        // FinalScoreText finds the replay button by this name.
        Button("replay", gm.gameOverPage, gm.Replay).name = "ReplayButton";
        gm.aboutPage = Make("AboutPage", canvas);
        Label("AboutText", gm.aboutPage, "Switch the ball's colour to the colour of the platform ahead");
        Button("close", gm.aboutPage, gm.CloseAbout);

        // Every page starts hidden, so GameManager.Update shows the start page.
        foreach (GameObject page in new[] { startPage, inGamePage, gm.countdownPage, gm.pausePage, gm.gameOverPage, gm.aboutPage })
        {
            // Hiding a page drops idle coroutines, and since the loop wakes only active objects,
            // the behaviours under it get no Awake or OnEnable until the page is shown.
            page.SetActive(false);
        }
    }

    private static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y);
        return go;
    }

    private static Sprite Blank(float width) => new Sprite(new Vector2(width, 1));

    private static Text Label(string name, GameObject page, string text)
    {
        Text label = Make(name, page.transform).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// A button is only a named object; its click lives in Buttons and runs when Program reads the
    /// word, and only while the object is active.
    /// </summary>
    private static GameObject Button(string word, GameObject parent, Action click)
    {
        GameObject button = Make(word, parent.transform);
        Buttons[word] = (button, click);
        return button;
    }

    private static ParticleSystem Particle(string name)
    {
        // A prefab is not in the loop's object list, so its components do not run until
        // Instantiate copies it into the scene and wakes the copy.
        GameObject prefab = PlayerLoop.Prefab(name);
        prefab.AddComponent<DestroyAfterScript>();
        return prefab.AddComponent<ParticleSystem>();
    }

    private static GameObject Platform(string colour)
    {
        GameObject prefab = PlayerLoop.Prefab(colour + "Platform");
        prefab.tag = colour;
        prefab.AddComponent<SpriteRenderer>().sprite = Blank(PlatformWidth);
        Collider2D box = prefab.AddComponent<Collider2D>();
        box.size = new Vector2(PlatformWidth, 1);
        // A trigger lets the ball pass through and reports OnTriggerEnter2D once each time the two
        // start to overlap.
        box.isTrigger = true;
        prefab.AddComponent<PlatformDestroyer>();
        return prefab;
    }

    private static Sound Sound(string name, float length, bool loop) =>
        new Sound { name = name, clip = new AudioClip(length), volume = 1, pitch = 1, loop = loop };
}
