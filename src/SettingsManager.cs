/*
 * Holds the music and sound volumes and loads them from PlayerPrefs in Awake, using 1 when no
 * value is stored. Each setter stores the new value and then passes it to the matching listener,
 * if one is attached.
 */
#region

using UnityEngine;

#endregion
// ReSharper disable InconsistentNaming

public class SettingsManager : MonoBehaviour
{
    public static SettingsManager instance;

    public float musicVolume { get; private set; }
    public float soundVolume { get; private set; }

    /// <summary>
    /// Plain delegate fields: assigning with = replaces every earlier subscriber, while += adds to
    /// them.
    /// </summary>
    public System.Action<float> onMusicVolumeChanged;
    public System.Action<float> onSoundVolumeChanged;

    private void Awake()
    {
        instance = this;

        LoadSettings();
    }

    private void LoadSettings()
    {
        musicVolume = PlayerPrefs.GetFloat("Settings:MusicVolume", 1);
        soundVolume = PlayerPrefs.GetFloat("Settings:SoundVolume", 1);
    }

    public void SetMusicVolume(float volume)
    {
        musicVolume = volume;
        PlayerPrefs.SetFloat("Settings:MusicVolume", volume);

        if (onMusicVolumeChanged != null)
        {
            onMusicVolumeChanged(volume);
        }
    }


    public void SetSoundVolume(float volume)
    {
        soundVolume = volume;
        PlayerPrefs.SetFloat("Settings:SoundVolume", volume);

        if (onSoundVolumeChanged != null)
        {
            onSoundVolumeChanged(volume);
        }
    }
}
