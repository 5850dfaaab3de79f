/*
 * Registers this device with the server. The request carries the device id, platform, saved game
 * record, record version, IP, channel and bundle version. SignUp is one of the types HttpMsgPost
 * sends without a player id. A non-empty playerId in the reply becomes DriverManager.PlayerId,
 * which later posts send as a header, and mail loading starts then.
 */
using PBMessage;
using UnityEngine;

public class SignUp : BaseHttpMsg
{
    public MsgType Type = MsgType.SignUp;
    private HttpMsgPost MsgPost;
    private bool ThreadRuning = false;

    public SignUp()
    {
    }

    public override void SendMessage(bool showConnectingUI, params string[] args)
    {
        base.SendMessage(showConnectingUI, args);
        RT20101 message = new RT20101();
        message.deviceId = DriverManager.MobileDeviceId;
        message.platform = DriverManager.GetSingleton().GetPlatform();
        message.gameRecord = DriverManager.GetSingleton().GameRecordData;
        message.recordVersion = DriverManager.GetSingleton().RecordVersion;
        message.ip = DriverManager.GetSingleton().DeviceIP;
        message.channel = DriverManager.GetSingleton().Channel();
        message.versionID = GameDefine.VERSION_BUNDLE;
        MsgPost = new HttpMsgPost(Type, message, ReponseCallBack);
    }

    public override void ReponseCallBack(System.IO.Stream result, int length)
    {
        RE20102 message = PBMessageUtility.Instance().DeSerialize<RE20102>(result, length);
        Debug.Log("::" + message.playerId);
        var playerId = message.playerId;
        // A missing or empty id leaves PlayerId unchanged and starts no mail load. Only the
        // indicator is closed.
        if (playerId != null && playerId != string.Empty)
        {
            DriverManager.PlayerId = playerId;
			// Mail is loaded only after PlayerId is set, since HttpMsgPost drops MailGet when
			// there is no player id.
			SingletonMonoBehaviour<MailManager>.Instance.LoadMailDataFromServer();
            Debug.LogError("注册成功:" + DriverManager.PlayerId);
        }
        // Unlike the other replies, this one closes the indicator without calling AddMsgType.
        Utility.CloseConnecting(Type);
    }

    public override void Destroy()
    {
        MsgPost.Clear();
        MsgPost = null;
    }
}
