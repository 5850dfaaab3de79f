using UnityEngine;
using System.Runtime.InteropServices;
using UNetPkg;
using System.Collections.Generic;

using System;
using System.Runtime.Serialization.Formatters.Soap;

public class PaymentManager : MonoBehaviour
{
    const string UNITY_GAME_OBJECT = "ManageObj";
    const string IPHONE_PLATFORM_CALL_BACK_METHOD_NAME = "TranscationResult";
    
    public string debug = string.Empty;
	private static PaymentManager _instance = null;

	private PAYMENT_TYPE Type = PAYMENT_TYPE.NONE;

	public List<ProductInfo> ProductList;
    public string UniqueOrderId;

    public PaymentData PaymentDataForBDC;
	public Action OnBuySuccess;

	[DllImport("__Internal")]
	public static extern void Init(string obj, string method, string version);
	
	[DllImport("__Internal")]
	public static extern void Purchase(string productIdentifier);
	
	[DllImport("__Internal")]
	public static extern void Restore();
	
	[DllImport("__Internal")]
    public static extern void OnAdtrackingPay(string userId, string orderId, int amount, string currencyType, string payType);

	[DllImport("__Internal")]
    public static extern void paymentResult(int _result);

	[DllImport("__Internal")]
	public static extern void RequestProductLocalize();

	[DllImport("__Internal")]
	public static extern void ShowAlertMessage(string text);

    public static PaymentManager GetSingleton() {
        return _instance;
    }
    
    public static bool IsInitialized() {
        return _instance != null;   
    }
        
	void Awake(){
		_instance = this;
    }
	
    void OnDestroy() {
        if (PaymentDataForBDC != null)
            PaymentDataForBDC = null;
        _instance = null;
    }
    
	void Start() {
		ProductList = new List<ProductInfo>();
        PaymentDataForBDC = new PaymentData();

        if (Application.platform == RuntimePlatform.IPhonePlayer ) {
			RequestProductLocalize();
		}
	}

    public string CreateUniqueOrderId() {
        UniqueOrderId = GetUniqueOrderID(DriverManager.MobileDeviceId);
        return UniqueOrderId;
    }

	public string ParseCurrencyType(string str) {
        string[] limitPriceLocale = str.Split('=');
        if (limitPriceLocale.Length == 2)
        {
            return limitPriceLocale[1];
        }
        return "USD";
	}

	public void AddProductData(string data){
        string[] word_array = data.Split(','); 
        string _productIdentifier = word_array [0];
		float _price = float.Parse (word_array [1]);
		string _currency = ParseCurrencyType(word_array[2]);
		string _symbolPrice = word_array [3];
		
		ProductInfo product = new ProductInfo(_productIdentifier,_price,_currency, _symbolPrice);
		
		Debug.Log("[AddProductInfo] productIdentifier:"+_productIdentifier+",price:"+_price+",currency:"+_currency+",symbolPrice:"+_symbolPrice);

		for(int i=0;i<ProductList.Count;++i){
			if(ProductList[i].productIdentifier == _productIdentifier){
				ProductList[i].SetPrice(_price);
				ProductList[i].SetCurrency(_currency);
				ProductList[i].SetSymbolPrice(_symbolPrice);
				return;
			}
		}

		ProductList.Add(product);
	}

	public string GetProductPrice(string productIdentifier) {
        using (AndroidJavaClass tj = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject obj = tj.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                return obj.CallStatic<string>("GetSkuPrice", productIdentifier);
            }
        }
	}

	public string GetUniqueOrderID(string deviceIDFA){
		string timestamp = Utility.GetCurrentLocalSecTime().ToString();
		int randomInt = UnityEngine.Random.Range(99,99999);
		string uniqueID = deviceIDFA + "_"+timestamp + "_" + randomInt;
		Debug.Log ("unique:" + uniqueID + ",length:" + uniqueID.Length);
		return uniqueID;
	}

	public void TranscationResult(string productIdentifier) {
    
        if (productIdentifier == null || productIdentifier == string.Empty)
		    return;

        Debug.Log("[TranscationResult:]" + productIdentifier);

        debug = productIdentifier;

		string deviceIDFA = DriverManager.MobileDeviceId;
		string thirdOrderId = GetUniqueOrderID (deviceIDFA);
		//payment finish 


        string[] param = productIdentifier.Split('|');
        int resultCode = int.Parse(param[0]);

        float priceVal = 0;
        string currencyVal = string.Empty;
        if (resultCode == (int)PAYMENT_TYPE.CHECKITEM_FAIL || resultCode == (int)PAYMENT_TYPE.CANCEL)
        {
            string resultStr = resultCode == (int)PAYMENT_TYPE.CHECKITEM_FAIL ? "1" : "2";
            if (param.Length == 2 && param[1] != string.Empty)
            {
                string[] arg = param[1].Split(',');
                if (arg.Length == 2)
                {
                    priceVal = float.Parse(arg[0]);
                    currencyVal = ParseCurrencyType(arg[1]);
                }
            }

            // GA 
            PELTATIAAnalyticsManager.GetSingleton().OnPostPlayerOrderFinish(UniqueOrderId, thirdOrderId,
                    resultStr, (priceVal * 100).ToString(), currencyVal, "0", "0", "appstore"
                   , DriverManager.MobileDeviceId, "1", "1");

            return;
        }
        
		Type = (PAYMENT_TYPE)resultCode; 
        string[] word_array = param [1].Split(',');
        string payTypeVal = "appstore";

        int priceIntValue = 0;
        if (word_array.Length > 1)
        {
            Debug.Log("[TranscationResult:] CURRENCY");
            priceVal = float.Parse(word_array[0]);
            currencyVal = word_array[1];
            productIdentifier = word_array[2];            
            currencyVal = ParseCurrencyType(currencyVal);
            priceIntValue = (int)priceVal;
			OnAdtrackingPayByPlatform(deviceIDFA, thirdOrderId, priceIntValue * 100, currencyVal, "appstore");
            ShowAlertMessageByPlatform("CURRENCY:[" + deviceIDFA + ",thirdOrderId:" + thirdOrderId + ",price:" + priceIntValue * 100+ ",currencyType:" + currencyVal + "appstore");
            //GA
            PELTATIAAnalyticsManager.GetSingleton().OnPostPlayerOrderFinish(UniqueOrderId, thirdOrderId,
                    "0", (priceIntValue * 100).ToString(), currencyVal, "0", "0", "appstore"
                   , DriverManager.MobileDeviceId, "1", "1");
            GameAnalyticsManager.GetSingleton().OnPaySuccess();

            Debug.Log("OnAdtrackingPay:userid:" + deviceIDFA + ",orderid:" + UniqueOrderId + ",price:" + priceIntValue * 100 + ",currency:" + currencyVal + ",payType:" + payTypeVal);
        }
        else
        {
            productIdentifier = param[1];
            priceVal = 0.0f;
            priceIntValue = 0;
            currencyVal = string.Empty;

		    if (Type == PAYMENT_TYPE.RESTORE)
		    {
                Debug.Log("[TranscationResult:]RESTORE");
                ShowAlertMessageByPlatform("RESTORE:[" + deviceIDFA + ",thirdOrderId:" + thirdOrderId + ",price:" + priceIntValue + ",currencyType:" + currencyVal + "appstore");
                OnAdtrackingPayByPlatform(deviceIDFA, thirdOrderId, priceIntValue, currencyVal, "appstore");  
            }
        }

        if (productIdentifier == "com.lannomex.runmusic.yx.kerdos")
        {
            productIdentifier = "com.lannomex.runmusic.yx.reist";
        }

        ProxyManager.shopGameDataProxy.AddPurchaseItemByProductIdentifier(productIdentifier, Type);
		if (OnBuySuccess != null)
		{
			OnBuySuccess();
		}
	}

   	public void TranscationResultAndroid(string data) {

		Debug.Log("AAAAAAAAAAAAAAAAAAAAAAAAAAAAAAA");
		
		string [] array = data.Split('|');
		string propId =  array[0];
		string orderId = array[1];
		string productIdentifier = ProxyManager.shopDataProxy.GetProductIdentifierByPropId(propId);
        PaymentDataForBDC.OrderId = orderId;
        PaymentDataForBDC.ProductId = productIdentifier;
        PaymentDataForBDC.Currency = 3;
        PaymentDataForBDC.ChargeStatus = 1;
        PaymentDataForBDC.AddCoin = 0;

        ProxyManager.shopGameDataProxy.AddPurchaseItemByProductIdentifier(productIdentifier, PAYMENT_TYPE.CURRENCY);
        Utility.BDCLogPayment();

        ShopTemplate shopTemplate = ProxyManager.shopDataProxy.GetTemplateByProductIdentifier(productIdentifier);
        if (shopTemplate != null)
        {
            GameAnalyticsManager.GetSingleton().OnPay(productIdentifier, shopTemplate.CurrencyPrice / 100.0f, "USD", 0, "1");
        }
	}

    public void SetPaymentDataPrice(double price)
    {
        PaymentDataForBDC.Amount = price;
    }

    public void ShowAlertMessageByPlatform(string text) {
#if UNITY_IPHONE && !UNITY_EDITOR
        ShowAlertMessage(text);
#endif
    }

    public void OnAdtrackingPayByPlatform(string userId, string orderId, int amount, string currencyType, string payType)
    {
#if UNITY_IPHONE && !UNITY_EDITOR
		OnAdtrackingPay(userId,orderId,amount,currencyType,payType);
#endif
    }

	public static void PurchaseAndroid(string productIdentifier, float price, string propId) {
        using (AndroidJavaClass tj = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject obj = tj.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                obj.CallStatic("StartPayment", productIdentifier, propId);
            }
        }
	}
}
