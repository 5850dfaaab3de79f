using UnityEngine;

/// <summary>
/// 单次播放的wav声效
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
