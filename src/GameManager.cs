/*
 * Drives the game's screens as a set of page objects and holds the score and game-over flag that
 * PlayerController reads. It also routes game events to AudioManager. SetPageState turns each page
 * on or off for one state, and Update falls back to the start page whenever every page is
 * inactive. The countdown page calls CountdownFinished to enter play. OnPlayerDied saves a higher
 * score and shows the game-over page after a second, and Replay reloads the active scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    private enum PageState
    {
        Default,
        Start,
        InGame,
        GameOver,
        Countdown,
        Paused,
        About
    }

    /// <summary>
    /// Set to the first GameManager to run Awake. Any later one destroys its own object.
    /// </summary>
    public static GameManager Instance;

    public PlayerController playerControllerScript;
    public Text scoreText;

    public GameObject startPage;
    public GameObject inGamePage;
    public GameObject gameOverPage;
    public GameObject countdownPage;
    public GameObject pausePage;
    public GameObject aboutPage;

    private int score;
    /// <summary>
    /// Starts true, so PlayerController moves nothing until StartGame or Resume clears it.
    /// </summary>
    private bool gameOver = true;

    public int Score
    {
        get{ return score; }       
    }

    public bool GameOver
    {
        get { return this.gameOver; }
    }

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(gameObject);
            DontDestroyOnLoad(gameObject);
        }
    }

    public void CountdownFinished()
    {
        this.SetPageState(PageState.InGame);
    }

    void Start()
    {
        this.score = 0;
    }

    void Update()
    {
        // When every page is off, for example if the scene loads that way, the start page is
        // shown.
        if(!startPage.activeInHierarchy && !inGamePage.activeInHierarchy && !gameOverPage.activeInHierarchy && !countdownPage.activeInHierarchy && !pausePage.activeInHierarchy && !aboutPage.activeInHierarchy)
        {
            this.SetPageState(PageState.Start);
        }   
    }

    public void GmAddScore()
    {
        // Stores the new score and writes it to the on-screen text in one step.
        this.score += 1;
        this.scoreText.text = score.ToString();
    }

    
    /// <summary>
    /// Countdown and Paused keep the in-game page on under their overlay, and About keeps the start
    /// page on beneath it.
    /// </summary>
    void SetPageState(PageState state)
    {
        switch (state)
        {
            case PageState.Default:
                this.startPage.SetActive(false);
                this.inGamePage.SetActive(false);
                this.gameOverPage.SetActive(false);
                this.countdownPage.SetActive(false);
                this.pausePage.SetActive(false);
                this.aboutPage.SetActive(false);
                break;
            case PageState.Start:
                this.startPage.SetActive(true);
                this.inGamePage.SetActive(false);
                this.gameOverPage.SetActive(false);
                this.countdownPage.SetActive(false);
                this.pausePage.SetActive(false);
                this.aboutPage.SetActive(false);
                break;
            case PageState.InGame:
                this.startPage.SetActive(false);
                this.inGamePage.SetActive(true);
                this.gameOverPage.SetActive(false);
                this.countdownPage.SetActive(false);
                this.pausePage.SetActive(false);
                this.aboutPage.SetActive(false);
                break;
            case PageState.GameOver:
                this.startPage.SetActive(false);
                this.inGamePage.SetActive(false);
                this.gameOverPage.SetActive(true);
                this.countdownPage.SetActive(false);
                this.pausePage.SetActive(false);
                this.aboutPage.SetActive(false);
                break;
            case PageState.Countdown:
                this.startPage.SetActive(false);
                this.inGamePage.SetActive(true);
                this.gameOverPage.SetActive(false);
                this.countdownPage.SetActive(true);
                this.pausePage.SetActive(false);
                this.aboutPage.SetActive(false);
                break;
            case PageState.Paused:
                this.startPage.SetActive(false);
                this.inGamePage.SetActive(true);
                this.gameOverPage.SetActive(false);
                this.countdownPage.SetActive(false);
                this.pausePage.SetActive(true);
                this.aboutPage.SetActive(false);
                break;
            case PageState.About:
                this.startPage.SetActive(true);
                this.inGamePage.SetActive(false);
                this.gameOverPage.SetActive(false);
                this.countdownPage.SetActive(false);
                this.pausePage.SetActive(false);
                this.aboutPage.SetActive(true);
                break;
        }
    }

    public void Pause()
    {
        FindObjectOfType<AudioManager>().Play("ButtonSound");
        this.SetPageState(PageState.Paused);
        FindObjectOfType<AudioManager>().Pause("Theme");
        // A timeScale of 0 freezes physics and scaled waits. The Theme is paused rather than
        // stopped, so Resume continues from the same point.
        Time.timeScale = 0;
    }
    public void Resume()
    {
        FindObjectOfType<AudioManager>().Play("ButtonSound");
        // The countdown page's script freezes the player's physics, then calls CountdownFinished
        // to return to the in-game page.
        this.SetPageState(PageState.Countdown);
        FindObjectOfType<AudioManager>().UnPause("Theme");
        this.gameOver = false;
        Time.timeScale = 1;
    }
    public void StartGame()
    {
        this.gameOver = false;
        this.SetPageState(PageState.InGame);

        FindObjectOfType<AudioManager>().SetSoundState(AudioManager.SoundState.InGame);

        this.score = 0;

        Time.timeScale = 1;

    }

    public void Replay()
    {
        FindObjectOfType<AudioManager>().Play("ButtonSound");
        this.SetPageState(PageState.Start);
        this.gameOver = true;
        this.RestartGame();
    }

    void RestartGame()
    {
        // The reload finishes after this frame. The next line therefore runs on the AudioManager
        // kept by DontDestroyOnLoad.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        FindObjectOfType<AudioManager>().SetSoundState(AudioManager.SoundState.Menu);

    }

    public void OpenAbout()
    {
        this.SetPageState(PageState.About);
    }

    public void CloseAbout()
    {
        this.SetPageState(PageState.Start);
    }
    public void OnPlayerDied()
    {
        gameOver = true;
        FindObjectOfType<AudioManager>().Play("DeathSound");
        FindObjectOfType<AudioManager>().SetSoundState(AudioManager.SoundState.GameOver);

        // GetInt returns 0 when no high score is stored, so any positive score is saved on the
        // first death.
        var storedHighScore = PlayerPrefs.GetInt("HighScore");

        if (score > storedHighScore)
        {
            PlayerPrefs.SetInt("HighScore", score);
            PlayerPrefs.Save();
        }

        StartCoroutine("ShowGameOver");
    }

    IEnumerator ShowGameOver()
    {
        // The loop body runs once, giving a one-second scaled delay before the game-over page.
        for(int i = 0; i < 1; i++)
        {
            yield return new WaitForSeconds(1);
        }
        this.SetPageState(PageState.GameOver);
       
    }

}
