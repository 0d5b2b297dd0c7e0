/*
 * Loads the Game scene, then reads one command per line until input ends: wait S runs S seconds of
 * frames, and any other word clicks the shown button of that name. Each handled command is
 * answered with a status line.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Loads the game's scene and plays it by commands read one a line from standard input, answering
/// each with one status line.
/// </summary>
public static class Program
{
    public static void Main()
    {
        // Fixes the dot as the decimal mark for both the float.TryParse of wait and the 0.00
        // formats in Status.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        GameScene.Register();
        SceneManager.LoadScene(GameScene.Name);
        // LoadScene only marks the scene as pending; this frame ends by building and waking it,
        // and Start runs on the next frame.
        PlayerLoop.Step();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            // For example, wait 1.5 runs Math.Round(1.5 / 0.02) = 75 frames; a wait without a
            // valid number falls through to the lookup below and gets the command list.
            if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], out float seconds))
            {
                PlayerLoop.Run(seconds);
            }
            else if (!GameScene.Buttons.TryGetValue(words[0], out var button))
            {
                Console.WriteLine("commands: wait S, " + string.Join(", ", GameScene.Buttons.Keys));
                continue;
            }
            else if (!button.button.activeInHierarchy)
            {
                Console.WriteLine(words[0] + " is not shown");
                continue;
            }
            else
            {
                // The click runs between frames, so the status below shows its effect before any
                // frame passes.
                button.click();
            }
            Console.WriteLine(Status());
        }
    }

    private static string Status()
    {
        GameManager gm = GameManager.Instance;
        PlayerController ball = gm.playerControllerScript;
        Vector3 at = ball.transform.position;
        var pages = new[] { gm.startPage, gm.inGamePage, gm.countdownPage, gm.pausePage, gm.gameOverPage, gm.aboutPage }
            .Where(page => page.activeInHierarchy).Select(page => page.name);
        var texts = PlayerLoop.Objects.Where(go => go.activeInHierarchy && go.GetComponent<Text>() != null)
            .Select(go => go.name + " \"" + go.GetComponent<Text>().text + "\"");
        var buttons = GameScene.Buttons.Where(b => b.Value.button.activeInHierarchy).Select(b => b.Key);
        // Platforms() is sorted by x, so these are the three nearest trigger platforms to the
        // right of the ball.
        var ahead = GameScene.Platforms().Where(c => c.isTrigger && c.transform.position.x > at.x).Take(3).Select(c => c.tag);
        var sounds = AudioManager.instance.sounds.Where(s => s.source.isPlaying).Select(s => s.name + (s.source.mute ? " (muted)" : ""));
        return $"t={Time.unscaledTime:0.00} | pages: {string.Join(", ", pages)} | texts: {string.Join(", ", texts)} | buttons: {string.Join(" ", buttons)}"
            + $" | ball: {ball.currentColor} at ({at.x:0.00}, {at.y:0.00}) {(ball.gameObject.activeSelf ? "shown" : "hidden")}"
            + $" | ahead: {string.Join(" ", ahead)} | sounds: {string.Join(", ", sounds)}";
    }
}
