/*
 * Puts a string looked up by id into the UILabel on this object, or uses it as the sprite name of
 * the UISprite there. It does this in Start and again each time the object is re-enabled. When a
 * parent button tweens this very sprite, the button's normal sprite is set as well, so the button
 * shows the new sprite in its normal state.
 */
using UnityEngine;

[RequireComponent(typeof(UIWidget))]
[ExecuteInEditMode]
public class UILanguageLocalize : MonoBehaviour
{
    [HideInInspector]
    public UILabel Label;
    [HideInInspector]
    public UISprite Sprite;

    public TEXT_DEFINES.ID id = TEXT_DEFINES.ID.UI_text_1;
    /// <summary>
    /// Stops OnEnable from localizing before Start has cached the widget, since on first activation
    /// OnEnable runs before Start.
    /// </summary>
    bool mStarted;

    void OnEnable()
    {
        if (mStarted)
        {
            OnLocalize();
        }
    }

    void Start()
    {
        UIWidget widget = GetComponent<UIWidget>();

        // At most one of these casts succeeds and the other stays null, which decides which branch
        // OnLocalize runs.
        Label = widget as UILabel;
        Sprite = widget as UISprite;

        mStarted = true;
        OnLocalize();
    }

    void OnLocalize()
    {
        if (Label != null)
        {
            Label.text = Utility.GetString(id);           
        }

        if(Sprite != null)
        {
            UIButton uiBtn = NGUITools.FindInParents<UIButton>(Sprite.gameObject);
            string sprite = Utility.GetString(id);
            if (uiBtn != null && uiBtn.tweenTarget == Sprite.gameObject)
            {
                uiBtn.normalSprite = sprite;
            }
            Sprite.spriteName = sprite;
            Sprite.MakePixelPerfect();
        }
    }
}
