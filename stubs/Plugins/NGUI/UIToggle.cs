// Stands in for NGUI's UIToggle: a click flips value; toggles of one group act as radio buttons; onChange runs with current set.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : MonoBehaviour
{
    static List<UIToggle> mActive = new List<UIToggle>();

    public static UIToggle current;

    public int group;
    public bool startsActive;
    public bool optionCanBeNone;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    bool mIsActive;
    bool mStarted;

    public bool value
    {
        get { return mStarted ? mIsActive : startsActive; }
        set
        {
            if (!mStarted) startsActive = value;
            else if (group == 0 || value || optionCanBeNone) Set(value);
        }
    }

    void OnEnable() { mActive.Add(this); }

    void OnDisable() { mActive.Remove(this); }

    void Start()
    {
        if (mStarted) return;
        mStarted = true;
        mIsActive = !startsActive;
        Set(startsActive);
    }

    // As in NGUI: a disabled collider makes the toggle refuse clicks
    void OnClick()
    {
        Collider c = GetComponent<Collider>();
        if (enabled && (c == null || c.enabled)) value = !value;
    }

    void Set(bool state)
    {
        if (mIsActive == state) return;
        if (state && group != 0)
        {
            foreach (UIToggle t in mActive.ToArray())
            {
                if (t != null && t != this && t.group == group && t.mIsActive) t.Set(false);
            }
        }
        mIsActive = state;
        UIToggle last = current;
        current = this;
        EventDelegate.Execute(onChange);
        current = last;
    }
}
