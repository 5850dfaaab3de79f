// Stands in for NGUI's UIButtonColor and UIButton (with this game's btnText/btnTextSpr): OnClick runs the onClick list.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps only the tween target, while NGUI's UIButtonColor also tweens that target's colour on
/// hover and press, which does not happen here.
/// </summary>
public class UIButtonColor : MonoBehaviour
{
    [System.NonSerialized] GameObject mTweenTarget;

    public GameObject tweenTarget
    {
        get { return mTweenTarget != null ? mTweenTarget : gameObject; }
        set { mTweenTarget = value; }
    }

    // As in NGUI: a disabled collider (or component) makes the button refuse clicks.
    public virtual bool isEnabled
    {
        get
        {
            if (!enabled) return false;
            Collider c = GetComponent<Collider>();
            return c == null || c.enabled;
        }
        set
        {
            Collider c = GetComponent<Collider>();
            if (c != null) c.enabled = value;
            else enabled = value;
        }
    }
}

public class UIButton : UIButtonColor
{
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();
    public string pressedSprite;
    public UILabel btnText;
    public UISprite btnTextSpr;

    [SerializeField] string mNormalSprite;

    public string normalSprite
    {
        get { return mNormalSprite; }
        set
        {
            mNormalSprite = value;
            UISprite sprite = tweenTarget.GetComponent<UISprite>();
            if (sprite != null) sprite.spriteName = value;
        }
    }

    protected virtual void OnClick()
    {
        if (current == null && isEnabled)
        {
            current = this;
            EventDelegate.Execute(onClick);
            current = null;
        }
    }
}
