/*
 * Keeps a music AudioSource's volume in step with the settings: Start applies the stored volume,
 * the change event covers later edits, and PlayThemeMusic starts playback.
 */
using UnityEngine;

public class MusicManagerMono : MonoBehaviour {
    public static MusicManagerMono Instance;

    public AudioSource _audioSource;

    private void Awake()
    {
        Instance = this;

        SettingsManager.instance.onMusicVolumeChanged += OnVolumeChanged;
    }

    void OnVolumeChanged(float newVolume)
    {
        _audioSource.volume = newVolume;
    }

    void Start()
    {
        _audioSource.volume = SettingsManager.instance.musicVolume;
    }

    public void PlayThemeMusic()
    {
        _audioSource.Play();
    }

}
