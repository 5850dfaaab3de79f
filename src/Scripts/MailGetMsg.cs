/*
 * Requests the player's mail with an empty RT20015 message. The RE20016 reply is decoded on the
 * HTTP response thread, each mail is logged, and the mail list is posted through MessageDispatcher
 * as the load-success message. The type is then recorded with HttpNetManager and the connecting
 * indicator is closed.
 */
using System.IO;
using PBMessage;
using UnityEngine;

public class MailGetMsg : BaseHttpMsg
{
    public MsgType Type = MsgType.MailGet;
    private HttpMsgPost MsgPost;
    private bool ThreadRuning = false;

    public MailGetMsg()
    {
    }

    public override void SendMessage(bool showConnectingUI, params string[] args)
    {
        base.SendMessage(showConnectingUI, args);

        RT20015 message = new RT20015();

        MsgPost = new HttpMsgPost(Type, message, ReponseCallBack);
    }

    public override void ReponseCallBack(Stream result, int length)
    {
        RE20016 message = null;

        message = PBMessageUtility.Instance().DeSerialize<RE20016>(result, length);
        for (int i = 0, len = message.mail.Count; i < len; i++)
        {
            Mail mail = message.mail[i];
            Debug.LogError("DBG:: Mail" + i + "____" + mail.mailId + "__" + mail.fromName + "__" + mail.fromAccount.account);
        }
        // Listeners get the list object from the reply itself, not a copy made here.
        MessageDispatcher.PostMessageWithParam(RSMessageType.LoadMailDataFromServerSucess,message.mail);

        HttpNetManager.Instance.AddMsgType(Type);
        Utility.CloseConnecting(Type);
    }

    public override void Destroy()
    {
        // Clearing the callback keeps a reply still in flight from reaching ReponseCallBack after
        // Destroy.
        MsgPost.Clear();
        MsgPost = null;
    }
}
