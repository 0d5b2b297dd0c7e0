/*
 * Every frame, shows either the sound button or its muted variant from the GameSoundsMuted pref,
 * where 0 shows the mute variant. The public methods only change the pref through AudioManager,
 * whose next Update applies it to the effect sounds.
 */
using UnityEngine;

public class SoundButton : MonoBehaviour
{
    public GameObject soundButton;
    public GameObject soundMuteButton;
    AudioManager am;

    void Update()
    {
        var check = PlayerPrefs.GetInt("GameSoundsMuted");
        am = FindObjectOfType<AudioManager>();

        if (check == 0)
        {
            soundMuteButton.SetActive(true);
            soundButton.SetActive(false);
        }
        if (check == 1)
        {
            soundMuteButton.SetActive(false);
            soundButton.SetActive(true);
        }
    }

    public void UnMuteGameSounds()
    {
        am = FindObjectOfType<AudioManager>();

        am.OnUnMuteGameSounds();
    }

    public void MuteGameSounds()
    {
        am = FindObjectOfType<AudioManager>();

        am.OnMuteGameSounds();
    }
}
