/*
 * Gives every configured Sound its own AudioSource on one object that survives scene loads, and
 * lets other scripts play, stop, pause or mute those sounds by name. Awake builds the sources and
 * Start switches to menu music. Every frame, Update reads two PlayerPrefs flags and mutes or
 * unmutes the three effect sounds and the three music tracks to match. The On* methods only write
 * those flags, so a mute change takes effect on the next Update.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Each entry gets its AudioSource in Awake. Lookups match names exactly, and on duplicate
    /// names the first entry wins.
    /// </summary>
    public Sound[] sounds;

    public static AudioManager instance;

    public enum SoundState
    {
        Menu,
        InGame,
        GameOver

    };

    void Awake()
    {
        // DontDestroyOnLoad runs before the duplicate check, but a second copy is then destroyed,
        // so only the first instance persists.
        DontDestroyOnLoad(gameObject);

        if (instance == null)
            instance = this;
        else
        {
            Destroy(gameObject);
            return;
        }

        // Clip settings are copied once. Later edits to a Sound's volume, pitch or loop fields do
        // not reach its source.
        foreach (Sound s in sounds)
        {
            s.source = gameObject.AddComponent<AudioSource>();
            s.source.clip = s.clip;
            s.source.volume = s.volume;
            s.source.pitch = s.pitch;
            s.source.loop = s.loop;
        }
    }

    private void Start()
    {
        SetSoundState(SoundState.Menu);
    }

    public void Play(string name)
    {
        // Array.Find returns the first Sound with this name, or null. A miss only logs a warning.
        // Stop, Pause, UnPause, Mute and UnMute follow the same pattern.
        Sound s = System.Array.Find(sounds, sound => sound.name == name);
        if (s == null)
        {
            Debug.LogWarning("Sound " + name + " not found!");
            return;
        }
        else
        {
            s.source.Play();
        }
    }

    void Update()
    {
        // In these flags 0 means muted and 1 means audible. They are read before the defaults
        // below are written, so on a first run this frame sees 0 and mutes everything, and the
        // next frame sees the stored 1 and unmutes.
        var checkS = PlayerPrefs.GetInt("GameSoundsMuted");
        var checkM = PlayerPrefs.GetInt("MusicMuted");

        if (!PlayerPrefs.HasKey("GameSoundsMuted"))
        {
            PlayerPrefs.SetInt("GameSoundsMuted", 1);          
        }

        if (!PlayerPrefs.HasKey("MusicMuted"))
        {
            PlayerPrefs.SetInt("MusicMuted", 1);
        }

        if (checkS == 0)
        {
            Mute("ButtonSound");
            Mute("ScoreSound");
            Mute("DeathSound");
        }
        if (checkS == 1)
        {
            UnMute("ButtonSound");
            UnMute("ScoreSound");
            UnMute("DeathSound");
        }

        if (checkM == 0)
        {
            Mute("Theme");
            Mute("MenuTheme");
            Mute("GameOverTheme");
        }
        if (checkM == 1)
        {
            UnMute("Theme");
            UnMute("MenuTheme");
            UnMute("GameOverTheme");
        }
    }


    public void Stop(string name)
    {
        Sound s = System.Array.Find(sounds, sound => sound.name == name);
        if (s == null)
        {
            Debug.LogWarning("Sound " + name + " not found!");
            return;
        }
        else
        {
            s.source.Stop();
        }
    }

    public void Pause(string name)
    {
        Sound s = System.Array.Find(sounds, sound => sound.name == name);
        if (s == null)
        {
            Debug.LogWarning("Sound " + name + " not found!");
            return;
        }
        else
        {
            s.source.Pause();
        }
    }

    public void UnPause(string name)
    {
        Sound s = System.Array.Find(sounds, sound => sound.name == name);
        if (s == null)
        {
            Debug.LogWarning("Sound " + name + " not found!");
            return;
        }
        else
        {
            s.source.UnPause();
        }
    }

    public void Mute(string name)
    {
        Sound s = System.Array.Find(sounds, sound => sound.name == name);
        if (s == null)
        {
            Debug.LogWarning("Sound " + name + " not found!");
            return;
        }
        else
        {
            s.source.mute = true;
        }
    }

    public void UnMute(string name)
    {
        Sound s = System.Array.Find(sounds, sound => sound.name == name);
        if (s == null)
        {
            Debug.LogWarning("Sound " + name + " not found!");
            return;
        }
        else
        {
            s.source.mute = false;
        }
    }

    public void OnMuteGameSounds()
    {
        PlayerPrefs.SetInt("GameSoundsMuted", 0);
    }
    public void OnUnMuteGameSounds()
    {
        PlayerPrefs.SetInt("GameSoundsMuted", 1);
    }

    public void OnMuteMusic()
    {
        PlayerPrefs.SetInt("MusicMuted", 0);
    }
    public void OnUnMuteMusic()
    {
        PlayerPrefs.SetInt("MusicMuted", 1);
    }

    /// <summary>
    /// Each state plays one theme and stops the other two. If the chosen theme is already playing,
    /// AudioSource.Play restarts it from the beginning.
    /// </summary>
    public void SetSoundState(SoundState state)
    {
        switch (state)
        {
            case SoundState.Menu:
                Play("MenuTheme");
                Stop("Theme");
                Stop("GameOverTheme");
                break;
            case SoundState.InGame:
                Stop("MenuTheme");
                Play("Theme");
                Stop("GameOverTheme");
                break;
            case SoundState.GameOver:
                Stop("MenuTheme");
                Stop("Theme");
                Play("GameOverTheme");
                break;
        }
    }
}
