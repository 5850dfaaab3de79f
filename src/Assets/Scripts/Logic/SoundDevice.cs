using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 角色身上的音源组
/// </summary>
public class SoundDevice : MonoBehaviour
{
    public List<AudioSource> mAuidoSource = new List<AudioSource>();
}
