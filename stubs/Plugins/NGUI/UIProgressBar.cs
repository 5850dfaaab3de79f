// Stands in for NGUI's UIProgressBar, UISlider and UIScrollBar: value (0..1) runs onChange with current set.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Clamped value changes run onChange unless another bar's onChange is already running.
/// </summary>
public class UIProgressBar : MonoBehaviour
{
    public static UIProgressBar current;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (mValue == v) return;
            mValue = v;
            if (current == null)
            {
                current = this;
                EventDelegate.Execute(onChange);
                current = null;
            }
        }
    }
}

public class UISlider : UIProgressBar { }

public class UIScrollBar : UISlider { }
