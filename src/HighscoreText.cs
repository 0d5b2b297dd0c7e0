/*
 * Shows the stored high score, or 0 if none is saved, read once when the object starts.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class HighscoreText : MonoBehaviour
{
    private Text highscore;

    void Start()
    {
        highscore = GetComponent<Text>();

        highscore.text = "Highscore: " + PlayerPrefs.GetInt("HighScore").ToString() ;
    }
}
