using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Player settings. The sound switch is saved under "Mute" in PreviewLabs.PlayerPrefs, where
/// LineCarAudio reads it, and sets AudioListener.volume, so that it silences every sound; mirrors,
/// camera and control are kept for the session.
/// </summary>
public class SetManager
{
    public static SetManager Instance;

    /// <summary>
    /// The race's rear-view mirror objects, filled by GameMgr.InitPlayer.
    /// </summary>
    public List<GameObject> mirrorList = new List<GameObject>();

    /// <summary>
    /// Sources muted together with the music, such as the player's engine.
    /// </summary>
    public List<AudioSource> audioList = new List<AudioSource>();

    public bool UseMirrors { get; set; }

    /// <summary>
    /// Camera view 0 to 3, an index of GameMgr.cameraParent.
    /// </summary>
    public int CameraType { get; set; }

    /// <summary>
    /// 0 tilt, 1 buttons, 2 wheel.
    /// </summary>
    public int ControlType { get; set; }

    public SetManager()
    {
        Instance = this;
        UseMirrors = true;
        AudioListener.volume = SoundMute ? 0f : 1f;
    }

    public bool SoundMute
    {
        get { return PreviewLabs.PlayerPrefs.GetBool("Mute"); }
        set
        {
            PreviewLabs.PlayerPrefs.SetBool("Mute", value);
            // Every sound of the game, also those no list here reaches (siren, chime, boost).
            AudioListener.volume = value ? 0f : 1f;
            for (int i = 0; i < audioList.Count; i++)
            {
                // Sources of an earlier race are destroyed with their scene.
                if (audioList[i] != null)
                {
                    audioList[i].mute = value;
                }
            }
            if (SoundManager.Instance != null)
            {
                SoundManager.Instance.musicAudioCSource.mute = value;
            }
        }
    }

    public void SetUseMirrors(bool b)
    {
        for (int i = 0; i < mirrorList.Count; i++)
        {
            mirrorList[i].SetActive(b);
        }
    }
}
