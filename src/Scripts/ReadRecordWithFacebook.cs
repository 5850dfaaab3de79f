/*
 * Fetches a game record by account and syncs it only when it is newer than the local one.
 * SendMessage shows the connecting UI itself instead of calling the base method. It then posts an
 * RT20005 built from five string args.
 */
using PBMessage;
using UnityEngine;

public class ReadRecordWithFacebookMsg : BaseHttpMsg
{
    public MsgType Type = MsgType.ReadRecordWithFacebook;
    private HttpMsgPost MsgPost;
    private bool ThreadRuning = false;

    public ReadRecordWithFacebookMsg()
    {
    }

    public override void SendMessage(bool showConnectingUI, params string[] args)
    {
        if (showConnectingUI)
        {
            Utility.ShowConnecting();
        }
        RT20005 message = new RT20005();
        // args order is account type, account, platform, device id, version id. args[0] and
        // args[2] must parse as ints.
        message.accountType = int.Parse(args[0]);
        message.account = args[1];
        message.platform = int.Parse(args[2]);
        message.deviceId = args[3];
        message.versionID = args[4];
        MsgPost = new HttpMsgPost(Type, message, ReponseCallBack);
    }

    public override void ReponseCallBack(System.IO.Stream result, int length)
    {
        RE20006 message = PBMessageUtility.Instance().DeSerialize<RE20006>(result, length);
        Debug.Log("record id:" + message.recordVersion);
        Debug.Log(":::" + PlayerDataPrefs.GetSingleton().GetPlayerData().RecordVersion);
        // Example: server version 5 against local 4, with record bytes, gets synced and
        // registered. Equal versions or an empty record skip both steps, but the connecting UI
        // still closes.
        if (message.recordVersion > PlayerDataPrefs.GetSingleton().GetPlayerData().RecordVersion && message.gameRecord != null && message.gameRecord.Length > 0)
        {
            Utility.SyncGameRecord(message.gameRecord);
            HttpNetManager.Instance.AddMsgType(Type);
        }
        Utility.CloseConnecting(Type);
    }


    public override void Destroy()
    {
        MsgPost.Clear();
        MsgPost = null;
    }
}
