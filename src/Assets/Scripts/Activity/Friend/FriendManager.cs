/*
 * Keeps the friend list sent by the server and builds one NGUI row per friend.
 * LoadFriendDataFromServer sends the request. When LoadFriendDataFromServerSucess is posted,
 * SetFriendData stores the list and posts InitFriendItems, and a view then calls InitFriendItem
 * with its grid and row prefab. Asking for power and sending power go out as http messages keyed
 * by friend id, while GetPower changes power locally and saves.
 */
using System.Collections.Generic;
using PBMessage;
using UnityEngine;

public class FriendManager : SingletonMonoBehaviour<FriendManager>
{
    private IList<FriendInfo> friends;

    private List<GameObject> friendItems = new List<GameObject>();

    protected override void Awake()
    {
        base.Awake();
        // Registered in Awake and removed in OnDestroy, so a destroyed manager stops receiving the
        // message.
        MessageDispatcher.AddObserverWithParam(SetFriendData, RSMessageType.LoadFriendDataFromServerSucess);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        MessageDispatcher.RemoveObserverWithParam(SetFriendData, RSMessageType.LoadFriendDataFromServerSucess);
    }

    //load the friend list from the server
    public void LoadFriendDataFromServer()
    {
        HttpNetManager.Instance.GetHttpMessage<FriendGetDataMsg>(MsgType.RQST_FRIEND_GETDATA).SendMessage(false);
    }

    public void SetFriendData(object _data)
    {
        // The cast throws InvalidCastException for any payload other than an IList<FriendInfo>.
        // Null is accepted and gives an empty grid on the next build.
        friends = (IList<FriendInfo>)_data;
        MessageDispatcher.PostMessage(RSMessageType.InitFriendItems);
    }

    public void InitFriendItem(GameObject _parent, GameObject _prefab)
    {
        // Old rows are destroyed and the list is replaced before the null check, so a null friend
        // list still clears the grid.
        friendItems.ForEach((go) => { Destroy(go); });
        friendItems = new List<GameObject>();
        if (friends == null)
        {
            return;
        }
        for (int i = 0; i < friends.Count; i++)
        {
            FriendItemData data = new FriendItemData();
            data.Id = friends[i].id;
            data.Name = friends[i].name;
            data.AccountType = friends[i].accountType;
            data.ResStatus = friends[i].resStatus;
            data.HelpStatus = friends[i].helpStatus;
            GameObject item = NGUITools.AddChild(_parent, _prefab);
            item.GetComponent<FriendItem>().SetData(data);
            friendItems.Add(item);
        }
        // The parent must carry a UIGrid; Reposition lays out the new rows.
        _parent.GetComponent<UIGrid>().Reposition();
    }

    //ask a friend for power
    public void AskPower(string _friendId)
    {
        HttpNetManager.Instance.GetHttpMessage<FriendAskForHelpMsg>(MsgType.RQST_FRIEND_ASKFORHELP).SendMessage(false, _friendId);
    }

    //send power to a friend
    public void SendPower(string _friendId)
    {
        HttpNetManager.Instance.GetHttpMessage<FriendHelpMsg>(MsgType.RQST_FRIEND_HELP).SendMessage(false, _friendId);
    }

    //take the power a friend sent
    public void GetPower()
    {
        // Uses the same sign convention as TimeManager, where a negative change gives energy back.
        // The result is saved and uploaded at once through Utility.SaveData.
        ProxyManager.playerDataProxy.PowerChange(-1, true);
        Utility.SaveData();
    }
}
