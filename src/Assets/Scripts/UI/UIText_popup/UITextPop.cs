/*
 * Shows a localized text popup. Its back button closes it and then runs an optional callback with
 * the stored data, while the optional close button dismisses it without the callback.
 */
using UnityEngine;

public class UITextPop : UIPanelBase
{
    public const string UIName = "UIText_popup";

    public UIButton btnBack;
    public UILabel labelText;
    public UIButton buttonClose;

    private static UITextPop _instance;

    public object Data;
    public CallBack CallBackOnClick;

    public override string GetUIName()
    {
        return UIName;
    }

    public static UITextPop GetSingleton()
    {
        return _instance;
    }

    public static bool IsInitialized()
    {
        return _instance != null;
    }

    void OnDestroy()
    {
        CallBackOnClick = null;
    }

    void Awake()
    {
        _instance = this;
    }

    void Start()
    {
        EventDelegate.Add(btnBack.onClick, OnClickBack);
        EventDelegate.Add(buttonClose.onClick, OnClickClose);
        Init();
    }

    public void SetText(TEXT_DEFINES.ID index, bool close = false)
    {
        labelText.text = Utility.GetString(index);
        // The close button appears only when the caller passes true.
        buttonClose.gameObject.SetActive(close);
    }

    public void SetCallBack(CallBack del, object data)
    {
        if (CallBackOnClick != null)
        {
            CallBackOnClick = null;
        }
        // Replaces any earlier callback and its data, so only the latest pair runs.
        CallBackOnClick = del;
        Data = data;
    }

    void OnClickBack()
    {
        // Closes before invoking, and clears the callback afterward so a later click cannot run it
        // twice.
        UIPanelManager.Instance.CloseUI(UIName);
        if (CallBackOnClick != null)
        {
            CallBackOnClick(Data);
            CallBackOnClick = null;
        }
    }

    void OnClickClose()
    {
        // Drops the callback so it never fires for this showing.
        CallBackOnClick = null;
        UIPanelManager.Instance.CloseUI(UIName);
    }

    void Init()
    {

    }
}
