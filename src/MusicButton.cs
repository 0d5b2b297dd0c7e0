/*
 * Every frame, shows either the music button or its muted variant from the MusicMuted pref, where
 * 0 shows the mute variant. The public methods only change the pref through AudioManager, whose
 * next Update applies it to the tracks.
 */
using UnityEngine;
using UnityEngine.UI;

public class MusicButton : MonoBehaviour
{
    public GameObject musicButton;
    public GameObject musicMuteButton;
    AudioManager am;

    void Update()
    {
        var check = PlayerPrefs.GetInt("MusicMuted");
        am = FindObjectOfType<AudioManager>();

        if (check == 0)
        {
            musicMuteButton.SetActive(true);
            musicButton.SetActive(false);
        }
        if (check == 1)
        {
            musicMuteButton.SetActive(false);
            musicButton.SetActive(true);
        }
    }

    public void UnMuteMusic()
    {
        am = FindObjectOfType<AudioManager>();

        am.OnUnMuteMusic();
    }

    public void MuteMusic()
    {
        am = FindObjectOfType<AudioManager>();

        am.OnMuteMusic();
    }
}
