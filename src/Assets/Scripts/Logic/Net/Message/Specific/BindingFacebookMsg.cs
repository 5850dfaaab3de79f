/*
 * Binds an account. args[0] is the account type as an integer string, args[1] the account and
 * args[2] the name, and they are sent as RT20003. The reply's iSuccess is stored on
 * FaceBookManager.BindingFacebookSuccess, then the connecting UI for this type closes.
 * HttpNetManager.AddMsgType is not called.
 */
using System;
using System.IO;
using DataClasses;
using PBMessage;
using UnityEngine;

public class BindingFacebookMsg :BaseHttpMsg
{
    private HttpMsgPost MsgPost;
	
	/// <summary>
	/// 帐号绑定 time : 2014/12/3 19:25:52
	/// </summary>
	public MsgType Type = MsgType.RQST_BINDING_FACEBOOK;

	public BindingFacebookMsg()
    {

    }


    public override void SendMessage(bool showConnectingUI, params string[] args)
    {
        // Shows the connecting UI directly rather than through base.SendMessage, which has the
        // same effect.
        if (showConnectingUI) Utility.ShowConnecting();
        RT20003 send = new RT20003();
        // Needs at least three args, and args[0] must parse as an integer.
        send.accountType = Int32.Parse(args[0]);
        send.account = args[1];
		send.name = args[2];
		Debug.LogError("DBG:: account::"+send.account+"_____name::"+send.name);
        MsgPost = new HttpMsgPost(Type, send, new HttpMsgPost.ResponseCallbackDelegate(this.ReponseCallBack));
    }


    public override void ReponseCallBack(Stream result, int length)
    {
        RE20004 callback = PBMessageUtility.Instance().DeSerialize<RE20004>(result, length);
        Debug.Log("帐号绑定状态:" + callback.iSuccess);
		SingletonMonoBehaviour<FaceBookManager>.Instance.BindingFacebookSuccess = callback.iSuccess;
        Utility.CloseConnecting(Type);
    }

	public override void Destroy()
    {
		MsgPost.Clear();
		MsgPost = null;
	}
}
