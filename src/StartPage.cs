/*
 * On load, hides the start button, gives the player a random colour and sets the title logo to
 * match. It shows the button again after a one-second scaled delay.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class StartPage : MonoBehaviour
{
    public PlayerController pc;
    public GameObject startButton;
    public Image titleLogo;
    public Sprite blueLogo;
    public Sprite greenLogo;
    public Sprite yellowLogo;
    public Sprite magentaLogo;
    public Sprite purpleLogo;
   

    void Awake()
    {
        startButton.SetActive(false);
        // SetRandomColor must come before SetLogoColor, which reads pc.currentColor.
        pc.SetRandomColor();
        // StartCoroutine runs Wait only up to its first yield, so SetLogoColor still runs within
        // this Awake.
        StartCoroutine("Wait");
        this.SetLogoColor();
    }

    IEnumerator Wait()
    {
        // The loop body runs once. While timeScale is 0 the wait never ends and the button stays
        // hidden.
        for (int i = 0; i < 1; i++)
        {
            yield return new WaitForSeconds(1);
        }
        startButton.SetActive(true);
    }

    void SetLogoColor()
    {
        switch (pc.currentColor)
        {
            case "Blue":
                this.titleLogo.sprite = blueLogo;
                break;
            case "Green":
                this.titleLogo.sprite = greenLogo;
                break;
            case "Yellow":
                this.titleLogo.sprite = yellowLogo;
                break;
            case "Magenta":
                this.titleLogo.sprite = magentaLogo;
                break;
            case "Purple":
                this.titleLogo.sprite = purpleLogo;
                break;
        }
    }
}
