/*
 * Keeps one looping music source and a cache of one AudioSource per sound name, all on the
 * manager's own GameObject. Clips are looked up by name in clips; an unknown name logs a warning
 * and the call does nothing. Volumes set here are stored, so sources created later start at them,
 * and they are applied at once to sources that already exist.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 声音管理: background music on one looping source, each sound on a source of its own, clips
/// found by name in clips.
/// </summary>
public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Awake sets this and OnDestroy clears it; Instance searches the scene only while it is null.
    /// </summary>
    private static AudioManager _instance;

    public List<AudioClip> clips;

    private AudioSource musicSource;
    /// <summary>
    /// Keyed by clip name; each name gets its source on its first PlaySound and keeps it from then
    /// on.
    /// </summary>
    private Dictionary<string, AudioSource> soundSources = new Dictionary<string, AudioSource>();
    private float musicVolume = 1;
    private float soundVolume = 1;

    public static AudioManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType(typeof(AudioManager)) as AudioManager;
            }
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
    }

    void OnDestroy()
    {
        _instance = null;
    }

    public AudioSource CreateSoundSource(Transform trans, AudioClip clip, float volume, float pitch, bool loop, bool playOnAwake)
    {
        // Adds a new AudioSource to trans's GameObject on every call, so a caller that wants to
        // reuse a source must keep the one returned.
        AudioSource source = trans.gameObject.AddComponent<AudioSource>();
        source.clip = clip;
        source.volume = volume;
        source.pitch = pitch;
        source.loop = loop;
        source.playOnAwake = playOnAwake;
        if (playOnAwake)
        {
            source.Play();
        }
        return source;
    }

    public void PlayMusic(string name)
    {
        AudioClip clip = FindClip(name);
        if (clip == null)
        {
            return;
        }
        if (musicSource == null)
        {
            // Created without playing; the Play below starts it. Later calls reuse this source and
            // swap the clip only when it differs.
            musicSource = CreateSoundSource(transform, clip, musicVolume, 1, true, false);
        }
        else if (musicSource.clip != clip)
        {
            musicSource.Stop();
            musicSource.clip = clip;
        }
        musicSource.Play();
    }

    public void PlaySound(string name, bool loop = false)
    {
        AudioClip clip = FindClip(name);
        if (clip == null)
        {
            return;
        }
        AudioSource source;
        if (!soundSources.TryGetValue(name, out source))
        {
            source = CreateSoundSource(transform, clip, soundVolume, 1, loop, false);
            soundSources.Add(name, source);
        }
        // The loop flag is set again on every call, so PlaySound(name) after PlaySound(name, true)
        // plays without looping.
        source.loop = loop;
        source.Play();
    }

    public void StopSound(string name)
    {
        AudioSource source;
        if (soundSources.TryGetValue(name, out source))
        {
            source.Stop();
        }
    }

    public void SetMusicVolume(float volume)
    {
        musicVolume = volume;
        if (musicSource != null)
        {
            musicSource.volume = volume;
        }
    }

    public void SetSoundVolume(float volume)
    {
        soundVolume = volume;
        foreach (AudioSource source in soundSources.Values)
        {
            source.volume = volume;
        }
    }

    private AudioClip FindClip(string name)
    {
        // Find returns null when no clip has that name.
        AudioClip clip = clips.Find(c => c.name == name);
        if (clip == null)
        {
            Debug.LogWarning("AudioManager: no clip named " + name);
        }
        return clip;
    }
}
