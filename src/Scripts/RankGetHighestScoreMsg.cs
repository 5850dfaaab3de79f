/*
 * Requests the highest-score ranking. args[0] picks the range type, and the Friends range reads
 * friend ids from args[1]. If the player has account info, the request carries it for any range.
 * Otherwise only Global is sent, with a freshly initialized blank account info, and any other
 * range sends nothing and leaves no pending call. The RE22008 reply is stored by
 * RankManager.SetHighestScoreData.
 */
using System.Collections.Generic;
using PBMessage;
using UnityEngine;

    public class RankGetHighestScoreMsg : BaseHttpMsg
    {
        public MsgType Type = MsgType.RankGetHighestScore;
        private HttpMsgPost MsgPost;
        private bool ThreadRuning = false;

        public RankGetHighestScoreMsg()
        {
        }

        public override void SendMessageObjects(bool showConnectingUI, params object[] args)
        {
            base.SendMessageObjects(showConnectingUI, args);

            RT22007 message = new RT22007();
			AccountInfo account = SingletonMonoBehaviour<AccountManager>.Instance.GetMyAccountInfo();
			// args[0] must unbox as int, so callers pass the range as an int value.
			int type = (int)args[0];

			if (account != null) {
				message.accountInfo = account;
				message.type = type;
				Debug.LogError("DBG::__RankGetHighestScoreMsg__ type::" + type);

				if(type == (int)ERankRangeType.Friends)
				{
					// The cast throws if args[1] is another type. A null list is allowed and sends
					// no ids.
					List<string> userIds = (List<string>)args[1];
				
					Debug.LogError("DBG::__RankGetHighestScoreMsg__ users firend id !!!");
					if (userIds != null)
					{
						userIds.ForEach(delegate(string id) { Debug.LogError("DBG:: friend id __" + id); });
						message.account.AddRange(userIds);
					}
					else
					{
						Debug.LogError("DBG::__RankGetHighestScoreMsg__ userIds is null  !!!");

					}
				}
				else
				{
					// This branch is reached for every range other than Friends, including Global
					// when an account exists.
					Debug.LogError("DBG::___ RankGetHighestScoreMsg _ userIds is null !!!");
				}
				MsgPost = new HttpMsgPost(Type, message, ReponseCallBack);
			}else if(type == (int)ERankRangeType.Global)
			{
				// An empty id with GameAccountType.None gives the server an anonymous account for
				// the global list.
				account = SingletonMonoBehaviour<AccountManager>.Instance.InitAccountInfo(string.Empty,GameAccountType.None);
				message.accountInfo = account;
				message.type = type;
				MsgPost = new HttpMsgPost(Type, message, ReponseCallBack);
			}
        }

        public override void ReponseCallBack(System.IO.Stream result, int length)
        {
            RE22008 message = PBMessageUtility.Instance().DeSerialize<RE22008>(result, length);
            Debug.Log("RankGetHighestScoreMsg::");
            // Runs on the HTTP response thread, so RankManager receives the data off Unity's main
            // thread.
            SingletonMonoBehaviour<RankManager>.Instance.SetHighestScoreData(message);

            HttpNetManager.Instance.AddMsgType(Type);
            Utility.CloseConnecting(Type);
        }

        public override void Destroy()
        {
            MsgPost.Clear();
            MsgPost = null;
        }
    }
