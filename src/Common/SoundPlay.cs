/*
 * Serializable pairing of a delay with an FMOD event path, which the EventRef attribute lets you
 * pick in the inspector.
 */
using System;
using UnityEngine;

[Serializable]
public class SoundPlay
{
    public float delay;
    [FMODUnity.EventRef]
    public string sound = string.Empty;

    public SoundPlay(float _delay, string _sound)
    {
        delay = _delay;
        sound = _sound;
    }
}
