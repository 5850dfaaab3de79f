/*
 * Confirmation dialog with a static instance set in Awake and cleared in OnDestroy. Show fills the
 * text and stores one confirm and an optional cancel callback. The confirm button runs the confirm
 * callback, the close button runs the cancel callback, and either button then closes the dialog
 * through UIPanelManager.
 */
using UnityEngine;
using System;

public class UISecondConfirm : UIDialogBase
{
    public const string UIName = "UISecondConfirm";
    public UILabel desc;
    public UIButton btnConfirm;
    public UIButton ButtonClose;

    private UILabel lbl_confirmBtn;

    public delegate void CallBackConfirmDelegate();
    public CallBackConfirmDelegate CallBackConfirm;
    public Action ActionCancel;
    /// <summary>
    /// Holds the latest instance whose Awake has run; IsInitialized reports whether one exists.
    /// </summary>
    static UISecondConfirm _instance;

    public override string GetUIName()
    {
        return UIName;
    }
    public static UISecondConfirm GetSingleton()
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
        // Show depends on this label, so it must run after Awake.
        lbl_confirmBtn = btnConfirm.GetComponentInChildren<UILabel>();
    }

    void OnDestroy()
    {
        _instance = null;
    }

    void Start()
    {
        if (btnConfirm != null)
        {
            // Handlers are attached only for buttons assigned in the Inspector.
            EventDelegate.Add(btnConfirm.onClick, OnConfirm);
        }
        if (ButtonClose != null)
        {
            EventDelegate.Add(ButtonClose.onClick, OnClose);
        }
    }

    /// <summary>
    /// Replaces any callbacks from an earlier Show, so each showing keeps only its own pair.
    /// </summary>
    void SetEvnetCallBackDelegate(CallBackConfirmDelegate del, Action cancel = null)
    {
        if (CallBackConfirm != null)
        {
            CallBackConfirm = null;
        }
        if (ActionCancel != null)
        {
            ActionCancel = null;
        }
        CallBackConfirm = del;
        ActionCancel = cancel;
    }

    public void Show(TEXT_DEFINES.ID textIndex, CallBackConfirmDelegate del, Action cancel= null)
    {
        // This overload uses the default confirm text; the other takes the caller's label.
        lbl_confirmBtn.text = Utility.GetString(TEXT_DEFINES.ID.UI_text_47);
        this.desc.text = Utility.GetString(textIndex);
        SetEvnetCallBackDelegate(del, cancel);
    }

    public void Show(string btnConfirmLabel, TEXT_DEFINES.ID textIndex, CallBackConfirmDelegate del, Action cancel=null)
    {
        lbl_confirmBtn.text = btnConfirmLabel;
        this.desc.text = Utility.GetString(textIndex);
        SetEvnetCallBackDelegate(del,cancel);
    }

    void OnConfirm()
    {
        CallBackConfirm();
        UIPanelManager.Instance.CloseUI(UIName);
    }

    void OnClose()
    { 
        // Cancel runs at most once per Show, since it is cleared after the call.
        if(ActionCancel!=null)
        {
            ActionCancel();
            ActionCancel = null;
        }
        UIPanelManager.Instance.CloseUI(UIName);
    }
}
