/*
 * Shows a coming soon dialog that closes itself through the panel manager when either the close
 * button or the background mask is clicked. Awake keeps the static instance and OnDestroy clears
 * it.
 */
using UnityEngine;

public class UICommingSoon : UIDialogBase
{
    public const string UIName = "UIComingSoon";
    public UIButton ButtonClose;

    public GameObject BackMask;

    public delegate void ClickCallBack();
    public ClickCallBack CallBack = null;

    public override string GetUIName()
    {
        return UIName;
    }
    private static UICommingSoon _instance;

    public static UICommingSoon GetSingleton()
    {
        return _instance;
    }

    public static bool IsInitialized()
    {
        return _instance != null;
    }

    void Awake()
    {
        base.Awake();
        _instance = this;
    }

    void OnDestroy()
    {
        _instance = null;
    }

    void Start()
    {
        // Both hooks are optional, so a prefab may omit either the button or the mask.
        if (ButtonClose != null)
        {
            EventDelegate.Add(ButtonClose.onClick, OnClose);
        }

        if (BackMask != null)
        {
            UIEventListener.Get(BackMask).onClick = OnBackMask;
        }
    }

    public void OnBackMask(GameObject obj)
    {
        OnClose();
    }

    public void OnClose()
    {
        UIPanelManager.Instance.CloseUI(UIName);
    }
}
