/*
 * Loads the friend list. It sends the player's own account info from AccountManager in RT23001.
 * The reply's friends are broadcast as LoadFriendDataFromServerSucess through MessageDispatcher,
 * then the message type is recorded and the connecting UI closes.
 */
using System;
using System.IO;
using UnityEngine;
using DataClasses;
using PBMessage;

public class FriendGetDataMsg : BaseHttpMsg {
	private HttpMsgPost MsgPost;
	private bool ThreadRuning = false;
	
	public MsgType Type = MsgType.RQST_FRIEND_GETDATA;
    public FriendGetDataMsg()
    {

    }
    public override void SendMessage(bool showConnectingUI, params string[] args)
    {
        base.SendMessage(showConnectingUI, args);
		
		Debug.Log("$$$$$$$$$$$$$$$$$$$$");
        RT23001 send = new RT23001();
		
		PBMessage.AccountInfo account = SingletonMonoBehaviour<AccountManager>.Instance.GetMyAccountInfo();
		
		// With no account info, the request is never posted and MsgPost stays unset. The
		// connecting UI that base.SendMessage may have shown is not closed here.
		if(null != account){
			send.accountInfo = account;
	        MsgPost = new HttpMsgPost(Type, send, new HttpMsgPost.ResponseCallbackDelegate(this.ReponseCallBack));
		}else{
			Debug.LogError("AccountInfo is null !!!");
		}
    }

    public override void ReponseCallBack(Stream result, int length)
    {
        RE23002 callback = PBMessageUtility.Instance().DeSerialize<RE23002>(result, length);
        Debug.Log("FriendGetDataMsg!!!");
		
		// The friends list is broadcast before the type is recorded, so listeners receive it
		// first.
		MessageDispatcher.PostMessageWithParam(RSMessageType.LoadFriendDataFromServerSucess,callback.friends);
		
		HttpNetManager.Instance.AddMsgType(Type);
        Utility.CloseConnecting(Type);
    }

	public override void Destroy()
    {
		MsgPost.Clear();
		MsgPost = null;
	}
}
