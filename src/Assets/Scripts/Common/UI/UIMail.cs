/*
 * Mail panel with two tabs, friend and system, tracked in mailType. Enabling the panel or
 * selecting a tab starts a server load through MailManager. The public InitMail builds the grid
 * with the prefab that matches the current mailType, so the tab must be set before the list is
 * built. The panel registers itself as a static instance and closes by name through
 * UIPanelManager.
 */
using Common.Interface;
using FSM;
using UnityEngine;


public class UIMail : UIPanelBase
{
    public const string UIName = "UIMail";
    public GameObject mailSystemItemPrefab;
    public GameObject mailFriendItemPrefab;
    public GameObject UIGrid;
    public UIButton btn_close;
    public MailType mailType = MailType.Friend;

    private static UIMail _instance;

    public static UIMail GetSingleton()
    {
        return _instance;
    }

    public static bool IsInitialized()
    {
        return _instance != null;
    }

    public override string GetUIName()
    {
        return UIName;
    }

    void Awake()
    {
        base.Awake();
        _instance = this;
        EventDelegate.Add(btn_close.onClick, OnBtnCloseClick);
    }

    void OnEnable()
    {
        SingletonMonoBehaviour<MailManager>.Instance.LoadMailDataFromServer();
    }

    public void InitMail()
    {
        Debug.LogError("DEV::UIMail.InitMail_____" + this.mailType);
        // Any type other than Friend, including System, uses the system item prefab.
        if (mailType == MailType.Friend)
        {
           SingletonMonoBehaviour<MailManager>.Instance.InitMail(this.UIGrid, mailFriendItemPrefab, mailType);
        }
        else 
        {
           SingletonMonoBehaviour<MailManager>.Instance.InitMail(this.UIGrid, mailSystemItemPrefab, mailType);
        }
    }

    void OnBtnCloseClick()
    {
        UIPanelManager.Instance.CloseUI(UIName);
    }

    public void MailFriendToggle()
    {
        // UIToggle.current is the toggle firing the event. Checking its value ignores the callback
        // from the toggle being switched off, so only the newly selected tab triggers a reload.
        if (UIToggle.current.value)
        {
            mailType = MailType.Friend;

            Debug.LogError(this.mailType);

            SingletonMonoBehaviour<MailManager>.Instance.LoadMailDataFromServer();
        }
    }

    public void MailSystemToggle()
    {
        if (UIToggle.current.value)
        {
            mailType = MailType.System;

            Debug.LogError(this.mailType);
            SingletonMonoBehaviour<MailManager>.Instance.LoadMailDataFromServer();
        }
    }
}
