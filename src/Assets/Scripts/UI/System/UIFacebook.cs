/*
 * Facebook popup panel with close and login buttons and invite, like and share toggles. Starting
 * the panel requests a token from the FaceBookManager singleton, and both login button fields call
 * its Login. OpenFirst is set to true in Awake and again on every enable, and the static instance
 * is set in Awake for GetSingleton.
 */
using UnityEngine;

public class UIFacebook : UIPanelBase {

	public const string UIName = "UIPopup_facebook";

	public UIButton btn_close;
    static UIFacebook _instance;

    public UIButton btn_login;
    
    public UIToggle ToggleInvite;
    public UIToggle ToggleLike;
    public UIToggle ToggleShare;

    public UIButton ButtonLogin;

    public bool OpenFirst;
    public int checkTimes = 0;

    public static UIFacebook GetSingleton()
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
        EventDelegate.Add(ButtonLogin.onClick, Login);
        OpenFirst = true;
    }

    public void OnEnable()
    {
        OpenFirst = true;
    }
    #region implemented abstract members of UIPanelBase

    public override string GetUIName() 
		{
				return UIName;
		}
    #endregion

	void Start () {

		EventDelegate.Add (btn_close.onClick, Close);
		EventDelegate.Add (btn_login.onClick, Login);

        // Runs once, on the first Start, not on every enable.
        InitFacebook();
	}

	void Close(){
        UIPanelManager.Instance.CloseUI(UIName);
	}

    void Login()
    {
        SingletonMonoBehaviour<FaceBookManager>.Instance.Login();
    }

    void InitFacebook()
    {
        SingletonMonoBehaviour<FaceBookManager>.Instance.GetToken();
    }
}
