/*
 * Reads the game record tied to this device and decides whether sign-up is still needed. The
 * request carries the device id, record version and version id. The reply's playerId is stored on
 * DriverManager, and an empty id triggers a SignUp message. A non-empty gameRecord is synced
 * through Utility before the connecting UI closes.
 */
using PBMessage;
using UnityEngine;

public class ReadRecordWithDeviceIdMsg : BaseHttpMsg
{
    public MsgType Type = MsgType.ReadRecordWithDeviceId;
    private HttpMsgPost MsgPost;
    private bool ThreadRuning = false;

    public ReadRecordWithDeviceIdMsg()
    {
    }

    public override void SendMessage(bool showConnectingUI, params string[] args)
    {
        base.SendMessage(showConnectingUI, args);
        RT20007 message = new RT20007();
        message.deviceId = args[0];
        // args needs at least three entries. args[1] must parse as an int, or int.Parse throws
        // FormatException.
        message.recordVersion = int.Parse(args[1]);
        message.versionID = args[2];
        MsgPost = new HttpMsgPost(Type, message, ReponseCallBack);
    }

    public override void ReponseCallBack(System.IO.Stream result, int length)
    {
        RE20008 message = PBMessageUtility.Instance().DeSerialize<RE20008>(result, length);
		// PlayerId is assigned before the check, so a null or empty id is stored as it is.
		DriverManager.PlayerId = message.playerId;
        if (message.playerId != null && message.playerId != string.Empty)
        {
            Debug.LogError("已经注册过 playerid:" + message.playerId);
        }
        else
        {
            // Sign-up is requested with the connecting UI shown.
            HttpNetManager.Instance.GetHttpMessage<SignUp>(MsgType.SignUp).SendMessage(true);
        }
        if (message.gameRecord != null && message.gameRecord.Length > 0)
        {
            DebugInfoWindow.GetInstance().DebugString = "game record:" + message.gameRecord.Length + "," + message.recordVersion;
            Utility.SyncGameRecord(message.gameRecord);
        }

        Utility.CloseConnecting(Type);
    }


    public override void Destroy()
    {
        MsgPost.Clear();
        MsgPost = null;
    }
}
