/*
 * Asks the server for the player's VIP subscription state with an empty RT20011. The reply gives
 * the VIP type and remaining time, which are copied onto the player data proxy. The message type
 * is then recorded and the connecting UI closes.
 */
using System;
using System.IO;
using UnityEngine;
using DataClasses;
using PBMessage;

public class CheckVIPSubscriptionMsg : BaseHttpMsg {
	private HttpMsgPost MsgPost;
	private bool ThreadRuning = false;
	
	public MsgType Type = MsgType.RQST_CHECK_VIPSUBSCRIPTION;
    public CheckVIPSubscriptionMsg()
    {

    }
    public override void SendMessage(bool showConnectingUI, params string[] args)
    {
        base.SendMessage(showConnectingUI, args);
        RT20011 send = new RT20011();
        MsgPost = new HttpMsgPost(Type, send, new HttpMsgPost.ResponseCallbackDelegate(this.ReponseCallBack));
    }

    public override void ReponseCallBack(Stream result, int length)
    {
        RE20012 callback = PBMessageUtility.Instance().DeSerialize<RE20012>(result, length);
        // Both values are stored before the type is recorded with HttpNetManager.
        ProxyManager.playerDataProxy.VIPType = callback.vipType;
        ProxyManager.playerDataProxy.VIPRemainingTime = callback.remainingTime;
        HttpNetManager.Instance.AddMsgType(this.Type);
        Debug.Log("CheckVIP:" + callback.vipType + ",duration:" + callback.remainingTime);
        Utility.CloseConnecting(Type);
    }

	public override void Destroy()
    {
		MsgPost.Clear();
		MsgPost = null;
	}
}
