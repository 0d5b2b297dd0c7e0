/*
 * Each time this text is enabled, it freezes the Chameleon's physics and shows 3, 2, 1 in
 * 0.8-second steps. It then tells the GameManager the countdown has finished and turns physics
 * back on.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

[RequireComponent(typeof(Text))]
public class CountdownText : MonoBehaviour
{
    Text countdownText;
    GameManager gm;
    Rigidbody2D playerRB;

    private void Awake()
    {
        // GetComponent gives null if the Chameleon has no Rigidbody2D, and OnEnable then skips
        // freezing.
        playerRB = GameObject.Find("Chameleon").GetComponent<Rigidbody2D>();
    }

    void OnEnable()
    {
        gm = GameObject.Find("GameManager").GetComponent<GameManager>();

        if (playerRB != null)
        {
            this.playerRB.simulated = false;
        }

        countdownText = GetComponent<Text>();
        countdownText.text = "3";
        StartCoroutine("Countdown");
    }

    IEnumerator Countdown()
    {
        int count = 3;

        for (int i = 0; i < count; i++)
        {
            countdownText.text = (count - i).ToString();
            // WaitForSeconds follows Time.timeScale, so the steps advance only while timeScale is
            // nonzero.
            yield return new WaitForSeconds(0.8f);
        }

        gm.CountdownFinished();

        this.playerRB.simulated = true;
    }

}
