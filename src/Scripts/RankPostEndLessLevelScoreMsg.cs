/*
 * Posts the player's endless-mode score with their account info. If there is no account info,
 * nothing is sent. The RE22002 reply is only logged by its success value, then the type is
 * recorded and the connecting indicator closed.
 */
using System;
using PBMessage;
using UnityEngine;
using ProtoBuf;

    public class RankPostEndLessLevelScoreMsg : BaseHttpMsg
    {
        public MsgType Type = MsgType.RankPostEndlessLevelScore;
        private HttpMsgPost MsgPost;
        private bool ThreadRuning = false;

        public RankPostEndLessLevelScoreMsg()
        {
        }

        public override void SendMessageObjects(bool ShowConnectingUI, params object[] args)
        {
            base.SendMessageObjects(ShowConnectingUI, args);

            RT22001 message = new RT22001();
            AccountInfo account = SingletonMonoBehaviour<AccountManager>.Instance.GetMyAccountInfo();
            if (account != null) {
				message.accountInfo = account;

                // args[0] is cast directly, so anything other than an EndlessScore throws before
                // the post starts.
                message.endless = (EndlessScore) args[0];
                MsgPost = new HttpMsgPost(Type, message, ReponseCallBack);
            }
        }

        public override void ReponseCallBack(System.IO.Stream result, int length)
        {
            RE22002 message = PBMessageUtility.Instance().DeSerialize<RE22002>(result, length);
            // The success value is logged but changes no state, so a failed post ends the same way
            // as a successful one.
            Debug.LogError("RankPostEndLessLevelScoreMsg::" + message.iSuccess);
            HttpNetManager.Instance.AddMsgType(Type);
            Utility.CloseConnecting(Type);
        }

        public override void Destroy()
        {
            MsgPost.Clear();
            MsgPost = null;
        }
    }
