/*
 * Sends an RT21003 request object as it stands, without serializing it first. On reply it reads no
 * body, records the message type with HttpNetManager and closes the connecting UI for that type.
 * Destroy expects SendMessage to have set MsgPost.
 */
using System;
using System.IO;
using UnityEngine;
using DataClasses;
using PBMessage;

public class CheckTrailHero : BaseHttpMsg {
	private HttpMsgPost MsgPost;
	private bool ThreadRuning = false;
	
	public MsgType Type = MsgType.RQST_CHECK_TRAIL;
    public CheckTrailHero()
    {

    }
    public override void SendMessage(bool showConnectingUI, params string[] args)
    {
        base.SendMessage(showConnectingUI, args);
        RT21003 send = new RT21003();
        MsgPost = new HttpMsgPost(Type, send, new HttpMsgPost.ResponseCallbackDelegate(this.ReponseCallBack));
    }

    public override void ReponseCallBack(Stream result, int length)
    {
        HttpNetManager.Instance.AddMsgType(Type);
        Utility.CloseConnecting(Type);
    }

	public override void Destroy()
    {
		MsgPost.Clear();
		MsgPost = null;
	}
}
