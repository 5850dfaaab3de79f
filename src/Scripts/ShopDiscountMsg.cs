/*
 * Refreshes the shop discount list for this platform. SendMessage sends an RT10005 carrying the
 * platform from DriverManager. ReponseCallBack first empties playerDataProxy.DiscountItemList.
 * Only when remainingTime is non-zero does it store that time and add one DiscountItem per
 * returned Goods. It then registers the type and closes the connecting UI.
 */
using PBMessage;
using UnityEngine;

public class ShopDiscountMsg : BaseHttpMsg
{
    public MsgType Type = MsgType.ShopDiscount;
    private HttpMsgPost MsgPost;
    private bool ThreadRuning = false;

    public ShopDiscountMsg()
    {
    }

    public override void SendMessage(bool showConnectingUI, params string[] args)
    {
        base.SendMessage(showConnectingUI, args);
        RT10005 message = new RT10005();
        message.platform = DriverManager.GetSingleton().GetPlatform();
        MsgPost = new HttpMsgPost(Type, message, ReponseCallBack);
    }

    public override void ReponseCallBack(System.IO.Stream result, int length)
    {
        RE10006 message = PBMessageUtility.Instance().DeSerialize<RE10006>(result, length);

        // Clearing first means a reply with remainingTime 0 leaves no discounts, even if goods has
        // entries. ShopDiscountRemainingTime keeps its old value in that case.
        ProxyManager.playerDataProxy.DiscountItemList.Clear();
        if (message.remainingTime != 0)
		{
			ProxyManager.playerDataProxy.ShopDiscountRemainingTime = message.remainingTime;
            // Example: remainingTime 3600 with two goods gives two items, each holding its Goods
            // id and disPerc.
            for (int i = 0, l = message.goods.Count; i < l; i++)
            {
				DiscountItem item = new DiscountItem();
                Goods data = message.goods[i];
                item.ItemId = data.id;
                item.Discount = data.disPerc;
                ProxyManager.playerDataProxy.DiscountItemList.Add(item);
            }
        }
        Debug.Log("-----discount:" + ProxyManager.playerDataProxy.DiscountItemList.Count);
        HttpNetManager.Instance.AddMsgType(Type);
        Utility.CloseConnecting(Type);
    }

    public override void Destroy()
    {
        MsgPost.Clear();
        MsgPost = null;
    }
}
