/*
 * Asks the server to delete one mail. SendMessage puts args[0] into an RT20017 and posts it
 * through a new HttpMsgPost bound to ReponseCallBack. The callback decodes an RE20018, logs
 * iSuccess, registers the type with HttpNetManager and closes the connecting UI.
 */
using System.IO;
using PBMessage;
using UnityEngine;

public class MailDeleteMsg : BaseHttpMsg
{
    public MsgType Type = MsgType.MailDelete;
    private HttpMsgPost MsgPost;
    private bool ThreadRuning = false;

    public MailDeleteMsg()
    {
    }

    public override void SendMessage(bool showConnectingUI, params string[] args)
    {
        base.SendMessage(showConnectingUI, args);

        RT20017 message = new RT20017();

        message.mailId = args[0];
        MsgPost = new HttpMsgPost(Type, message, ReponseCallBack);
    }

    public override void ReponseCallBack(Stream result, int length)
    {
        RE20018 message = PBMessageUtility.Instance().DeSerialize<RE20018>(result, length);
        Debug.Log("DBG:: MailDeleteMsg ___" + message.iSuccess + "!!!!");

        HttpNetManager.Instance.AddMsgType(Type);
        Utility.CloseConnecting(Type);
    }

    public override void Destroy()
    {
        // MsgPost is only assigned in SendMessage, so Destroy needs a prior send.
        MsgPost.Clear();
        MsgPost = null;
    }
}
