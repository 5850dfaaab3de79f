/*
 * Requests special-cottage timing from the server and stores the result. SendMessage records
 * showConnectingUI in HttpNetManager.EventAsked before posting an empty RT10003. When
 * remainingTime is non-zero, ReponseCallBack saves that time, chapterID and an empty sprite name
 * in playerDataProxy. It then registers the type and closes the connecting UI.
 */
using PBMessage;
using UnityEngine;

public class SpecialCottageMsg : BaseHttpMsg
{
    public MsgType Type = MsgType.SpecialTimeCottage;
    private HttpMsgPost MsgPost;
    private bool ThreadRuning = false;

    public SpecialCottageMsg()
    {
    }

    public override void SendMessage(bool showConnectingUI, params string[] args)
    {
        base.SendMessage(showConnectingUI, args);
        HttpNetManager.Instance.EventAsked = showConnectingUI;
        RT10003 message = new RT10003();
        MsgPost = new HttpMsgPost(Type, message, ReponseCallBack);
    }

    public override void ReponseCallBack(System.IO.Stream result, int length)
    {
        RE10004 message = PBMessageUtility.Instance().DeSerialize<RE10004>(result, length);
        // A zero remainingTime leaves the earlier cottage id, time and sprite name in the proxy
        // untouched.
        if (message.remainingTime != 0)
		{			
			ProxyManager.playerDataProxy.SpecialCottageRemainingTime = message.remainingTime;			
			ProxyManager.playerDataProxy.SpecialCottageId = message.chapterID;
			ProxyManager.playerDataProxy.SpecialCottageSpriteName = string.Empty;
        }
        HttpNetManager.Instance.AddMsgType(Type);
        Utility.CloseConnecting(Type);
    }
    public override void Destroy()
    {
        MsgPost.Clear();
        MsgPost = null;
    }
}
