/*
 * Sends a Mail object to the server and handles the reply. SendMessageObjects casts args[0] to
 * Mail, wraps it in an RT20013 and posts it through HttpMsgPost. ReponseCallBack decodes the
 * RE20014 reply, logs iSuccess, registers the type with HttpNetManager and closes the connecting
 * UI.
 */
using System.IO;
using PBMessage;
using UnityEngine;

public class MailSendMsg : BaseHttpMsg
{
    public MsgType Type = MsgType.MailSend;
    private HttpMsgPost MsgPost;
    private bool ThreadRuning = false;

    public MailSendMsg()
    {
    }

    public override void SendMessageObjects(bool ShowConnectingUI, params object[] args)
    {
        base.SendMessageObjects(ShowConnectingUI, args);

        // If args[0] is not a Mail, this cast throws InvalidCastException.
        Mail mails = (Mail)args[0];

        RT20013 message = new RT20013();
        message.mail = mails;

        MsgPost = new HttpMsgPost(Type, message, ReponseCallBack);
    }

    public override void ReponseCallBack(Stream result, int length)
    {
        RE20014 ServerBack = PBMessageUtility.Instance().DeSerialize<RE20014>(result, length);
        Debug.Log("DBG::___MailSendMsg___" + ServerBack.iSuccess + "_____!!!");

        HttpNetManager.Instance.AddMsgType(Type);
        Utility.CloseConnecting(Type);
    }

    public override void Destroy()
    {
        MsgPost.Clear();
        MsgPost = null;
    }
}
