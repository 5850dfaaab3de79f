using UnityEngine;

/// <summary>
/// FMOD事件音效
/// </summary>

public class FMODEventSound : MonoBehaviour
{
#if !UNITY_FLASH
    public enum Trigger
    {
        OnClick,
    }

    //避免误写，让设计师们看得更明白，用以替代UIPlaySound中的trigger
    [FMODUnity.EventRef]
    public string EventSound = string.Empty;
    public Trigger trigger;

    private bool mIsOver = false;

    bool canPlay
    {
        get
        {
            if (!enabled) return false;
            UIButton btn = GetComponent<UIButton>();
            return (btn == null || btn.isEnabled);
        }
    }

    void OnEnable()
    {
    }

    void OnDisable()
    {
    }


    void OnHover(bool isOver)
    {
    }

    void OnPress(bool isPressed)
    {
    }

    void OnClick()
    {
        if (canPlay && trigger == Trigger.OnClick)
        {
            FMODAudioPlayer.SharedInstance().PlaySoundEffect(EventSound);
        }
    }

    void OnSelect(bool isSelected)
    {
    }

    public void Play()
    {
    }
#endif
}
