// Stands in for NGUI's ActiveAnimation (with this game's eventParam): plays an Animation and calls its finish callbacks after the clip's length.
using System.Collections.Generic;
using AnimationOrTween;
using UnityEngine;

public class ActiveAnimation : MonoBehaviour
{
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    public GameObject eventReceiver;
    public string callWhenFinished;
    public string eventParam;

    float mTimeLeft;

    public static ActiveAnimation Play(Animation anim, Direction playDirection)
    {
        return Play(anim, null, playDirection);
    }

    /// <summary>
    /// playDirection is ignored and the clip always plays forward, while NGUI's ActiveAnimation can
    /// also play it in reverse.
    /// </summary>
    public static ActiveAnimation Play(Animation anim, string clipName, Direction playDirection)
    {
        ActiveAnimation aa = anim.GetComponent<ActiveAnimation>();
        if (aa == null) aa = anim.gameObject.AddComponent<ActiveAnimation>();
        aa.onFinished.Clear();
        AnimationClip clip = string.IsNullOrEmpty(clipName) ? anim.clip : anim.GetClip(clipName);
        aa.mTimeLeft = clip != null ? clip.length : 0f;
        if (string.IsNullOrEmpty(clipName)) anim.Play();
        else anim.Play(clipName);
        aa.enabled = true;
        return aa;
    }

    void Update()
    {
        mTimeLeft -= RealTime.deltaTime;
        if (mTimeLeft > 0f) return;
        enabled = false;
        EventDelegate.Execute(onFinished);
        if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
        {
            eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
        }
    }
}
