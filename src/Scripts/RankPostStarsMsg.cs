/*
 * Submits the current account's star score for ranking. SendMessageObjects gets the account from
 * AccountManager. Only if it exists does it put the account and args[0], cast to StarScore, into
 * an RT22003 and post it. ReponseCallBack decodes RE22004, logs iSuccess, registers the type and
 * closes the connecting UI.
 */
using System;
using PBMessage;
using UnityEngine;
using ProtoBuf;

public class RankPostStarsMsg : BaseHttpMsg
{
    public MsgType Type = MsgType.RankPostStars;
    private HttpMsgPost MsgPost;
    private bool ThreadRuning = false;

    public RankPostStarsMsg()
    {
    }

    public override void SendMessageObjects(bool ShowConnectingUI, params object[] args)
    {
        base.SendMessageObjects(ShowConnectingUI, args);

        RT22003 message = new RT22003();
        AccountInfo account = SingletonMonoBehaviour<AccountManager>.Instance.GetMyAccountInfo();
        // A null account means no HttpMsgPost is created for this call.
        if (account != null) {
            message.accountInfo = account;
            message.star = (StarScore) args[0];
            MsgPost = new HttpMsgPost(Type, message, ReponseCallBack);
        }
    }

    public override void ReponseCallBack(System.IO.Stream result, int length)
    {
        RE22004 message = PBMessageUtility.Instance().DeSerialize<RE22004>(result, length);
        Debug.Log("RankPostStarsMsg::"+message.iSuccess);
        HttpNetManager.Instance.AddMsgType(Type);
        Utility.CloseConnecting(Type);
    }

    public override void Destroy()
    {
        MsgPost.Clear();
        MsgPost = null;
    }
}
