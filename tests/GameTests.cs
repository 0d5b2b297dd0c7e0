/*
 * Drives the game through timed frames and button clicks, then checks pages, audio, scoring, speed
 * and saved preferences. Each test writes its own preferences text to a temporary file, points
 * PLAYERPREFS_FILE at it, resets the player loop, registers and loads the scene, and runs a set
 * time before acting. Helpers reach everything through the GameManager singleton; Next finds the
 * trigger platform ahead of the ball, Ride keeps the ball's colour matched to it so a run
 * survives, and Die picks a colour that differs so the run ends.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Plays the scene that example/ builds on the stand-in's player loop, each test from a clean
/// engine and its own preferences file; the tests of one class run one at a time.
/// </summary>
public class GameTests : IDisposable
{
    /// <summary>
    /// The order fixes which argument OfBallColour returns, and each name lowercased is also a key
    /// in GameScene.Buttons and is compared with platform tags.
    /// </summary>
    private static readonly string[] Colours = { "Blue", "Green", "Yellow", "Magenta", "Purple" };
    /// <summary>
    /// xUnit builds a new instance per test, so each test gets its own empty file, which Dispose
    /// deletes.
    /// </summary>
    private readonly string prefs = Path.GetTempFileName();

    public void Dispose() => File.Delete(prefs);

    private static GameManager Gm => GameManager.Instance;
    private static PlayerController Ball => Gm.playerControllerScript;
    private static float BallX => Ball.transform.position.x;

    /// <summary>
    /// Overwrites the file with saved key=value lines before loading, so HighScore=7 reads back as
    /// 7. The 1.1 seconds by default passes the moment the start button appears, which the start
    /// page test places between 0.9 and 1.1 seconds.
    /// </summary>
    private void Start(string saved = "", float seconds = 1.1f)
    {
        File.WriteAllText(prefs, saved);
        Restart(seconds);
    }

    private void Restart(float seconds = 1.1f)
    {
        // Set before loading so every preference read during scene start uses this test's file.
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
        PlayerLoop.Reset();
        GameScene.Register();
        SceneManager.LoadScene(GameScene.Name);
        PlayerLoop.Run(seconds);
    }

    private void StartRun(string saved = "")
    {
        Start(saved);
        Click("start");
    }

    private static void Click(string word)
    {
        // Fails with the button's word when it is hidden, so a test can never press something the
        // player could not see.
        Assert.True(GameScene.Buttons[word].button.activeInHierarchy, word + " is not shown");
        GameScene.Buttons[word].click();
    }

    private static AudioSource Source(string name) => Array.Find(AudioManager.instance.sounds, s => s.name == name).source;

    /// <summary>
    /// Returns the argument at the ball colour's index: with "Yellow" (index 2) it returns the
    /// third argument; an unlisted colour gives index -1 and an IndexOutOfRangeException.
    /// </summary>
    private static T OfBallColour<T>(params T[] byColour) => byColour[Array.IndexOf(Colours, Ball.currentColor)];

    /// <summary>
    /// Scoring clears isTrigger, as the scoring test shows, so platforms already matched are
    /// skipped; First throws if nothing lies ahead.
    /// </summary>
    private static Collider2D Next() => GameScene.Platforms().First(c => c.isTrigger && c.transform.position.x > BallX);

    /// <summary>
    /// Steps frames, switching the ball to the next platform's colour before each.
    /// </summary>
    private static void Ride(float seconds)
    {
        // Runs ceil(seconds / FrameLength) frames; a frame length of 0.02 would give 200 frames
        // for 4 seconds.
        for (int i = 0; i < seconds / PlayerLoop.FrameLength; i++)
        {
            // Read every frame, because the next platform changes once the ball passes one.
            string next = Next().tag;
            if (next != Ball.currentColor)
            {
                Click(next.ToLower());
            }
            PlayerLoop.Step();
        }
    }

    private static void Die()
    {
        // The first colour unlike the next platform's tag is always a mismatch; the 200-frame cap
        // stops a ball that never dies from hanging the test, and later assertions then fail.
        Click(Colours.First(c => c != Next().tag).ToLower());
        for (int i = 0; i < 200 && Ball.gameObject.activeSelf; i++)
        {
            PlayerLoop.Step();
        }
    }

    [Fact]
    public void StartPageComesUpWithLogoHighScoreAndMenuTheme()
    {
        // Stops at 0.9 seconds, before the start button shows, so the next 0.2 seconds can check
        // it appears.
        Start("HighScore=7", 0.9f);
        StartPage start = Gm.startPage.GetComponent<StartPage>();
        Assert.True(Gm.startPage.activeSelf);
        Assert.Same(OfBallColour(start.blueLogo, start.greenLogo, start.yellowLogo, start.magentaLogo, start.purpleLogo), start.titleLogo.sprite);
        Assert.False(start.startButton.activeSelf);
        PlayerLoop.Run(0.2f);
        Assert.True(start.startButton.activeSelf);
        Assert.Equal("Highscore: 7", GameObject.Find("HighscoreText").GetComponent<Text>().text);
        Assert.True(Source("MenuTheme").isPlaying);
    }

    [Fact]
    public void StartGameRollsTheBallOverNewPlatforms()
    {
        StartRun();
        Assert.True(Gm.inGamePage.activeSelf && !Gm.startPage.activeSelf);
        Assert.True(Source("Theme").isPlaying && !Source("MenuTheme").isPlaying);
        Collider2D first = Next();
        Ride(4);
        Assert.True(BallX > 19);
        // The camera should sit 5 units ahead of the ball, compared to 3 decimal places.
        Assert.Equal(BallX + 5, GameObject.Find("Main Camera").transform.position.x, 3);
        var platforms = GameScene.Platforms();
        Assert.True(platforms.Last().transform.position.x > BallX + 15);
        // With Skip(1) the index i points at the previous platform, so neighbouring platforms must
        // never share a tag.
        Assert.All(platforms.Skip(1), (p, i) => Assert.NotEqual(platforms[i].tag, p.tag));
        // Uses == rather than Assert.Null so the type's own equality operator decides whether the
        // first platform is gone.
        Assert.True(first == null);
        Assert.All(platforms, p => Assert.True(p.transform.position.x >= GameObject.Find("PlatformDestructionPoint").transform.position.x));
    }

    [Fact]
    public void ColourButtonsSetColourAndSpriteAndJumpSendsTheBallUp()
    {
        StartRun();
        foreach (string colour in Colours)
        {
            // Stopped first so isPlaying afterwards proves this click started the sound.
            Source("ButtonSound").Stop();
            Click(colour.ToLower());
            Assert.Equal(colour, Ball.currentColor);
            Assert.Same(OfBallColour(Ball.blueForm, Ball.greenForm, Ball.yellowForm, Ball.magentaForm, Ball.purpleForm), Ball.sr.sprite);
            Assert.True(Source("ButtonSound").isPlaying);
        }
        Click("jump");
        PlayerLoop.Run(0.2f);
        Assert.True(Ball.transform.position.y > 0.5f);
    }

    [Fact]
    public void MatchingTheNextPlatformScores()
    {
        StartRun();
        Collider2D next = Next();
        // Matching the next platform's colour, then letting it pass, should score once, whiten it
        // and end its trigger.
        Click(next.tag.ToLower());
        PlayerLoop.Run(1);
        Assert.Equal(1, Gm.Score);
        Assert.Equal("1", Gm.scoreText.text);
        Assert.Same(Ball.whitePlatform, next.GetComponent<SpriteRenderer>().sprite);
        Assert.False(next.isTrigger);
        Assert.Equal(0, Ball.transform.position.y, 3);
        Assert.Equal(OfBallColour(Ball.blue, Ball.green, Ball.yellow, Ball.magenta, Ball.purple), UnityEngine.Object.FindObjectOfType<ParticleSystem>().startColor);
    }

    /// <summary>
    /// With nothing saved a one-point run stores 1; with 5 saved, 5 stays because 1 is lower.
    /// </summary>
    [Theory]
    [InlineData("", 1)]
    [InlineData("HighScore=5", 5)]
    public void WrongColourEndsTheRunAndKeepsTheHigherScore(string saved, int highScore)
    {
        StartRun(saved);
        Ride(1);
        Die();
        Assert.False(Ball.gameObject.activeSelf);
        Assert.True(Source("DeathSound").isPlaying && Source("GameOverTheme").isPlaying && !Source("Theme").isPlaying);
        Assert.Equal(highScore, PlayerPrefs.GetInt("HighScore"));
        // The game over page must not show by 0.96 seconds after death but must by 1.02; the final
        // score then counts from 0 to 1 and the replay button follows about 0.1 seconds later.
        PlayerLoop.Run(0.96f);
        Assert.False(Gm.gameOverPage.activeSelf);
        PlayerLoop.Run(0.06f);
        Text finalScore = GameObject.Find("FinalScoreText").GetComponent<Text>();
        Assert.Equal("0", finalScore.text);
        Assert.False(GameScene.Buttons["replay"].button.activeSelf);
        PlayerLoop.Run(0.1f);
        Assert.Equal("1", finalScore.text);
        Assert.False(GameScene.Buttons["replay"].button.activeSelf);
        PlayerLoop.Run(0.1f);
        Assert.True(GameScene.Buttons["replay"].button.activeSelf);
    }

    [Fact]
    public void ReplayGivesAFreshStartPageUnderTheFirstAudioManager()
    {
        StartRun();
        AudioManager audio = AudioManager.instance;
        GameManager first = Gm;
        Ride(1);
        Die();
        PlayerLoop.Run(1.5f);
        Click("replay");
        PlayerLoop.Run(0.1f);
        // Replay should replace the GameManager but keep the first AudioManager as the only one.
        Assert.True(first == null);
        Assert.True(Gm.startPage.activeSelf);
        Assert.Same(audio, AudioManager.instance);
        Assert.Single(PlayerLoop.Objects, go => go.GetComponent<AudioManager>() != null);
        Assert.True(Source("MenuTheme").isPlaying && !Source("GameOverTheme").isPlaying);
        Assert.Equal("Highscore: 1", GameObject.Find("HighscoreText").GetComponent<Text>().text);
    }

    [Fact]
    public void PauseHoldsTheBallAndResumeCountsDown()
    {
        StartRun();
        PlayerLoop.Run(0.2f);
        Click("pause");
        Assert.True(Gm.pausePage.activeSelf && Gm.inGamePage.activeSelf);
        Assert.False(Source("Theme").isPlaying);
        float x = BallX;
        // While paused the ball must not move at all.
        PlayerLoop.Run(0.5f);
        Assert.Equal(x, BallX);
        Click("resume");
        Text countdown = GameObject.Find("CountdownText").GetComponent<Text>();
        // Resuming restarts the theme at once but keeps physics off until the countdown ends.
        Assert.True(Gm.countdownPage.activeSelf && Source("Theme").isPlaying && !Ball.rb.simulated);
        Assert.Equal("3", countdown.text);
        // Each countdown step lasts under about 0.85 seconds; after three the page closes and the
        // ball moves again.
        PlayerLoop.Run(0.85f);
        Assert.Equal("2", countdown.text);
        PlayerLoop.Run(0.8f);
        Assert.Equal("1", countdown.text);
        Assert.Equal(x, BallX);
        PlayerLoop.Run(0.8f);
        Assert.True(Gm.inGamePage.activeSelf && !Gm.countdownPage.activeSelf && Ball.rb.simulated);
        PlayerLoop.Run(0.1f);
        Assert.True(BallX > x);
    }

    [Fact]
    public void AboutOpensOverTheStartPageAndCloses()
    {
        Start();
        Click("about");
        Assert.True(Gm.aboutPage.activeSelf && Gm.startPage.activeSelf);
        Click("close");
        Assert.True(!Gm.aboutPage.activeSelf && Gm.startPage.activeSelf);
    }

    [Fact]
    public void MusicAndSoundTogglesAreSavedAndApplied()
    {
        Start();
        string[] themes = { "Theme", "MenuTheme", "GameOverTheme" }, effects = { "ButtonSound", "ScoreSound", "DeathSound" };
        Click("mute-music");
        Click("mute-sounds");
        // In these keys 0 goes with muted and 1 with unmuted, as this test and the last one
        // expect.
        Assert.Equal(0, PlayerPrefs.GetInt("MusicMuted"));
        Assert.Equal(0, PlayerPrefs.GetInt("GameSoundsMuted"));
        // The mute state is checked only after a frame has passed.
        PlayerLoop.Step();
        Assert.All(themes.Concat(effects), name => Assert.True(Source(name).mute));
        // Reloads the scene with the same file, so the mutes must come back from saved
        // preferences.
        Restart();
        Assert.All(themes.Concat(effects), name => Assert.True(Source(name).mute));
        Click("unmute-music");
        PlayerLoop.Step();
        Assert.All(themes, name => Assert.False(Source(name).mute));
        Assert.All(effects, name => Assert.True(Source(name).mute));
        Assert.True(GameScene.Buttons["mute-music"].button.activeSelf && !GameScene.Buttons["unmute-music"].button.activeSelf);
        Assert.True(GameScene.Buttons["unmute-sounds"].button.activeSelf && !GameScene.Buttons["mute-sounds"].button.activeSelf);
        Click("unmute-sounds");
        PlayerLoop.Step();
        Assert.All(effects, name => Assert.False(Source(name).mute));
    }

    [Theory]
    [InlineData(9, 5)]
    [InlineData(10, 6)]
    [InlineData(20, 7)]
    [InlineData(30, 8)]
    [InlineData(40, 8.5f)]
    [InlineData(50, 9)]
    public void SpeedRisesInScoreBands(int score, float speed)
    {
        StartRun();
        // Calls GmAddScore directly to reach a band fast; one Step then lets the ball take up the
        // band's speed, e.g. score 40 gives 8.5.
        for (int i = 0; i < score; i++)
        {
            Gm.GmAddScore();
        }
        PlayerLoop.Step();
        Assert.Equal(speed, Ball.rb.velocity.x, 3);
    }

    [Fact]
    public void AMissingSoundLogsAWarningAndChangesNothing()
    {
        Start();
        AudioManager audio = AudioManager.instance;
        // Snapshot of each source's playing and mute flags, compared before and after the calls.
        string State() => string.Join(",", audio.sounds.Select(s => s.source.isPlaying + "/" + s.source.mute));
        string before = State();
        StringWriter log = new StringWriter();
        TextWriter console = Console.Out;
        // Debug.LogWarning writes through Console.WriteLine, so swapping Console.Out captures the
        // warnings; it is restored before asserting.
        Console.SetOut(log);
        foreach (Action<string> call in new Action<string>[] { audio.Play, audio.Stop, audio.Pause, audio.UnPause, audio.Mute, audio.UnMute })
        {
            call("Drums");
        }
        Console.SetOut(console);
        // Split gives one piece more than the matches, so six calls must log six warnings.
        Assert.Equal(6, log.ToString().Split("Sound Drums not found!").Length - 1);
        Assert.Equal(before, State());
    }

    [Fact]
    public void ASavedMuteValueOtherThanZeroOrOneLeavesTheStateAsItWas()
    {
        // Starts with music muted and sounds on, then stores 2 in both keys, which must change
        // neither state nor button.
        Start("MusicMuted=0\nGameSoundsMuted=1");
        PlayerPrefs.SetInt("MusicMuted", 2);
        PlayerPrefs.SetInt("GameSoundsMuted", 2);
        PlayerLoop.Run(0.1f);
        Assert.True(Source("MenuTheme").mute && !Source("ButtonSound").mute);
        Assert.True(GameScene.Buttons["unmute-music"].button.activeSelf && GameScene.Buttons["mute-sounds"].button.activeSelf);
    }
}
