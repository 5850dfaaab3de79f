/*
 * Shows the combo count and replays its animation from the beginning on every change.
 */
using UnityEngine;

public class ComboItem : MonoBehaviour
{
    public Animation manimation;

    public UILabel comboText;

    public void ComboChange(int combo)
    {
        manimation.Stop();
        comboText.text = combo.ToString();

        ActiveAnimation.Play(manimation, AnimationOrTween.Direction.Forward);
    }
}
