// Stands in for NGUI's UICamera: the touch state the player's clicks and presses set (no ray casts).
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps touch state without ray casts; GetMouse indexes three fixed buttons, and GetTouch may
/// return null.
/// </summary>
public class UICamera : MonoBehaviour
{
    public class MouseOrTouch
    {
        public Vector2 pos;
        public GameObject current;
        public GameObject pressed;
    }

    public static UICamera current;
    public static MouseOrTouch currentTouch;
    public static GameObject hoveredObject;

    static MouseOrTouch[] mMouse = { new MouseOrTouch(), new MouseOrTouch(), new MouseOrTouch() };
    static Dictionary<int, MouseOrTouch> mTouches = new Dictionary<int, MouseOrTouch>();

    public static MouseOrTouch GetMouse(int button)
    {
        return mMouse[button];
    }

    public static MouseOrTouch GetTouch(int id, bool createIfMissing)
    {
        MouseOrTouch touch;
        if (!mTouches.TryGetValue(id, out touch) && createIfMissing)
        {
            touch = new MouseOrTouch();
            mTouches.Add(id, touch);
        }
        return touch;
    }
}
