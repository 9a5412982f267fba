/*
 * Plays the car's looping engine clip and sets its pitch each frame from LineCarControl's Revs,
 * plus an extra offset p that LineCarControl.Move eases up while accelerating and back to 0
 * otherwise.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class LineCarAudio : MonoBehaviour
{
    public float pitchMultiplier = 1f;
    public float pitchMin = 1f;
    public float pitchMax = 2f;
    public float highPitchMultiplier = 0.25f;
    public float maxRolloffDistance = 500;
    public float dopplerLevel = 1;
    public bool useDoppler = true;

    public AudioClip m_AudioClip;

    private LineCarControl lineCarControl;

    public AudioSource source;

    private void Awake()
    {
        lineCarControl = GetComponent<LineCarControl>();

        SetUpEngineAudioSource(m_AudioClip);
    }

    float pitch;
    public float p;
    private void Update()
    {
        // With the defaults and Revs 0.5, pitch is 1.5, and the source pitch becomes 1.5 × 1 ×
        // 0.25 + p = 0.375 + p.
        pitch = LineCarControl.ULerp(pitchMin, pitchMax, lineCarControl.Revs);
        // Only the top is capped; Revs above 1 would push ULerp past pitchMax, while Revs below 0
        // is not caught.
        pitch = Mathf.Min(pitchMax, pitch);
        source.pitch = pitch * pitchMultiplier * highPitchMultiplier + p;
    }

    // sets up the engine audio source on the game object
    private void SetUpEngineAudioSource(AudioClip clip)
    {
        // set up the audio source's properties
        source.clip = clip;
        source.volume = 1;
        source.loop = true;


        // start the clip from a random point
        source.time = Random.Range(0f, clip.length);

        source.Play();
        source.minDistance = 5;
        source.maxDistance = maxRolloffDistance;
        source.dopplerLevel = 0;

        // The mute state comes from the saved "Mute" preference each time the car is set up.
        source.mute = PreviewLabs.PlayerPrefs.GetBool("Mute");

    }

    /// <summary>
    /// Dips the engine volume to 0.7 for 0.3 s, then restores it to 1; it must be run with
    /// StartCoroutine.
    /// </summary>
    public IEnumerator Chanage()
    {
        source.volume = 0.7f;
        yield return new WaitForSeconds(0.3f);
        source.volume = 1;
        yield break;
    }
}
