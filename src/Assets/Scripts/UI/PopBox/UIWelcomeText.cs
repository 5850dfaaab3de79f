/*
 * Shows a welcome popup with one localized text and an optional callback that runs after it
 * closes. Both the back button and a click on the background object lead to Close. Close plays a
 * click sound, closes the panel by name, then invokes the callback if one is set. OnDestroy drops
 * the callback reference.
 */
using UnityEngine;


public class UIWelcomeText : UIPanelBase
{
    public const string UIName = "UIWelcome_popup";
    public CallBack CallBackOnClick;

    private static UIWelcomeText _instance;

    public UIButton btnBack;
    public UILabel labelText;
    public GameObject ObjBack;

    public delegate void CallBack();

    public override string GetUIName()
    {
        return UIName;
    }

    public static UIWelcomeText GetSingleton()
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
        UIEventListener.Get(ObjBack).onClick = OnObjBack;
        Init();
    }

    public void SetText(TEXT_DEFINES.ID index)
    {
        labelText.text = Utility.GetString(index);
    }

    /// <summary>
    /// Replaces any earlier callback instead of adding to it, so only the last one set will run.
    /// </summary>
    public void SetCallBack(CallBack del)
    {
        CallBackOnClick = del;
    }

    void OnClickBack()
    {
        Close();
    }

    private void OnObjBack(GameObject obj)
    {
        Close();
    }

    void Close()
    {
		FMODAudioPlayer.SharedInstance().PlaySoundEffect("event:/SFX/UI/UI_Click");
        UIPanelManager.Instance.CloseUI(UIName);
        if (CallBackOnClick != null)
        {
            CallBackOnClick();
        }
    }

    void Init()
    {

    }
}
