/*
 * Asks for help from a friend. It sends the player's own account info together with the friend's
 * info, which InitAccountInfo builds from args[0], in RT23005. The reply's iSuccess is only
 * logged, then the message type is recorded and the connecting UI closes.
 */
using System;
using System.IO;
using UnityEngine;
using DataClasses;
using PBMessage;

public class FriendHelpMsg : BaseHttpMsg {
	private HttpMsgPost MsgPost;
	private bool ThreadRuning = false;
	
	public MsgType Type = MsgType.RQST_FRIEND_HELP;
    public FriendHelpMsg()
    {

    }
		
    public override void SendMessage(bool showConnectingUI, params string[] args)
    {
        base.SendMessage(showConnectingUI, args);
		
        RT23005 send = new RT23005();
		
		PBMessage.AccountInfo account = SingletonMonoBehaviour<AccountManager>.Instance.GetMyAccountInfo();
		PBMessage.AccountInfo friendAccount = SingletonMonoBehaviour<AccountManager>.Instance.InitAccountInfo(args[0]);
		
		// Each missing account is logged on its own, so both errors appear when both accounts are
		// null.
		if(null == account){
			Debug.LogError("DBG::___FriendHelpMsg___ account is null !!!");
		}
		
		if(null == friendAccount){
			Debug.LogError("DBG::___FriendHelpMsg___ friendAccount is null !!!");
		}
		// The request is posted only when both accounts exist; otherwise MsgPost stays unset and
		// no reply arrives.
		if(null != friendAccount && null != account){
			send.accountInfo = account;
			send.friend = friendAccount;
	        MsgPost = new HttpMsgPost(Type, send, new HttpMsgPost.ResponseCallbackDelegate(this.ReponseCallBack));
		}
    }

    public override void ReponseCallBack(Stream result, int length)
    {
        RE23006 callback = PBMessageUtility.Instance().DeSerialize<RE23006>(result, length);
        Debug.Log("FriendHelpMsg__" + callback.iSuccess);
        HttpNetManager.Instance.AddMsgType(Type);
        Utility.CloseConnecting(Type);
    }

	public override void Destroy()
    {
		MsgPost.Clear();
		MsgPost = null;
	}
}
