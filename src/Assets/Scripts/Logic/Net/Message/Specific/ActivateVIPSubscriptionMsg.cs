/*
 * Activates a VIP subscription. The VIP type comes from args[0] and is sent as a serialized
 * RT20009. The reply's iSuccess flag is stored on the player data proxy, and then the message type
 * is recorded and the connecting UI is closed.
 */
using System;
using System.IO;
using UnityEngine;
using DataClasses;
using PBMessage;

public class ActivateVIPSubscriptionMsg : BaseHttpMsg {
	private HttpMsgPost MsgPost;
	private bool ThreadRuning = false;
	
	public MsgType Type = MsgType.RQST_ACTIVATE_VIPSUBSCRIPTION;
    public ActivateVIPSubscriptionMsg()
    {

    }
    public override void SendMessage(bool showConnectingUI, params string[] args)
    {
        base.SendMessage(showConnectingUI, args);
        RT20009 send = new RT20009();
        // args[0] must be a decimal integer string. For example, "2" gives vipType 2, while "abc"
        // makes Int32.Parse throw FormatException.
        send.vipType = Int32.Parse(args[0]);
        MsgPost = new HttpMsgPost(Type, PBMessageUtility.Instance().Serialize<RT20009>(send), new HttpMsgPost.ResponseCallbackDelegate(this.ReponseCallBack));

    }

    public override void ReponseCallBack(Stream result, int length)
    {
        RE20010 callback = PBMessageUtility.Instance().DeSerialize<RE20010>(result, length);
        Debug.Log("Activite VIP:" + callback.iSuccess);
        // The success flag is written before the type is recorded with HttpNetManager.
        ProxyManager.playerDataProxy.VipActiviteSuccess = callback.iSuccess;
        HttpNetManager.Instance.AddMsgType(Type);
        Utility.CloseConnecting(Type);
    }

	public override void Destroy()
    {
		MsgPost.Clear();
		MsgPost = null;
	}
}
