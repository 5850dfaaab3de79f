/*
 * Caches mails received from the server and builds the mail list UI from them.
 * LoadMailDataFromServer sends the request, and the reply arrives through the dispatcher message
 * registered in Awake, which calls SetMailData; it stores the list and asks UIMail to rebuild,
 * leading to InitMail. SendMail and DeleteMail only send requests and leave the cache untouched.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using PBMessage;

public class MailManager : SingletonMonoBehaviour<MailManager> {

    private IList<Mail> mails;

    private UIGrid uiGrid;

    private List<GameObject> mailItems = new List<GameObject>();

    //交换读取邮件信息

    void Awake()
    {
        base.Awake();
        // Registered here and removed in OnDestroy so a destroyed manager no longer receives mail
        // data.
        MessageDispatcher.AddObserverWithParam(SetMailData, RSMessageType.LoadMailDataFromServerSucess);
    }

    void OnDestroy()
    {
        MessageDispatcher.RemoveObserverWithParam(SetMailData, RSMessageType.LoadMailDataFromServerSucess);
    }

    public void InitMail(GameObject _parent, GameObject _prefab, MailType _mailType)
    {
        Debug.LogError("NORROTRO::MailManager.InitMail !!!");
        // Old rows are destroyed first so each call rebuilds the list from scratch instead of
        // appending to it.
        mailItems.ForEach((go) => { Destroy(go); });
        mailItems = null;
        mailItems = new List<GameObject>();
        if (mails != null && mails.Count > 0)
        {
            Debug.LogError("NORROTRO::MailManager.InitMail" + mails.Count);
            for(int i =0; i<mails.Count; i++)
            {
                // Only mails whose numeric type equals the requested MailType get a row; with
                // mails of types 1, 2 and 1 and a request for 1, two rows are created.
                if ((int)_mailType == (mails[i].type))
                {
                    GameObject item = NGUITools.AddChild(_parent, _prefab);
                    item.GetComponent<MailItemBase>().SetData(mails[i]);
                    mailItems.Add(item);
                }
            }

            // The grid is only fetched when mails exist, and Reposition depends on it being set
            // here first.
            uiGrid = _parent.GetComponent<UIGrid>();
            Reposition();
        }
        else
        {
            Debug.LogError("NORROTRO::MailManager.InitMail  mails is null !!!");
        }
        
    }


    //接受服务器数据集
    public void SetMailData(object _data)
    {
        mails = (IList<Mail>)_data;
        if (mails != null)
        {
            Debug.LogError("NORROTRO::MailManager.SetMailData____" + mails.Count);
        }
        else
        {
            Debug.LogError("NORROTRO::MailManager.SetMailData____mails is null !!!");
        }
        
        UIMail.GetSingleton().InitMail();
    }

    //从服务器拉去数据
    public void LoadMailDataFromServer()
    {
        HttpNetManager.Instance.GetHttpMessage<MailGetMsg>(MsgType.MailGet).SendMessage(false);
    }

    public void SendMail(string _toAccount, Dictionary<int, int> items)
    {
        Mail m = new Mail();
        m.fromName = AccountManager.Instance.UserName;
        m.toAccount = AccountManager.Instance.InitAccountInfo(_toAccount);
        m.fromAccount = AccountManager.Instance.GetMyAccountInfo();
        // Each dictionary entry becomes one attached Item, key as id and value as count; an empty
        // dictionary sends a mail with no items.
        foreach (KeyValuePair<int, int> kv in items)
        {
            Item i = new Item();
            i.id = kv.Key;
            i.count = kv.Value;
            m.item.Add(i);
        }
        HttpNetManager.Instance.GetHttpMessage<MailSendMsg>(MsgType.SendMail).SendMessageObjects(false, m);
    }

    public void DeleteMail(string _mailId)
    {
        HttpNetManager.Instance.GetHttpMessage<MailDeleteMsg>(MsgType.DeleteMail).SendMessage(false, _mailId);
    }

    public bool IsHaveMailUnread()
    {
        if (mails != null)
        {
            if(mails.Count > 0)
            {
                return true;
            }
        }
        return false;
    }

    public void Reposition()
    {
        uiGrid.Reposition();
    }

}
