/*
 * Requests the star ranking. The range type is in args[0], and for the Friends range a friend-id
 * list is in args[1]. Logged-in account info goes with the request for any range. Without it, only
 * the Global range is sent, using a blank account info built by AccountManager, and any other
 * range sends nothing. The RE22010 reply is passed to RankManager.SetStarScoreData.
 */
using System.Collections.Generic;
using PBMessage;
using UnityEngine;

    public class RankGetStarsMsg : BaseHttpMsg
    {
        public MsgType Type = MsgType.RankGetStars;
        private HttpMsgPost MsgPost;
        private bool ThreadRuning = false;

        public RankGetStarsMsg()
        {
        }

        public override void SendMessageObjects(bool showConnectingUI, params object[] args)
        {
            base.SendMessageObjects(showConnectingUI, args);

            RT22009 message = new RT22009();

			AccountInfo account = SingletonMonoBehaviour<AccountManager>.Instance.GetMyAccountInfo();
			// args[0] is read before the account check, so it is required on both paths.
			int type = (int)args[0];
			if (account != null) {

				message.accountInfo = account;
				message.type = type;

				Debug.LogError("DBG::__RankGetStarsMsg__ type::" + type);
				if(type == (int)ERankRangeType.Friends)
				{
					// For Friends, args[1] must be a List of string. With null, the request is
					// still posted without friend ids.
					List<string> userIds = (List<string>)args[1];
					
					Debug.LogError("DBG::__RankGetStarsMsg__ users firend id !!!");
					if (userIds != null)
					{
						userIds.ForEach(delegate(string id) { Debug.LogError("DBG:: friend id __" + id); });
						message.account.AddRange(userIds);
					}
					else
					{
						Debug.LogError("DBG::___ RankGetStarsMsg_ userIds is null !!!");
					}
				}

				MsgPost = new HttpMsgPost(Type, message, ReponseCallBack);
			}else if(type == (int)ERankRangeType.Global)
			{
				// Only Global has an account-less path, with an empty id and GameAccountType.None.
				account = SingletonMonoBehaviour<AccountManager>.Instance.InitAccountInfo(string.Empty,GameAccountType.None);
				message.accountInfo = account;
				message.type = type;
				MsgPost = new HttpMsgPost(Type, message, ReponseCallBack);
			}
		}

        public override void ReponseCallBack(System.IO.Stream result, int length)
        {
            RE22010 message = PBMessageUtility.Instance().DeSerialize<RE22010>(result, length);
            Debug.Log("RankPostStarsMsg::");
            SingletonMonoBehaviour<RankManager>.Instance.SetStarScoreData(message);

            // Marks the type as answered, then hides the connecting indicator for it.
            HttpNetManager.Instance.AddMsgType(Type);
            Utility.CloseConnecting(Type);
        }

        public override void Destroy()
        {
            MsgPost.Clear();
            MsgPost = null;
        }
    }
