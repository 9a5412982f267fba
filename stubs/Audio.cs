// Stands in for Unity audio: AudioClip, AudioSource and AudioListener as state. Nothing is
// heard; each sound started is printed as "sound: <clip name>", with " (muted)" when its source
// is muted or AudioListener.volume is 0.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; set; } = 1;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / Math.Max(1, frequency) };
    }

    public class AudioListener : Behaviour
    {
        // The game's master volume; 0 silences every source.
        public static float volume { get; set; } = 1;
    }

    public class AudioSource : Behaviour
    {
        bool playing;
        double startedAt;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool mute { get; set; }
        public float volume { get; set; } = 1;
        public float pitch { get; set; } = 1;
        public float time { get; set; }
        public float minDistance { get; set; } = 1;
        public float maxDistance { get; set; } = 500;
        public float dopplerLevel { get; set; } = 1;

        // A clip that does not loop ends after its length (in real time).
        public bool isPlaying => playing && clip != null && isActiveAndEnabled && (loop || Time.realD - startedAt < clip.length - time);

        public void Play()
        {
            if (clip != null && isActiveAndEnabled)
            {
                playing = true;
                startedAt = Time.realD;
                Announce(clip, mute);
            }
        }

        public void PlayOneShot(AudioClip oneShot, float volumeScale = 1)
        {
            if (oneShot != null && isActiveAndEnabled)
            {
                Announce(oneShot, mute);
            }
        }

        public void Stop() => playing = false;

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1)
        {
            if (clip != null)
            {
                Announce(clip, false);
            }
        }

        static void Announce(AudioClip clip, bool muted) => Console.WriteLine("sound: " + clip.name + (muted || AudioListener.volume == 0 ? " (muted)" : ""));
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixerGroup : Object
    {
    }
}
