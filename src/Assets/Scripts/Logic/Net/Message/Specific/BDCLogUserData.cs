/*
 * Reports the player's state to the server: SendMessage fills an RT50001 with power, gold, revive
 * count and a text listing of owned items and heroes, then hands it to HttpMsgPost; the reply is
 * ignored.
 */
using System;
using System.IO;
using UnityEngine;
using DataClasses;
using PBMessage;
using System.Text;

public class BDCLogUserData : BaseHttpMsg {
	private HttpMsgPost MsgPost;
	private bool ThreadRuning = false;
	
	public MsgType Type = MsgType.RQST_COLLECTION_USERDATA;
    public BDCLogUserData()
    {

    }

    public override void SendMessage(bool showConnectingUI, params string[] args)
    {
        base.SendMessage(showConnectingUI, args);
        RT50001 send = new RT50001();
		PlayerData playerData = PlayerDataPrefs.GetSingleton().GetPlayerData();
		send.phy = playerData.MainPlayer.power;
		send.coin = playerData.MainPlayer.gold;
		StringBuilder sb = new StringBuilder();
		ItemDataProxy itemProxy = ProxyManager.itemProxy;

		int count = itemProxy.GetDataCount();
		UNetPkg.ItemTemplate itemTemplate = null;
		int itemid = 0;
		// The listing looks like "{1-1001:3;2-5:1;}": "1-" entries are bag items with a count
		// above zero, and "2-" entries are shop heroes the player owns, always with count 1.
		sb.Append("{");
		for (int i = 0;i < count ;i++) 
		{
			itemTemplate = itemProxy.GetTemplateByIndex(i);
			itemid = itemTemplate.Id;
			int num = ProxyManager.bagDataProxy.GetItemCount(itemTemplate.Id);
			if (num > 0) 
			{
				sb.Append("1-").Append(itemid.ToString()).Append(":").Append(num).Append(";");
			}
		}
		
		for (int i = 0; i < ProxyManager.shopDataProxy.mData.Count; i++)
		{
			UNetPkg.ShopTemplate template = ProxyManager.shopDataProxy.mData[i];
			itemid = template.Itemsid;
			if (template.Type == (int)ShopitemType.Hero)
			{
				bool isExits = ProxyManager.heroGameDataProxy.Exist(itemid, true);
				if (isExits)
				{
					sb.Append("2-").Append(itemid.ToString()).Append(":").Append(1).Append(";");
				}
			}
			
		}

		sb.Append("}");
		Debug.LogError("str:"+sb.ToString());
		send.objString = sb.ToString();
		send.relife = ProxyManager.playerDataProxy.ReviveCount;
        MsgPost = new HttpMsgPost(Type, send, new HttpMsgPost.ResponseCallbackDelegate(this.ReponseCallBack));
    }

    public override void ReponseCallBack(Stream result, int length)
    {
    }

	/// <summary>
	/// Destroy expects SendMessage to have run, since it clears the MsgPost set there.
	/// </summary>
	public override void Destroy()
    {
		MsgPost.Clear();
		MsgPost = null;
	}
}
