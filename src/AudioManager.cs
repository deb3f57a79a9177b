/*
 * Plays the game's sounds from one object that persists across scene loads. On Awake the first
 * instance claims the static Instance and gives each Sound, whether listed loose or inside a pack,
 * its own AudioSource configured from that Sound's settings. Any later instance destroys itself.
 * Sounds are found by name and played on their own source, or copied onto a temporary 3D object at
 * a world position that is removed after a wait. Volume options are read at Start and again on
 * each change, converted to decibels and sent to the mixer, and flagged loose sounds stop when the
 * active scene changes.
 */
using UnityEngine;
using UnityEngine.Audio;
using System;
using System.Threading.Tasks;
using ZenleVia;

public class AudioManager : NSMonoBehaviour
{
    [Serializable]
    public class Sound
    {
        public string name;
        public AudioClip clip;
        public AudioMixerGroup mixer;
        /// <summary>
        /// The Range attributes only bound the inspector sliders, and SetupSource copies these
        /// values to the AudioSource unchanged.
        /// </summary>
        [Range(0, 5)] public float volume = 0.8f;
        [Range(-3, 3)] public float pitch = 1f;
        [Range(0, 256)] public int priority;
        [Range(-1, 1)] public float stereoPan;
        [Range(0, 1)] public float reverbZoneMix;

        public bool loop = false;
        public bool playOnAwake = false;
        public bool bypassReverbZones = false;

        public bool stopOnSceneChanged = true;

        /// <summary>
        /// AudioManager.Awake assigns this, and the private getter lets only Sound's own methods
        /// reach the source. Calling Play or Stop before Awake runs finds Source null.
        /// </summary>
        public AudioSource Source { private get; set; }

        /// <summary>
        /// This must run after Source is assigned. Later edits to the fields reach the AudioSource
        /// only if it runs again.
        /// </summary>
        public void SetupSource()
        {
            Source.outputAudioMixerGroup = this.mixer;
            Source.clip = this.clip;
            Source.loop = this.loop;
            Source.playOnAwake = this.playOnAwake;
            Source.bypassReverbZones = this.bypassReverbZones;
            Source.volume = this.volume;
            Source.pitch = this.pitch;
            Source.priority = this.priority;
            Source.reverbZoneMix = this.reverbZoneMix;
        }

        public void Play()
        {
            Source.Play();
        }

        public void Stop()
        {
            Source.Stop();
        }

        /// <summary>
        /// Waits in unscaled real time, so pausing through timeScale does not stretch the wait. For
        /// a 2 s clip the loop exits once about 2.1 s have accumulated, yielding once per pass.
        /// </summary>
        public async Task Finished()
        {
            // Starting below zero adds a tenth of a second beyond the clip length.
            float runtimeCheck = -.1f;
            while (Source != null && Source.clip.length > runtimeCheck)
            {
                runtimeCheck += Time.unscaledDeltaTime;
                await Task.Yield();
            }
        }
    }


    AudioSource oneShotSource;

    [SerializeField] AudioMixer mainAudioMixer;

    [SerializeField] Sound[] sounds;
    [SerializeField] SoundPack[] packs;

    public static AudioManager Instance { get; private set; }

    private void Awake()
    {
        if (Instance == null)
            Instance = this;
        else
        {
            // Returning before the sources are added keeps the duplicate from attaching extra
            // AudioSources before it is gone.
            Destroy(gameObject);
            return;
        }

        foreach (Sound s in sounds)
        {
            s.Source = gameObject.AddComponent<AudioSource>();
            s.SetupSource();
        }

        foreach (SoundPack soundPack in packs)
        {
            foreach (Sound s in soundPack.sounds)
            {
                s.Source = gameObject.AddComponent<AudioSource>();
                s.SetupSource();
            }
        }

        oneShotSource = gameObject.AddComponent<AudioSource>();

        // The object survives scene loads, which is why HandleActiveSceneChanged stops flagged
        // sounds itself.
        DontDestroyOnLoad(gameObject);
    }

    private void Start()
    {
        // Play any sounds marked "playOnAwake"
        foreach (Sound s in sounds)
        {
            if (s.playOnAwake)
                Play(s.name);
        }

        // Each key serves both as a GameOptionsManager option name and as the exposed mixer
        // parameter that UpdateVolume writes.
        string[] keys = new string[3] { "MainVolume", "MusicVolume", "SfxVolume" };
        foreach (string key in keys)
        {
            float val = GameOptionsManager.GetFloatOption(key);
            UpdateVolume(key, val);
        }
    }

    private void OnEnable()
    {
        UnityEngine.SceneManagement.SceneManager.activeSceneChanged += HandleActiveSceneChanged;

        GameOptionsManager.OnFloatOptionChanged += HandleFloatOptionChanged;
    }

    private void OnDisable()
    {
        UnityEngine.SceneManagement.SceneManager.activeSceneChanged -= HandleActiveSceneChanged;
        GameOptionsManager.OnFloatOptionChanged -= HandleFloatOptionChanged;
    }

    void HandleFloatOptionChanged(string key, float val)
    {
        if (key == "MainVolume" || key == "MusicVolume" || key == "SfxVolume")
            UpdateVolume(key, val);
    }

    void UpdateVolume(string key, float val)
    {
        // Maps a linear 0–1 slider value to decibels. A value of 1 gives 0 dB and 0.5 gives about
        // −6 dB. A value of 0 is clamped to 0.0001, giving −80 dB, so Log10 never sees zero.
        float logVal = Mathf.Log10(Mathf.Clamp(val, 0.0001f, 1f)) * 20;
        mainAudioMixer.SetFloat(key, logVal);
        Logger.Log(string.Format("Setting {0} to {1} dB (original value: {2})", key, logVal, val), this);
    }

    public void Play(string name)
    {
        // Array.Find returns the first Sound with a matching name, so a duplicate name further
        // down the array is never reached.
        Sound s = Array.Find<Sound>(sounds, sound => sound.name == name);
        if (s == null)
        {
            Logger.LogWarning("Sound \"" + name + "\" was not found!", this);
            return;
        }

        s.Play();
    }

    /// <summary>
    /// Because this is async void, callers cannot await it and return at the first await. A pitch
    /// of 0 keeps the Sound's configured pitch.
    /// </summary>
    public async void PlayAtPosition(Sound sound, Vector3 position, float pitch = 0f)
    {
        if (sound == null)
        {
            Logger.LogWarning("Sound \"" + name + "\" was not found!", this);
            return;
        }

        GameObject temp = new GameObject(name + " (temp)") { transform = { position = position } };
        AudioSource audioSource = temp.AddComponent<AudioSource>();

        // Setting up new audio source
        SetupTempAudio(ref audioSource, sound, pitch);

        audioSource.Play();

        // The wait is timed from the Sound's clip length, not by polling the temporary
        // AudioSource.
        await sound.Finished();

        // A destroyed Unity object compares equal to null, so this check skips temp if something
        // else already removed it.
        if (temp != null)
            Destroy(temp);
    }

    public void PlayAtPosition(string name, Vector3 position, float pitch = 0f)
    {
        Sound sound = Array.Find(sounds, sound => sound.name == name);
        PlayAtPosition(sound, position, pitch);
    }

    public void Stop(string name)
    {
        Sound s = Array.Find<Sound>(sounds, sound => sound.name == name);
        if (s == null)
        {
            Logger.LogWarning("Sound \"" + name + "\" was not found!", this);
            return;
        }

        s.Stop();
    }

    /// <summary>
    /// Both overloads share one source. PlayOneShot layers clips on that source without
    /// interrupting earlier ones.
    /// </summary>
    public void PlayOneShot(AudioClip clip)
    {
        oneShotSource.PlayOneShot(clip);
    }

    public void PlayOneShot(AudioClip clip, float volumeScale)
    {
        oneShotSource.PlayOneShot(clip, volumeScale);
    }

    public void SoundPackPlayAny(string packName)
    {
        // Pack names are matched separately from loose sound names, so a pack and a sound may
        // share a name.
        SoundPack soundPack = Array.Find<SoundPack>(packs, pack => pack.name == packName);
        if (soundPack == null)
        {
            Logger.LogWarning("Sound \"" + packName + "\" was not found!", this);
            return;
        }

        soundPack.PlayAny();
    }

    public void SoundPackPlayAnyAtPosition(string packName, Vector3 position, float pitch = 0f)
    {
        SoundPack soundPack = Array.Find<SoundPack>(packs, pack => pack.name == packName);
        if (soundPack == null)
        {
            Logger.LogWarning("Sound \"" + packName + "\" was not found!", this);
            return;
        }

        soundPack.PlayAnyAtPosition(position, pitch);
    }

    #region Sound packs
    [Serializable]
    public class SoundPack
    {
        public string name;
        public Sound[] sounds;

        public void PlayAny()
        {
            // The integer Random.Range excludes its upper bound, so the index falls between 0 and
            // Length−1. An empty pack makes the indexing throw.
            sounds[UnityEngine.Random.Range(0, sounds.Length)].Play();
        }

        public void PlayAnyAtPosition(Vector3 position, float pitch = 0f)
        {
            Sound s = sounds[UnityEngine.Random.Range(0, sounds.Length)];
            // This relies on the static Instance, which is set only after an AudioManager has run
            // Awake.
            Instance.PlayAtPosition(s, position, pitch);
        }

        public void PlaySpecific(string name)
        {
            Sound s = Array.Find<Sound>(sounds, sound => sound.name == name);
            if (s == null)
            {
                Debug.LogWarning("Sound \"" + name + "\" was not found in pack \"" + this.name + "\"!");
                return;
            }

            s.Play();
        }
    }
    #endregion

    public void SoundPackPlaySound(string packName, string soundName)
    {
        SoundPack soundPack = Array.Find<SoundPack>(packs, pack => pack.name == packName);
        if (soundPack == null)
        {
            Logger.LogWarning("Pack \"" + packName + "\" was not found!", this);
            return;
        }

        soundPack.PlaySpecific(soundName);
    }

    void HandleActiveSceneChanged(UnityEngine.SceneManagement.Scene oldScene, UnityEngine.SceneManagement.Scene newScene)
    {
        foreach (Sound s in sounds)
        {
            // Stop(s.name) searches by name again, so with duplicate names it stops the first
            // match.
            if (s.stopOnSceneChanged)
                Stop(s.name);
        }
    }

    /// <summary>
    /// Copies a Sound's settings onto a separate source without touching the Sound's own
    /// AudioSource.
    /// </summary>
    private static void SetupTempAudio(ref AudioSource source, Sound sound, float pitch)
    {
        float p = pitch == 0 ? sound.pitch : pitch;
        source.outputAudioMixerGroup = sound.mixer;
        source.clip = sound.clip;
        source.loop = sound.loop;
        source.playOnAwake = sound.playOnAwake;
        source.bypassReverbZones = sound.bypassReverbZones;
        source.volume = sound.volume;
        source.pitch = p;
        source.priority = sound.priority;
        source.reverbZoneMix = sound.reverbZoneMix;

        source.rolloffMode = AudioRolloffMode.Linear;
        // A spatialBlend of 1 makes the sound fully 3D, fading linearly with distance from the
        // listener.
        source.spatialBlend = 1;
    }
}
