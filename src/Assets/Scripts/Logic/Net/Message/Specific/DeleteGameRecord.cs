/*
 * Sends an empty RT30001 request to delete the game record. The RE30002 reply's iSuccess is only
 * logged. The connecting UI closes afterwards, and the message type is not recorded with
 * HttpNetManager.
 */
using System;
using System.IO;
using UnityEngine;
using DataClasses;
using PBMessage;
/// <summary>
/// Delete game record
/// </summary>
public class DeleteGameRecord : BaseHttpMsg {
	private HttpMsgPost MsgPost;
	private bool ThreadRuning = false;
	
	public MsgType Type = MsgType.RQST_DELETE_GAME_RECORD;

    public DeleteGameRecord()
    {

    }

    public override void SendMessage(bool showConnectingUI, params string[] args)
    {
        base.SendMessage(showConnectingUI, args);
        RT30001 send = new RT30001();
        MsgPost = new HttpMsgPost(Type, send, new HttpMsgPost.ResponseCallbackDelegate(this.ReponseCallBack));
    }

    public override void ReponseCallBack(Stream result, int length)
    {
        // The result is not stored or forwarded anywhere, only written to the log.
        RE30002 callback = PBMessageUtility.Instance().DeSerialize<RE30002>(result, length);
        Debug.Log(callback.iSuccess);
        Utility.CloseConnecting(Type);
    }

	public override void Destroy()
    {
		MsgPost.Clear();
		MsgPost = null;
	}
}
