/*
 * Whenever this text is enabled, it counts the displayed final score up from 0 to the
 * GameManager's score and then reveals the replay button, which Awake hides.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class FinalScoreText : MonoBehaviour
{
    private Text finalScore;
    private GameManager gm;
    private int showScore;  
    private int countTo;
    private GameObject replayButton;

    private void Awake()
    {
        this.gm = GameObject.Find("GameManager").GetComponent<GameManager>();
        this.replayButton = GameObject.Find("ReplayButton");
        this.finalScore = GetComponent<Text>();
        this.replayButton.SetActive(false);


    }

    private void OnEnable()
    {
        this.countTo = this.gm.Score;
        StartCoroutine("CountToScore");
    }

    IEnumerator CountToScore()
    {
        int showScore = 0;
        float seconds = 0.1f;

        // At 30 or more points each step waits 0.01 s instead of 0.1 s. For example, a score of 50
        // makes 51 short waits instead of 51 waits of 0.1 s.
        if (this.gm.Score >= 30)
        {
            seconds = 0.01f;
        }

        // The bound is inclusive, so countTo + 1 values from 0 up to countTo are shown.
        for (int i = 0; i <= countTo; i++)
        {
            finalScore.text = showScore.ToString();
            showScore += 1;
            yield return new WaitForSeconds(seconds);
        }

        this.replayButton.SetActive(true);
    }
}
