/*
 * Holds the sound-effect and music settings. Awake sets both settings to on at first launch, loads
 * all clips from the Sounds resource folder and applies the saved settings. Effects and music are
 * muted by disabling their AudioSource components. Each toggle flips one source, saves 1 or 0 and
 * redraws every registered button icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundManager : SingletonMono<SoundManager>
{
    /// <summary>
    /// Other scripts pick random indices from 0 to lstSound.Length - 1; it is filled in Awake so
    /// their Start methods find it loaded.
    /// </summary>
    [HideInInspector]
    public AudioClip[] lstSound;
    private AudioSource source;

    public GameObject[] soundButton;
    public GameObject[] musicButton;
    public Sprite soundOn;
    public Sprite soundOff;
    public Sprite musicOn;
    public Sprite musicOff;
    public AudioSource musicSource;

    private void Awake()
    {
        if (!PlayerPrefs.HasKey("SoundSettings"))
        {
            PlayerPrefs.SetInt("SoundSettings", 1);
        }

        if (!PlayerPrefs.HasKey("MusicSettings"))
        {
            PlayerPrefs.SetInt("MusicSettings", 1);
        }

        lstSound = Resources.LoadAll<AudioClip>("Sounds");
        source = GetComponent<AudioSource>();

        UpdateAudioButtons();
    }

    /// <summary>
    /// Plays over anything already sounding; a disabled source plays nothing, which is how the
    /// sound setting mutes effects.
    /// </summary>
    public void PlaySound(int index)
    {
        if (source.enabled)
        {
            source.PlayOneShot(lstSound[index]);
        }
    }

    public void PlaySound(AudioClip newClip)
    {
        if (source.enabled)
        {
            source.PlayOneShot(newClip);
        }
    }

    public void OnSoundToggled()
    {
        // The flipped state is saved, then UpdateAudioButtons sets that same state again from the
        // saved value while updating the icons.
        source.enabled = !source.enabled;
        Debug.Log(source.enabled);
        if (source.enabled)
        {
            PlayerPrefs.SetInt("SoundSettings", 1);
            UpdateAudioButtons();
        }
        else
        {
            PlayerPrefs.SetInt("SoundSettings", 0);
            UpdateAudioButtons();
        }
    }

    public void OnMusicToggled()
    {
        musicSource.enabled = !musicSource.enabled;
        Debug.Log(musicSource.enabled);
        if (musicSource.enabled)
        {
            PlayerPrefs.SetInt("MusicSettings", 1);
            UpdateAudioButtons();
        }
        else
        {
            PlayerPrefs.SetInt("MusicSettings", 0);
            UpdateAudioButtons();
        }
    }

    /// <summary>
    /// The saved prefs decide the state here: 1 means on and any other value off, and both
    /// AudioSources are set to match.
    /// </summary>
    public void UpdateAudioButtons()
    {
        if (PlayerPrefs.GetInt("SoundSettings") == 1)
        {
            source.enabled = true;
            foreach (GameObject btn in soundButton)
            {
                btn.GetComponent<Image>().sprite = soundOn;
            }
        }
        else
        {
            source.enabled = false;
            foreach (GameObject btn in soundButton)
            {
                btn.GetComponent<Image>().sprite = soundOff;
            }
        }

        if(PlayerPrefs.GetInt("MusicSettings") == 1)
        {
            musicSource.enabled = true;
            foreach (GameObject btn in musicButton)
            {
                btn.GetComponent<Image>().sprite = musicOn;
            }
        }
        else
        {
            musicSource.enabled = false;
            foreach (GameObject btn in musicButton)
            {
                btn.GetComponent<Image>().sprite = musicOff;
            }
        }
    }
}
