/*
 * Marks a pooled looping sound as busy: PlayWav stores the clip name and the start time and
 * activates the object. The sound counts as idle only while the object is inactive, so it stays
 * busy until HideGameObject deactivates it.
 */
using UnityEngine;

/// <summary>
/// A looping wav sound
/// </summary>
public class GameAudioLoop : MonoBehaviour
{
    public float mLastPlayTime;
    private string mClipName;

    public void PlayWav(string name, float hideTime)
    {
        mClipName = name;
        mLastPlayTime = Time.time;
        gameObject.SetActive(true);
    }

    public string GetClipName()
    {
        return mClipName;
    }

    public bool IsEdle()
    {
        return !gameObject.activeSelf;
    }

    public void HideGameObject()
    {
        gameObject.SetActive(false);
    }
}
