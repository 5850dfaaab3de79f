using UnityEngine;

/// <summary>
/// A bar of values from 0 to max: the current value, the value it goes to, and "value/max" on a label
/// </summary>
public class PowerBar : MonoBehaviour
{
    public UIProgressBar mBar;
    public UIProgressBar mNextBar;
    public UILabel mLabel;

    public void SetValue(int current, int next, int max)
    {
        mBar.value = max > 0 ? (float)current / max : 0f;
        mNextBar.value = max > 0 ? (float)next / max : 0f;
        mLabel.text = next + "/" + max;
    }
}
