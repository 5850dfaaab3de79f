/*
 * Network wait dialog driven by Update, which polls the HTTP manager's shared connecting state.
 * While connecting, it adds a dot every half second and starts over after three. On Finish it
 * clears the text, closes itself and sets the state back to Connecting. If the failure flag is
 * set, it also clears the flag and shows a failure message. A separate 8 second timer forces
 * Finish with the failure flag, so a stalled request ends on the next frame.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class UINetConnecting : UIDialogBase
{
    public const string UIName = "UINetConnecting";

    public UILabel LabelLoading;

    private static UINetConnecting _instance;

    private float timeDelta;

    public StringBuilder LoadingBuider = new StringBuilder();
    private int DotCount;

    /// <summary>
    /// Total seconds this dialog has been updating. It is reset only when it reaches the 8 second
    /// timeout.
    /// </summary>
    private float duration = 0; 

    public override string GetUIName()
    {
        return UIName;
    }

    public static UINetConnecting GetSingleton()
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
        UpdateLoadingLabel();
    }

    public void ClearLoadingText()
    {
        LoadingBuider.Remove(0, LoadingBuider.Length);
        DotCount = 0;
        timeDelta = 0;
    }

    void Update()
    {
        duration = duration + Time.deltaTime;
        switch (HttpNetManager.Instance.NetConnectingState)
        {
            case EnumConnectingState.Connecting:

                timeDelta += Time.deltaTime;

                // Example: when three dots are shown, the next half-second tick clears back to no
                // dots instead of adding a fourth, so the text cycles through none, one, two and
                // three dots.
                if (timeDelta >= 0.5f)
                {
                    timeDelta = 0;

                    if (DotCount >= 3)
                    {
                        ClearLoadingText();

                        UpdateLoadingLabel();
                        // This early return also skips the timeout check for that frame.
                        return;
                    }

                    LoadingBuider.Append(".");

                    DotCount = DotCount + 1;

                    UpdateLoadingLabel();
                }
                break;
            case EnumConnectingState.Finish:
                ClearLoadingText();

                UIPanelManager.Instance.CloseUI(UIName);

                // The shared state is left at Connecting rather than Finish, so it does not stay
                // at Finish after the dialog closes.
                HttpNetManager.Instance.NetConnectingState = EnumConnectingState.Connecting;

                if (HttpNetManager.Instance.NetConnectionFailed)
                {
                    HttpNetManager.Instance.NetConnectionFailed = false;

                    Utility.ShowPopMessage(TEXT_DEFINES.ID.GUI_text_240);
                }

                break;
        }
        if (duration >= 8f)
        {
            duration = 0;
            HttpNetManager.Instance.NetConnectingState = EnumConnectingState.Finish;
            HttpNetManager.Instance.NetConnectionFailed = true;
        }

    }

    public void UpdateLoadingLabel()
    {
        // The localized text is a format string, and the current dots fill its placeholder.
        LabelLoading.text = string.Format(Utility.GetString(TEXT_DEFINES.ID.GUI_text_273), LoadingBuider.ToString());
    }
}
