/*
 * Reports a payment to the server. It copies order, product, amount, currency, added coins and
 * charge status from PaymentManager's PaymentDataForBDC into an RT50003 request. The request
 * object is passed to HttpMsgPost without being serialized first, and the reply handler does
 * nothing.
 */
using System;
using System.IO;
using UnityEngine;
using DataClasses;
using PBMessage;

public class BDCLogPayment : BaseHttpMsg {
	private HttpMsgPost MsgPost;
	private bool ThreadRuning = false;
	
	public MsgType Type = MsgType.RQST_LOG_PAYMENT;
    public BDCLogPayment()
    {

    }

    public override void SendMessage(bool showConnectingUI, params string[] args)
    {
        base.SendMessage(showConnectingUI, args);
        RT50003 send = new RT50003();
        // The args are not used; all fields come from the PaymentManager singleton.
        PaymentData paymentData = PaymentManager.GetSingleton().PaymentDataForBDC;
        send.orderId = paymentData.OrderId;
        send.productId = paymentData.ProductId;

        send.amount = paymentData.Amount;
        send.currency = paymentData.Currency;
        send.addCoin = paymentData.AddCoin;
        send.chargeStatus = paymentData.ChargeStatus;
        Debug.LogError(paymentData.ToString());
        MsgPost = new HttpMsgPost(Type, send, new HttpMsgPost.ResponseCallbackDelegate(this.ReponseCallBack));

    }

    /// <summary>
    /// Empty, so the reply body, message type and connecting UI are left untouched.
    /// </summary>
    public override void ReponseCallBack(Stream result, int length)
    {
    }

	public override void Destroy()
    {
		MsgPost.Clear();
		MsgPost = null;
	}
}
