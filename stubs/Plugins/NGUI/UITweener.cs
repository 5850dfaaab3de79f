// Stands in for NGUI's UITweener (with this game's eventParam, ResetToEnd, cachedGameObject): plays a value over duration after delay and calls its finish callbacks.
using System.Collections.Generic;
using UnityEngine;

public class UITweener : MonoBehaviour
{
    public enum Style
    {
        Once,
        Loop,
        PingPong,
    }

    public Style style = Style.Once;
    public float delay;
    public float duration = 1f;
    public bool ignoreTimeScale = true;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    public GameObject eventReceiver;
    public string callWhenFinished;
    public string eventParam;

    bool mStarted;
    float mDelayLeft;
    float mFactor;
    float mDirection = 1f;

    public GameObject cachedGameObject
    {
        get { return gameObject; }
    }

    void Update()
    {
        float delta = ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
        if (!mStarted)
        {
            mStarted = true;
            mDelayLeft = delay;
        }
        if (mDelayLeft > 0f)
        {
            mDelayLeft -= delta;
            if (mDelayLeft > 0f) return;
            delta = -mDelayLeft;
        }
        mFactor += (duration > 0f ? delta / duration : 1f) * mDirection;

        if (style == Style.Loop)
        {
            if (mFactor > 1f || mFactor < 0f) mFactor -= Mathf.Floor(mFactor);
        }
        else if (style == Style.PingPong)
        {
            if (mFactor > 1f)
            {
                mFactor = 2f - mFactor;
                mDirection = -mDirection;
            }
            else if (mFactor < 0f)
            {
                mFactor = -mFactor;
                mDirection = -mDirection;
            }
        }
        else if (mDirection > 0f ? mFactor >= 1f : mFactor <= 0f)
        {
            mFactor = Mathf.Clamp01(mFactor);
            Sample(mFactor, true);
            enabled = false;
            // No static current tweener is set around these calls, unlike NGUI, where handlers can
            // read UITweener.current.
            EventDelegate.Execute(onFinished);
            if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
            {
                eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
            }
            return;
        }
        Sample(mFactor, false);
    }

    /// <summary>
    /// The factor reaches OnUpdate unchanged, so every tween here is linear, while NGUI's Sample
    /// first shapes it with the easing method and the animation curve.
    /// </summary>
    public void Sample(float factor, bool isFinished)
    {
        OnUpdate(factor, isFinished);
    }

    protected virtual void OnUpdate(float factor, bool isFinished) { }

    public void Play()
    {
        Play(true);
    }

    public void Play(bool forward)
    {
        mDirection = forward ? 1f : -1f;
        enabled = true;
    }

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }

    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = mDirection < 0f ? 1f : 0f;
        Sample(mFactor, false);
    }

    public void ResetToEnd()
    {
        mStarted = false;
        mFactor = mDirection < 0f ? 0f : 1f;
        Sample(mFactor, false);
    }

    // the timing part of this game's TweenAlpha/TweenScale.Copy
    protected void CopyTiming(UITweener other)
    {
        style = other.style;
        delay = other.delay;
        duration = other.duration;
        ignoreTimeScale = other.ignoreTimeScale;
    }
}
