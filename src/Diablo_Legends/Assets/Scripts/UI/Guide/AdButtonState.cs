/*
 * Tints an ad button's background and icon together, black when disabled and white when enabled.
 * Only colour changes.
 */
using UnityEngine;

public class AdButtonState : MonoBehaviour
{
    public UISprite SpriteAdButton;
    public UISprite SpriteAdIcon;

    public void SetDisable()
    {
        SpriteAdButton.color = Color.black;
        SpriteAdIcon.color = Color.black;
    }

    public void SetEnable()
    {
        SpriteAdButton.color = Color.white;
        SpriteAdIcon.color = Color.white;
    }
}
