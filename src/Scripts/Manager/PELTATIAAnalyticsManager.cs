/*
 * Exposes analytics calls bound by DllImport("__Internal") to native functions linked into the
 * player itself, as on iOS, plus a scene singleton set in Awake. Callers reach the externs
 * statically, while OnPostPlayerOrderFinish writes every order field into one Debug.Log line.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class PELTATIAAnalyticsManager : MonoBehaviour {

	private static PELTATIAAnalyticsManager _instance = null;
	/// <summary>
	/// Every parameter of these externs is a string, so counts, amounts, levels and states must be
	/// turned into text by the caller before being marshalled to native code.
	/// </summary>
	[DllImport("__Internal")]public static extern void SetUserInfo(string serverId, string roleId, string channeluserId, string gameuserId, string roleName);
	[DllImport("__Internal")]public static extern void PostPlayerOrderStart(string orderId);
	[DllImport("__Internal")]public static extern void PostPlayerOrderFinish(string orderId, string thirdOrderId, string state, string orderAmount, string currency, string charge, string goldType, string orderType, string roleName, string level, string vipLevel);
	[DllImport("__Internal")]public static extern void PostGoldObtain(string roleName, string reason, string goldDetailFree, string goldCurrentGold, string totalAmount);
	[DllImport("__Internal")]public static extern void PostPlayerTask(string taskType, string TaskId, string subTaskId, string taskProgr);
	[DllImport("__Internal")]public static extern void PostPlayerStageStart(string stageType, string stageId, string stageCount);
	[DllImport("__Internal")]public static extern void PostPlayerStageFinish(string stageType, string stageId, string stageCount, string resultType);
	[DllImport("__Internal")]public static extern void PELTATIAPlayerFightData(string fightType, string fightMode, string fightMap, string fightMusic, string fightLevel);
	[DllImport("__Internal")]public static extern void PostCustomEvent(string eventType, string eventSubType, string eventState);

	public static PELTATIAAnalyticsManager GetSingleton()
	{
		return _instance;
	}

	public static bool IsInitialized()
	{
		return _instance != null;
	}

	void Awake()
	{
		// Each Awake overwrites _instance, so GetSingleton returns the component that woke last.
		_instance = this;
	}

	public void OnPostPlayerOrderStart(string orderId)
	{
	}

	public void OnPostPlayerOrderFinish(string orderId, string thirdOrderId, string state, string orderAmount, string currency, string charge, string goldType, string orderType, string roleName, string level, string vipLevel)
	{
		// Each argument is written after its label, so an order with amount 6 and currency USD
		// logs as ...orderAmount:6,currency:USD...
		Debug.Log("orderID:" + orderId + ",thirdOrderId:" + thirdOrderId + ",state:" + state + ",orderAmount:" + orderAmount + ",currency:" + currency + ",charge:" + charge + ",goldType:" + goldType + "orderType:" + orderType + ",roleName:" + roleName + ",level:" + level + ",viplevel:" + vipLevel);
	}

	void OnDestroy()
	{
		Debug.Log("onDestroy");
	}
}
