// Stands in for NGUI's TweenPosition, TweenScale, TweenAlpha (with this game's Copy) and TweenHeight.
using UnityEngine;

/// <summary>
/// Each tween linearly blends from and to by the factor into one property; alpha and height tweens
/// skip objects lacking UIRect or UIWidget.
/// </summary>
public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localPosition = from * (1f - factor) + to * factor;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localScale = from * (1f - factor) + to * factor;
    }

    public void Copy(TweenScale other)
    {
        from = other.from;
        to = other.to;
        CopyTiming(other);
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        UIRect rect = GetComponent<UIRect>();
        if (rect != null) rect.alpha = Mathf.Lerp(from, to, factor);
    }

    public void Copy(TweenAlpha other)
    {
        from = other.from;
        to = other.to;
        CopyTiming(other);
    }
}

public class TweenHeight : UITweener
{
    public int from = 100;
    public int to = 100;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null) widget.height = Mathf.RoundToInt(from * (1f - factor) + to * factor);
    }
}
