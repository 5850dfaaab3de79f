/*
 * Requests the heroes ranking for a range type passed as args[0], with friend ids in args[1] for
 * the Friends range. With the player's account info, any range is sent. Without it, only Global is
 * sent, using a blank account info, and other ranges send nothing. The RE22012 reply goes to
 * RankManager.SetHeroesData on the response thread.
 */
using System.Collections.Generic;
using PBMessage;
using UnityEngine;

    public class RankGetHeroesMsg : BaseHttpMsg
    {
        public MsgType Type = MsgType.RankGetHeroes;
        private HttpMsgPost MsgPost;
        private bool ThreadRuning = false;

        public RankGetHeroesMsg()
        {
        }

        public override void SendMessageObjects(bool showConnectingUI, params object[] args)
        {
            base.SendMessageObjects(showConnectingUI, args);

            RT22011 message = new RT22011();
			AccountInfo account = SingletonMonoBehaviour<AccountManager>.Instance.GetMyAccountInfo();
			// args[0] is unboxed to int and compared with ERankRangeType values.
			int type = (int)args[0];

			if (account != null) {
				message.accountInfo = account;
				message.type = type;
				if(type == (int)ERankRangeType.Friends)
				{
					// Friends needs args[1] as a List of string. A null list still sends the
					// request, just with no friend ids.
					List<string> userIds = (List<string>)args[1];
					
					Debug.LogError("DBG::__RankGetHeroesMsg__ users firend id !!!");
					if (userIds != null)
					{
						userIds.ForEach(delegate(string id) { Debug.LogError("DBG:: friend id __" + id); });
						message.account.AddRange(userIds);
					}
				}
				
				MsgPost = new HttpMsgPost(Type, message, ReponseCallBack);
			}else if(type == (int)ERankRangeType.Global)
			{
				account = SingletonMonoBehaviour<AccountManager>.Instance.InitAccountInfo(string.Empty,GameAccountType.None);
				message.accountInfo = account;
				message.type = type;
				MsgPost = new HttpMsgPost(Type, message, ReponseCallBack);
			}

        }

        public override void ReponseCallBack(System.IO.Stream result, int length)
        {
            RE22012 message = PBMessageUtility.Instance().DeSerialize<RE22012>(result, length);
            Debug.Log("RankGetHeroesMsg::");
            SingletonMonoBehaviour<RankManager>.Instance.SetHeroesData(message);

            // The type is recorded only after RankManager has the data.
            HttpNetManager.Instance.AddMsgType(Type);
            Utility.CloseConnecting(Type);
        }

        public override void Destroy()
        {
            MsgPost.Clear();
            MsgPost = null;
        }
    }
