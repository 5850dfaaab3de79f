/*
 * Redeems a code with the server and passes on the coins it grants. SendMessage sends args[0] in
 * an RT10007. ReponseCallBack decodes RE10008 and hands addCoin to
 * playerDataProxy.AddCoinsByRedeemCode. It then closes the connecting UI and registers the type
 * with HttpNetManager.
 */
using PBMessage;
using UnityEngine;

public class RedeemCodeMsg : BaseHttpMsg
{
    public MsgType Type = MsgType.RedeemCode;
    private HttpMsgPost MsgPost;
    private bool ThreadRuning = false;

    public RedeemCodeMsg()
    {
    }

    public override void SendMessage(bool showConnectingUI, params string[] args)
    {
        base.SendMessage(showConnectingUI, args);
        RT10007 message = new RT10007();
        message.redeemcode = args[0];
        MsgPost = new HttpMsgPost(Type, message, ReponseCallBack);
    }

    public override void ReponseCallBack(System.IO.Stream result, int length)
    {
		RE10008 message = PBMessageUtility.Instance().DeSerialize<RE10008>(result, length);
        ProxyManager.playerDataProxy.AddCoinsByRedeemCode = message.addCoin;
        Debug.Log("add coins:" + message.addCoin);
        Utility.CloseConnecting(Type);
        HttpNetManager.Instance.AddMsgType(Type);
    }

    public override void Destroy()
    {
        MsgPost.Clear();
        MsgPost = null;
    }
}
