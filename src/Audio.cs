/*
 * Holds serializable audio entries: each Audio ties a named clip to a list of scene ids and an
 * AudioOptions set of playback settings. Every Audio constructor leaves scenesUsed non-null, and
 * AudioOptions overloads fill any setting not passed with the same defaults as the parameterless
 * constructor.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Audio
{
    [Tooltip("Name of the sfx, this will be used as id to play the sfx later.")]
    public string name;
    [Tooltip("Audio asset")]
    public AudioClip clip;
    [Tooltip("Ids of the scenes where this sfx is used, if it's empty, will be active in all the scenes.")]
    public List<int> scenesUsed;

    public AudioOptions audioOptions;


    /// <summary>
    /// Options built here equal AudioOptions defaults: volume 1, no loop, play on awake, pitch 1,
    /// priority 128.
    /// </summary>
    public Audio(string name, AudioClip clip)
    {
        this.name = name;
        this.clip = clip;
        this.scenesUsed = new List<int>();
        audioOptions = new AudioOptions(1, false, true, 1.0f, 128);
    }

    public Audio(string name, AudioClip clip, List<int> scenesUsed)
    {
        this.name = name;
        this.clip = clip;
        // A null list becomes an empty one; a non-null list is kept by reference, so later changes
        // by the caller show up here.
        if (scenesUsed != null) { this.scenesUsed = scenesUsed; }
        else { this.scenesUsed = new List<int>(); }
        audioOptions = new AudioOptions(1, false, true, 1.0f, 128);
    }
    public Audio(string name, AudioClip clip, List<int> scenesUsed, AudioOptions audioOptions)
    {
        this.name = name;
        this.clip = clip;
        if (scenesUsed != null) { this.scenesUsed = scenesUsed; }
        else { this.scenesUsed = new List<int>(); }
        // Unlike the other constructors, no default is substituted, so a null argument leaves
        // audioOptions null.
        this.audioOptions = audioOptions;
    }
}
[Serializable]
public class AudioOptions
{
    [Tooltip("Set the source to loop. If loop points are defined in the clip, these will be respected.")]
    public bool loop;
    /// <summary>
    /// Range only bounds the inspector slider; constructors do not clamp, so a volume of 2 passed
    /// in code is kept as 2.
    /// </summary>
    [Range(0, 1)]
    public float volume = 1;
    [Tooltip("Play sound when the scene loads")]
    public bool playOnAwake = true;
    [Range(-3, 3)]
    public float pitch = 1;
    [Range(0, 255)]
    public int priority = 128;

    public AudioOptions()
    {
        this.volume = 1.0f;
        this.loop = false;
        this.playOnAwake = true;
        this.pitch = 1.0f;
        this.priority = 128;
    }
    /// <summary>
    /// Each longer overload adds the next parameter in order, and anything not passed keeps the
    /// parameterless defaults.
    /// </summary>
    public AudioOptions(float volume)
    {
        this.volume = volume;
        this.loop = false;
        this.playOnAwake = true;
        this.pitch = 1.0f;
        this.priority = 128;
    }
    public AudioOptions(float volume, bool loop)
    {
        this.volume = volume;
        this.loop = loop;
        this.playOnAwake = true;
        this.pitch = 1.0f;
        this.priority = 128;
    }
    public AudioOptions(float volume, bool loop, bool playOnAwake)
    {
        this.volume = volume;
        this.loop = loop;
        this.playOnAwake = playOnAwake;
        this.pitch = 1.0f;
        this.priority = 128;
    }
    public AudioOptions(float volume, bool loop, bool playOnAwake, float pitch)
    {
        this.volume = volume;
        this.loop = loop;
        this.playOnAwake = playOnAwake;
        this.pitch = pitch;
        this.priority = 128;
    }
    public AudioOptions(float volume, bool loop, bool playOnAwake, float pitch, int priority)
    {
        this.volume = volume;
        this.loop = loop;
        this.playOnAwake = playOnAwake;
        this.pitch = pitch;
        this.priority = priority;
    }
}
