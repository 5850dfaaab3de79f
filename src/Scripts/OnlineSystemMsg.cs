/*
 * Requests system info with an empty RT10001 and shows the server time from the reply. SendMessage
 * posts the request through HttpMsgPost. ReponseCallBack writes the payload length to
 * DebugInfoWindow, decodes an RE10002, logs sysTime and writes it to the window, then closes the
 * connecting UI. It never calls HttpNetManager.AddMsgType.
 */
using System;
using PBMessage;

public class OnlineSystemMsg : BaseHttpMsg
{
    public MsgType Type = MsgType.OnlineSystemInfo;
    private HttpMsgPost MsgPost;
    private bool ThreadRuning = false;

    public OnlineSystemMsg()
    {
    }

    public override void SendMessage(bool showConnectingUI, params string[] args)
    {
        base.SendMessage(showConnectingUI, args);

        RT10001 message = new RT10001();

        MsgPost = new HttpMsgPost(Type, message, ReponseCallBack);
    }

    public override void ReponseCallBack(System.IO.Stream result, int length)
    {
		DebugInfoWindow.GetInstance().DebugString = "online:" + length + "," + result.ToString();
        RE10002 info = PBMessageUtility.Instance().DeSerialize<RE10002>(result, length);
		UnityEngine.Debug.Log (info.sysTime);
		DebugInfoWindow.GetInstance().DebugString = "tttttt:" + info.sysTime;
        Utility.CloseConnecting(Type);
    }

    public override void Destroy()
    {
        MsgPost.Clear();
        MsgPost = null;
    }
}
