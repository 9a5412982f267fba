using UnityEngine;

/// <summary>
/// Music and sound effects, kept across scenes; the first one to wake stays. Clips are loaded
/// through ResManager from ResDir. Nothing is started while the sound is switched off.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance;

    public AudioSource musicAudioCSource;

    public string ResDir = "Audio/";

    private AudioSource soundAudioSource;

    private void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
        musicAudioCSource = gameObject.AddComponent<AudioSource>();
        musicAudioCSource.loop = true;
        soundAudioSource = gameObject.AddComponent<AudioSource>();
    }

    public void PlayBGM(string name)
    {
        musicAudioCSource.clip = ResManager.Instance.LoadPrefab(ResDir + name) as AudioClip;
        PlayBGM();
    }

    /// <summary>
    /// Applies the sound setting to the music: stopped while muted, otherwise playing.
    /// </summary>
    public void PlayBGM()
    {
        musicAudioCSource.mute = SetManager.Instance.SoundMute;
        if (SetManager.Instance.SoundMute)
        {
            musicAudioCSource.Stop();
        }
        else if (!musicAudioCSource.isPlaying)
        {
            musicAudioCSource.Play();
        }
    }

    /// <summary>
    /// Stops the music and lets its clip go, so nothing that replays looping sources (the pause
    /// panel's resume) brings the garage music into the race.
    /// </summary>
    public void StopBGM()
    {
        musicAudioCSource.Stop();
        musicAudioCSource.clip = null;
    }

    public void PlayAudio(string name)
    {
        if (SetManager.Instance.SoundMute)
        {
            return;
        }
        soundAudioSource.PlayOneShot(ResManager.Instance.LoadPrefab(ResDir + name) as AudioClip);
    }

    public void PlayAudio(SoundName name)
    {
        PlayAudio(name.ToString());
    }

    /// <summary>
    /// Plays the clip at a point in the world, so it is heard from there.
    /// </summary>
    public void PlayAudio(string name, Vector3 position)
    {
        if (SetManager.Instance.SoundMute)
        {
            return;
        }
        AudioSource.PlayClipAtPoint(ResManager.Instance.LoadPrefab(ResDir + name) as AudioClip, position);
    }
}
