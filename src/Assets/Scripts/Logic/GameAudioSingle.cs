/*
 * Tracks how long a one-shot sound is busy: PlayWav sets the start time to now plus the delay, and
 * IsEdle turns true once mClipLength more seconds have passed. For example, a call at time 10 with
 * delay 0.5 and length 2 is busy until 12.5.
 */
using UnityEngine;

/// <summary>
/// A wav sound played once
/// </summary>
public class GameAudioSingle : MonoBehaviour
{
    public float mLastPlayTime;
    public float mClipLength;

    public void PlayWav(string name, float delayTime)
    {
        mLastPlayTime = Time.time + delayTime;
    }

    public float GetClipLength()
    {
        return mClipLength;
    }

    public bool IsEdle()
    {
        return Time.time >= mLastPlayTime + mClipLength;
    }
}
