/*
 * A modal message box that shows text and runs a one-shot confirm or cancel callback before
 * closing itself through the panel manager. The newest instance is reachable through a static
 * singleton, set in Awake and cleared in OnDestroy. Callers set content, scale and callbacks on
 * it, and Start wires the OK button only when one is assigned.
 */
using UnityEngine;
using System;
using MarchingBytes;

public class UIPopMessage : UIDialogBase
{
    public enum COMFIRM_TYPE
    {
        Common,
        Item, //道具框
        RateUs, //好评框
        GuidePower, //加体力框
    }

    public const string UIName = "UIPopMessage";
    private static int Depth = 200;

    public UILabel desc;
    public UIButton btnOk;

    //base会覆盖一层UI
    public GameObject BackMask;
    public UISprite SpritePanel;

    public COMFIRM_TYPE ComfirmType = COMFIRM_TYPE.Common;

    private static UIPopMessage _instance;

    public Action CallBack = null;

    public Action CancelCallBack = null;

    public override string GetUIName()
    {
        return UIName;
    }

    public static UIPopMessage GetSingleton()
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

        if (null != btnOk)
        {
            EventDelegate.Add(btnOk.onClick, OnConfirm);
        }
    }

    /// <summary>
    /// Replaces both callbacks, so passing null for either clears it.
    /// </summary>
    public void SetCallBack(Action callback,Action callback1)
    {
        this.CallBack = null;
        this.CallBack = callback;

        CancelCallBack = null;
        CancelCallBack = callback1;
    }

   
    public void SetContent(string str)
    {
        desc.text = str;
    }

    public void SetScale(float value)
    {
        if (SpritePanel != null)
        {
            SpritePanel.transform.localScale = new Vector3(value, value, value);
        }
    }


    private void OnConfirm()
    {
        if (null != this.CallBack)
        {
            this.CallBack();
            // Cleared after running, so a reused instance does not repeat the action on a later
            // confirm.
            this.CallBack = null;
        }

        UIPanelManager.Instance.CloseUI(UIName);
    }

    public void OnEnable()
    {

    }

    /// <summary>
    /// Cancel path matching OnConfirm: runs CancelCallBack at most once, then closes.
    /// </summary>
    private void OnClose()
    {
        if (null != CancelCallBack)
        {
            CancelCallBack();
            CancelCallBack = null;
        }
        UIPanelManager.Instance.CloseUI(UIName);
    }

    public void OnBackMask(GameObject obj)
    {
        // A mask click returns early for the RateUs type.
        if (ComfirmType == COMFIRM_TYPE.RateUs)
        {
            return;
        }
     
    }

}
