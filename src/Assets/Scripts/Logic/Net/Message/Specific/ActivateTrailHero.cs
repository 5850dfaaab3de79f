/*
 * Sends an empty RT21001 request that has been serialized through PBMessageUtility. On reply it
 * reads no body, records the message type with HttpNetManager and closes the connecting UI for
 * that type. Destroy expects SendMessage to have created MsgPost first.
 */
using System;
using System.IO;
using UnityEngine;
using DataClasses;
using PBMessage;

public class ActivateTrailHero : BaseHttpMsg {
	private HttpMsgPost MsgPost;
	private bool ThreadRuning = false;
	
	public MsgType Type = MsgType.RQST_ACTIVATE_TRAIL;
    public ActivateTrailHero()
    {

    }
    public override void SendMessage(bool showConnectingUI, params string[] args)
    {
        base.SendMessage(showConnectingUI, args);
        RT21001 send = new RT21001();
        MsgPost = new HttpMsgPost(Type, PBMessageUtility.Instance().Serialize<RT21001>(send), new HttpMsgPost.ResponseCallbackDelegate(this.ReponseCallBack));
    }

    public override void ReponseCallBack(Stream result, int length)
    {
        // Neither the result stream nor the length is read here.
        HttpNetManager.Instance.AddMsgType(Type);
        Utility.CloseConnecting(Type);
    }

	public override void Destroy()
    {
		MsgPost.Clear();
		MsgPost = null;
	}
}
