/*
 * Presents the Facebook binding prompt, which displays the configured reward coin count and either
 * starts the Facebook login or records a cancel. Awake stores the static instance and wires both
 * buttons, and OnDestroy clears the instance.
 */
using UnityEngine;
using UNetPkg;

public class UIBindFbGuide : UIDialogBase
{
    public const string UIName = "UIBindFBGuide";

    private static UIBindFbGuide _instance;

    // UI按钮及显示信息
    public UIButton btn_bindFb;
    public UIButton btn_Close;
    public UILabel lbl_context;
    public UILabel lbl_coinCount;

    public override string GetUIName()
    {
        return UIName;
    }

    public static UIBindFbGuide GetSingleton()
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
        EventDelegate.Add(btn_bindFb.onClick, OnBtnBindFbClick);
        EventDelegate.Add(btn_Close.onClick, OnBtnCloseClick);
    }
    void OnDestroy()
    {
        _instance = null;
    }

    void Start()
    {
        lbl_context.text = Utility.GetString(TEXT_DEFINES.ID.GUI_text_285);
        lbl_coinCount.text = ProxyManager.dataConfigDataProxy.BindFBAwardCionCount.ToString();
    }

    void OnBtnBindFbClick()
    {
		// The dialog closes before the login starts, so it is gone whatever the login outcome.
		UIPanelManager.Instance.CloseUI (UIName);
		SingletonMonoBehaviour<FaceBookManager>.Instance.Login ();
    }

    void OnBtnCloseClick()
    {
		// Only the close button sets the shared cancel flag; the bind button path leaves it
		// untouched.
		DriverManager.BindFbCancel = true;
        UIPanelManager.Instance.CloseUI(UIName);
    }

   
}
