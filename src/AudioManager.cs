/*
 * A request goes through PlayAudioWithKey, which finds the table entry by key and routes music to
 * the single musicSource and sounds to a pooled source. Play then clears any earlier sequence on
 * that source, and PlayClip picks a clip index with Pick and loads the clip through the Clip
 * cache. Sources playing LoopSequence entries are kept in sequences, and Update starts the next
 * picked clip whenever one of them falls silent. For DoNotLoop entries, onFinished is called by a
 * coroutine that waits the clip's length.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// Plays the sound table's entries by key. A sound plays only while sounds are enabled, music only
/// while music is enabled; both settings are kept in the prefs ("Sounds", "Music"). A clip missing
/// from Resources is a blank clip named by the sound.
/// </summary>
public class AudioManager : SingletonMonoBehaviour<AudioManager>
{
    private const string SOUNDS_FOLDER = "Sounds/";

    [SerializeField] private List<SoundItem> sounds = new List<SoundItem>();

    private readonly Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();
    /// <summary>
    /// The last index picked for each sound key, shared by every source playing that key;
    /// RandomNotSameTwice and Sequence read it.
    /// </summary>
    private readonly Dictionary<string, int> lastPicked = new Dictionary<string, int>();
    /// <summary>
    /// Sources currently playing a LoopSequence entry, mapped to that entry; Play and Stop remove a
    /// source before anything else touches it.
    /// </summary>
    private readonly Dictionary<AudioSource, SoundItem> sequences = new Dictionary<AudioSource, SoundItem>();
    /// <summary>
    /// Pool of sound sources; it grows when none is idle and is never shrunk.
    /// </summary>
    private readonly List<AudioSource> soundSources = new List<AudioSource>();
    private AudioSource musicSource;
    private SoundItem currentMusic;

    public bool IsSoundsEnabled
    {
        get { return CustomPlayerPrefs.GetInt(GamePrefs.SOUNDS_KEY, 1) == 1; }
    }

    public bool IsMusicEnabled
    {
        get { return CustomPlayerPrefs.GetInt(GamePrefs.MUSIC_KEY, 1) == 1; }
    }

    protected override void Awake()
    {
        base.Awake();
        musicSource = gameObject.AddComponent<AudioSource>();
    }

    public void EnableSounds()
    {
        CustomPlayerPrefs.SetInt(GamePrefs.SOUNDS_KEY, 1, true);
    }

    public void DisableSounds()
    {
        CustomPlayerPrefs.SetInt(GamePrefs.SOUNDS_KEY, 0, true);
        foreach (var source in soundSources)
        {
            Stop(source);
        }
    }

    /// <summary>
    /// Starts again the music last asked for, if any.
    /// </summary>
    public void EnableMusic()
    {
        CustomPlayerPrefs.SetInt(GamePrefs.MUSIC_KEY, 1, true);
        if (currentMusic != null)
        {
            Play(musicSource, currentMusic, null);
        }
    }

    public void DisableMusic()
    {
        CustomPlayerPrefs.SetInt(GamePrefs.MUSIC_KEY, 0, true);
        Stop(musicSource);
    }

    /// <summary>
    /// Plays the entry with that key; music replaces the music playing. onFinished is called when a
    /// clip played once ends.
    /// </summary>
    public void PlayAudioWithKey(string key, Action onFinished = null)
    {
        var item = sounds.Find(sound => sound.key == key);
        if (item == null)
        {
            CustomDebug.LogWarning("no sound with key " + key);
        }
        else if (item.isMusic)
        {
            // The music is remembered even while music is disabled, so a later EnableMusic can
            // start it.
            currentMusic = item;
            if (IsMusicEnabled)
            {
                Play(musicSource, item, onFinished);
            }
        }
        else if (IsSoundsEnabled)
        {
            // The first source that is not playing is reused; only when every source is busy is a
            // new one added.
            var source = soundSources.Find(s => !s.isPlaying);
            if (source == null)
            {
                source = gameObject.AddComponent<AudioSource>();
                soundSources.Add(source);
            }
            Play(source, item, onFinished);
        }
    }

    /// <summary>
    /// A source playing a looped sequence starts the next clip when one ends.
    /// </summary>
    private void Update()
    {
        // A sequence entry with no clips gets a null from PlayClip, its source stays silent, and
        // it is tried again every frame.
        foreach (var pair in new List<KeyValuePair<AudioSource, SoundItem>>(sequences))
        {
            if (!pair.Key.isPlaying)
            {
                PlayClip(pair.Key, pair.Value);
            }
        }
    }

    private void Play(AudioSource source, SoundItem item, Action onFinished)
    {
        // Clearing first means a source reused for a non-sequence entry stops being restarted by
        // Update.
        sequences.Remove(source);
        var clip = PlayClip(source, item);
        if (item.loopMode == SoundLoopMode.LoopSequence)
        {
            sequences[source] = item;
        }
        else if (item.loopMode == SoundLoopMode.DoNotLoop && onFinished != null && clip != null)
        {
            // Only single-play entries that produced a clip schedule onFinished; looped entries
            // never call it.
            StartCoroutine(CallWhenEnded(clip.length, onFinished));
        }
    }

    private void Stop(AudioSource source)
    {
        sequences.Remove(source);
        source.Stop();
    }

    private AudioClip PlayClip(AudioSource source, SoundItem item)
    {
        // An entry with no clips plays nothing and returns null, so no onFinished is scheduled.
        if (item.clips.Count == 0)
        {
            return null;
        }
        source.clip = Clip(item.clips[Pick(item)]);
        // LoopSubitem loops the one picked clip, while LoopSequence plays each clip once and lets
        // Update pick the next.
        source.loop = item.loopMode == SoundLoopMode.LoopSubitem;
        source.Play();
        return source.clip;
    }

    private int Pick(SoundItem item)
    {
        int count = item.clips.Count;
        int last;
        bool hasLast = lastPicked.TryGetValue(item.key, out last);
        int index = 0;
        switch (item.pickMode)
        {
            case SoundPickSubItemMode.Random:
                index = Random.Range(0, count);
                break;
            case SoundPickSubItemMode.RandomNotSameTwice:
                // The last clip is excluded by drawing from one fewer index and shifting draws at
                // or above it up by one. For example, with 4 clips and last 2, Range(0,3) gives 0,
                // 1 or 2, and 2 becomes 3, so the result is 0, 1 or 3. A single clip always gives
                // 0.
                index = Random.Range(0, hasLast && count > 1 ? count - 1 : count);
                if (hasLast && count > 1 && index >= last)
                {
                    index++;
                }
                break;
            case SoundPickSubItemMode.Sequence:
                // The sequence wraps: with 4 clips and last 3, the next index is (3+1)%4 = 0.
                index = hasLast ? (last + 1) % count : 0;
                break;
        }
        lastPicked[item.key] = index;
        return index;
    }

    private AudioClip Clip(string clipName)
    {
        AudioClip clip;
        if (!clips.TryGetValue(clipName, out clip))
        {
            clip = Resources.Load<AudioClip>(SOUNDS_FOLDER + clipName);
            if (clip == null)
            {
                // A missing clip becomes silence of 44100 samples at 44100 Hz, one second long,
                // and is cached like a loaded clip.
                clip = AudioClip.Create(clipName, 44100, 1, 44100, false);
            }
            clips[clipName] = clip;
        }
        return clip;
    }

    private IEnumerator CallWhenEnded(float seconds, Action onFinished)
    {
        // Real time is used, so a zero time scale does not delay the callback.
        yield return new WaitForSecondsRealtime(seconds);
        onFinished();
    }
}
