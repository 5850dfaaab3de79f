using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The audio sources of an actor
/// </summary>
public class SoundDevice : MonoBehaviour
{
    public List<AudioSource> mAuidoSource = new List<AudioSource>();
}
