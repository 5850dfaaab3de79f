/*
 * Base for dialog panels that own a background mask. On wake it stretches the mask widget's
 * anchors outward by 10 units on every edge. On focus changes it shows or hides the mask to match
 * the focus. Subclasses can call the protected click handler to play the shared click sound.
 */
using UnityEngine;

public abstract class UIDialogBase : UIPanelBase
{
    public GameObject m_objMask;

    public bool m_autoContrlMask = true;

    protected void Awake()
    {
        base.Awake();

        if (m_objMask != null)
        {
            var widgetMask = m_objMask.GetComponent<UIWidget>();
            if (widgetMask != null)
            {
                // Negative left and bottom offsets and positive right and top offsets push each
                // edge outward, so the mask grows by 20 units on each axis.
                widgetMask.leftAnchor.absolute = -10;
                widgetMask.rightAnchor.absolute = 10;
                widgetMask.bottomAnchor.absolute = -10;
                widgetMask.topAnchor.absolute = 10;
            }
        }
    }

    /// <summary>
    /// Static entry point that lets outside code run the protected Awake on a given dialog.
    /// </summary>
    public static void AwakeUIDialogBase(UIDialogBase dialog)
    {
        dialog.Awake();
    }

    protected void DefaultOnButtonClick(GameObject go)
    {
        FMODAudioPlayer.SharedInstance().PlaySoundEffect("event:/SFX/UI/UI_Click");
    }

    public override void OnFocusStateChange(bool gotFocus, UIPanelBase ui)
    {
        base.OnFocusStateChange(gotFocus, ui);

        if (m_autoContrlMask && m_objMask != null)
        {
            if (!gotFocus)
            {
                //防止关闭时遮罩先消失的情况，先激活遮罩，过一帧再关闭遮罩
                if (gameObject.activeInHierarchy)
                {
                    // The delayed hide is handed this component and is used only while the object
                    // is active in the hierarchy. A dialog that is already inactive hides its mask
                    // at once instead.
                    UIUtility.DelayFrameActive(1, m_objMask, false, this);
                }
                else
                {
                    m_objMask.SetActive(gotFocus);
                }
            }
            else
            {
                m_objMask.SetActive(gotFocus);
            }
        }
    }
}
