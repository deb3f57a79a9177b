// Engine stand-in: a sound player holding its settings; a played sound is printed, not heard.
using System;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        private bool playing;
        private float startTime;

        [field: SerializeField] public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }

        [field: SerializeField] public AudioClip clip { get; set; }

        [field: SerializeField] public bool loop { get; set; }

        [field: SerializeField] public bool playOnAwake { get; set; } = true;

        [field: SerializeField] public bool bypassReverbZones { get; set; }

        [field: SerializeField] public float volume { get; set; } = 1f;

        [field: SerializeField] public float pitch { get; set; } = 1f;

        [field: SerializeField] public int priority { get; set; } = 128;

        [field: SerializeField] public float reverbZoneMix { get; set; } = 1f;

        [field: SerializeField] public AudioRolloffMode rolloffMode { get; set; }

        [field: SerializeField] public float spatialBlend { get; set; }

        // Playing until stopped, or until the clip has run its length at this pitch unless looping.
        public bool isPlaying => playing && clip != null && (loop || Time.unscaledTime - startTime < clip.length / Math.Abs(pitch));

        public void Play()
        {
            if (clip == null)
            {
                return;
            }

            playing = true;
            startTime = Time.unscaledTime;
            Console.WriteLine($"[sound] {clip.name}");
        }

        public void Stop()
        {
            playing = false;
        }

        /// <summary>
        /// volumeScale is ignored here, whereas Unity scales the one-shot's loudness by it.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (clip != null)
            {
                Console.WriteLine($"[sound] {clip.name}");
            }
        }
    }
}
