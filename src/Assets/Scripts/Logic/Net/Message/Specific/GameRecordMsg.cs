/*
 * Uploads the save: SendMessage binary-serializes the current PlayerData, zlib-compresses it and
 * sends it with the record version in an RT20001; the reply's success flag is logged and shown in
 * the debug window.
 */
using System;
using System.IO;
using Ionic.Zlib;
using UnityEngine;
using DataClasses;
using PBMessage;

public class GameRecordMsg : BaseHttpMsg {
	private HttpMsgPost MsgPost;
	private bool ThreadRuning = false;

    /// <summary>
    /// 上传存档 time : 2014/12/3 19:25:52
    /// </summary>
    public MsgType Type = MsgType.RQST_UPLOAD_RECORD;

    public GameRecordMsg()
    {

    }
    public override void SendMessage(bool showConnectingUI, params string[] args)
    {
        base.SendMessage(showConnectingUI, args);
        RT20001 send = new RT20001();
		Debug.Log("-------------------=GameRecordMsg");

		BinarySerializeFactory factory = new BinarySerializeFactory();
        DataSerialize serialize = factory.CreateSerialize();
		byte[] data = null;		
		serialize.SerializeToMemory<PlayerData>(PlayerDataPrefs.GetSingleton().GetPlayerData(),out data);
		byte[] dest = ZlibStream.CompressBuffer(data);
		
		// The debug line samples the uncompressed buffer, so the serialized data must be at least
		// four bytes long.
		DebugInfoWindow.GetInstance().DebugString = "data:"+data[0]+","+data[1]+","+data[2]+","+data[3];
		
		send.gameRecord = dest;
		send.recordVersion = PlayerDataPrefs.GetSingleton().GetPlayerData().RecordVersion;
		
        MsgPost = new HttpMsgPost(Type, send, new HttpMsgPost.ResponseCallbackDelegate(this.ReponseCallBack));
    }

    public override void ReponseCallBack(Stream result, int length)
    {
        RE20002 callback = PBMessageUtility.Instance().DeSerialize<RE20002>(result, length);
        Debug.Log("save data:" + callback.iSuccess);
		DebugInfoWindow.GetInstance().DebugString = "存档:" + callback.iSuccess;
        Utility.CloseConnecting(Type);
    }

	/// <summary>
	/// Needs SendMessage to have run first, since MsgPost is only set there.
	/// </summary>
	public override void Destroy()
    {
		MsgPost.Clear();
		MsgPost = null;
	}
}
