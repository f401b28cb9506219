/*
 * A singleton that survives scene loads and plays clips on a growing pool of AudioSources attached
 * to its own GameObject, reusing any source that is not playing. One source at a time is tracked
 * as the background track: starting a new one fades the old one out over time and then stops it.
 * An instance must exist in a scene before any static method is called, because they all reach it
 * through the static field.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class SoundManager : MonoBehaviour
{
    public float fadeSpeed = 1f;
    private static SoundManager instance;
    private static List<AudioSource> sources;
    private static AudioSource background;

    void Awake()
    {
        // The first instance owns the shared pool and survives scene loads; any later copy
        // destroys its own GameObject.
        if (instance == null)
        {
            sources = new List<AudioSource>();
            instance = this;
            DontDestroyOnLoad(this.gameObject);
        }

        else
            Destroy(this.gameObject);
    }

    public static AudioSource Play(AudioClip clip, float volume = 1f, bool loop = false, AudioMixerGroup output = null)
    {
        var source = GetSource();
        source.clip = clip;
        source.volume = volume;
        source.loop = loop;
        source.outputAudioMixerGroup = output;
        source.Play();
        return source;
    }

    public static AudioSource PlayInBackground(AudioClip clip, float volume = 1f, bool loop = false,
        AudioMixerGroup output = null)
    {
        instance.StartCoroutine(instance.FadeOut(background));
        background = Play(clip, volume, loop, output);
        return background;
    }

    public static AudioSource PlayRandom(AudioClip[] clips, float volume = 1f,
        bool loop = false, AudioMixerGroup output = null)
    {
        var clip = clips[Random.Range(0, clips.Length)];
        return Play(clip, volume, loop, output);
    }

    static AudioSource GetSource()
    {
        // A looping source keeps playing, so it is not handed out again until it is stopped.
        foreach (var source in sources)
            if (!source.isPlaying)
                return source;

        var newSource = CreateSource();
        newSource.maxDistance = 100f;
        sources.Add(newSource);

        return newSource;
    }

    static AudioSource CreateSource()
    {
        return instance.gameObject.AddComponent<AudioSource>();
    }

    IEnumerator FadeOut(AudioSource source)
    {
        if (source == null) yield break;

        while (source.volume > 0)
        {
            // Volume falls by fadeSpeed per second, so at fadeSpeed 1 a full-volume track fades
            // out in about one second.
            source.volume -= fadeSpeed * Time.deltaTime;
            yield return null;
        }

        source.Stop();
    }
}
