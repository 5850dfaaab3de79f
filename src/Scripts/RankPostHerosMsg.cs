/*
 * Submits a named hero list for ranking on behalf of the current account. SendMessageObjects gets
 * the account from AccountManager. Only when that account is non-null does it fill an RT22005 with
 * the account and a HeroScore built from args, then post it. The callback decodes RE22006, logs
 * iSuccess, registers the type and closes the connecting UI.
 */
using System;
using System.Collections.Generic;
using PBMessage;
using UnityEngine;
using ProtoBuf;

public class RankPostHerosMsg : BaseHttpMsg
{
    public MsgType Type = MsgType.RankPostHeroes;
    private HttpMsgPost MsgPost;
    private bool ThreadRuning = false;

    public RankPostHerosMsg()
    {
    }

    public override void SendMessageObjects(bool ShowConnectingUI, params object[] args)
    {
        base.SendMessageObjects(ShowConnectingUI, args);
        RT22005 message = new RT22005();
        AccountInfo account = SingletonMonoBehaviour<AccountManager>.Instance.GetMyAccountInfo();
        // With no account nothing is posted, and MsgPost keeps its previous value, which is null
        // on a fresh instance.
        if (account != null) {
            message.accountInfo = account;
			HeroScore heroscore = new HeroScore();
			// args[0] must be a string name and args[1] a List<int> of hero ids. The ids are
			// appended to heroId, which must already be a list.
			heroscore.name = (string)args[0];
			heroscore.heroId.AddRange((List<int>)args[1]);
			message.heroScore = heroscore;
            MsgPost = new HttpMsgPost(Type, message, ReponseCallBack);
        }
    }
    public override void ReponseCallBack(System.IO.Stream result, int length)
    {
        RE22006 message = PBMessageUtility.Instance().DeSerialize<RE22006>(result, length);
        Debug.Log("RankPostHerosMsg::"+message.iSuccess);
        HttpNetManager.Instance.AddMsgType(Type);
        Utility.CloseConnecting(Type);
    }

    public override void Destroy()
    {
        MsgPost.Clear();
        MsgPost = null;
    }
}
