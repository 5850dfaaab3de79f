/*
 * Builds the Facebook invite panel. Start loads the row prefab, creates one UIInviteItem per
 * invite task under scrollView/Grid and lays them out. The invite button logs in first when
 * needed. Each GotInviteCount message runs RefreshUI, which writes the current invite count into
 * each task and rebinds its row.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIInvite : MonoBehaviour
{

    UnityEngine.Object UIInviteItemObj;//加载预设
    Transform ItemParent;//所有物品的父节点
    public UIButton btn_invite;//
    public UIButton btn_activityContent;//
    List<UIFacebookItemBase> Items = new List<UIFacebookItemBase>();//填充物品的引用

    void Awake()
    {
        // Registered in Awake but rows are built in Start, so a message arriving in between finds
        // Items empty and changes nothing.
        MessageDispatcher.AddObserver(RefreshUI, RSMessageType.GotInviteCount);
    }
    // Use this for initialization
    void Start()
    {

        UIInviteItemObj = Resources.Load("UI/popup_facebook_invite_item");
        ItemParent = transform.FindChild("scrollView/Grid");

        EventDelegate.Add(btn_invite.onClick, OnbtnInviteClick);
        EventDelegate.Add(btn_activityContent.onClick, OnbtnActivityContentClick);

        Init();
    }

    void Init()
    {
        var templateCount = ProxyManager.taskProxy.GetInviteTaskCount();
        List<TaskData> taskList = ProxyManager.taskGameDataProxy.facebookInviteTasks;

        int _taskCount = templateCount;
        // Loops over the template count and indexes facebookInviteTasks with it, so that list must
        // hold at least that many tasks.
        for (int i = 0; i < _taskCount; i++)
        {
            GameObject _item = Instantiate(UIInviteItemObj) as GameObject;
            _item.transform.parent = ItemParent;
            _item.transform.localScale = Vector3.one;
            _item.transform.rotation = Quaternion.identity;
            // Every task gets the same total invite count as its progress; only the target differs
            // from row to row.
            taskList[i].taskVal = FaceBookManager.Instance.GetInviteCount();
            UIInviteItem _uiinviteitem = _item.GetComponent<UIInviteItem>();
            _uiinviteitem.SetData(taskList[i]);
            Items.Add(_uiinviteitem);
        }
        ItemParent.GetComponent<UIGrid>().Reposition();
    }

    void OnbtnInviteClick()
    {
        if (FaceBookManager.Instance.IsLoggedIn())
        {
            FaceBookManager.Instance.Invite();
        }
        else
        {
            FaceBookManager.Instance.Login();
        }

    }
    void OnbtnActivityContentClick()
    {
        UIUtility.PopupConfirm(Utility.GetString(TEXT_DEFINES.ID.GUI_text_239), null, false, 1.5f);
    }

    public void RefreshUI()
    {
        List<TaskData> taskList = ProxyManager.taskGameDataProxy.facebookInviteTasks;
        for (int i = 0; i < Items.Count; i++)
        {
            taskList[i].taskVal = FaceBookManager.Instance.GetInviteCount();
            Items[i].SetData(taskList[i]);
        }
    }

    void OnDestroy()
    {
        MessageDispatcher.RemoveObserver(RefreshUI, RSMessageType.GotInviteCount);
    }
}
