/*
 * Routes the game's analytics calls through one scene-wide component. When Unity calls Awake, the
 * component stores itself in a static field. Its On… methods each pair a fixed event id string
 * with the caller's arguments and pass them to AnalyticsManager.GetSingleton(). Three ids are
 * private, so they can be sent only through their wrapper methods; the others are public.
 * GetSingleton returns null before Awake has run, so callers must wait for it. Each wrapper also
 * needs the AnalyticsManager singleton at the moment it is called.
 */
using UnityEngine;

public class GameAnalyticsManager : MonoBehaviour
{
    #region 数据统计事件
    /// <summary>
    /// 事件id：普通关卡总计
    /// </summary>
    private const string EVENT_PLAY_GAME_TIMES = "普通关卡总计";

    /// <summary>
    /// 事件id：无尽关卡总计
    /// </summary>
    private const string EVENT_PLAY_GAME_INFINITED_TIMES = "无尽关卡总计";

    /// <summary>
    /// 事件id：感恩节关卡总计
    /// </summary>
    private const string EVENT_PLAY_GAME_THANKSGIVING_TIMES = "感恩节关卡总计";

	/// <summary>
    /// 事件id：复活详情
    /// </summary>
    public const string EVENT_REVIVE = "复活详情";

    /// <summary>
    /// 事件id：无尽关卡详情
    /// </summary>
    public const string EVENT_REVIVE_INFINITE = "无尽关卡详情";

    /// <summary>
    /// 事件id：新手关卡
    /// </summary>
    public const string EVENT_GUIDE_LEVEL = "新手关卡";

    /// <summary>
    /// 事件id：调戏喵咪
    /// </summary>
    public const string EVENT_CLICK_KITTY = "调戏喵咪";

    /// <summary>
    /// 事件id：设置
    /// </summary>
    public const string EVENT_SETTINGS = "设置";

    /// <summary>
    /// 事件id：成就
    /// </summary>
    public const string EVENT_ACHIEVEMENT = "成就";

    /// <summary>
    /// 事件id：商店详情
    /// </summary>
    public const string EVENT_SHOP = "商店详情";

    /// <summary>
    /// 事件id：英雄祭坛
    /// </summary>
    public const string EVENT_HERO_ALTAR = "英雄祭坛";

    /// <summary>
    /// 事件id：补充体力
    /// </summary>
    public const string EVENT_POWER = "补充体力";

     /// <summary>
	/// 事件id：金币消耗
    /// </summary>
    public const string EVENT_GOLD_SONSUME = "金币消耗";

    /// <summary>
    /// 事件id：金币获得
    /// </summary>
    public const string EVENT_GOLD_GET = "金币获得";

    /// <summary>
    /// 事件id：钻石消耗
    /// </summary>
    public const string EVENT_MONEY_SONSUME = "钻石消耗";

    /// <summary>
    /// 事件id：钻石获得
    /// </summary>
    public const string EVENT_MONEY_GET = "钻石获得";

	/// <summary>
    /// 事件id：关卡{0}详情,需要格式化才能用,例：E_VENTgAME_COTTAGE, cottage_id, difficulty, result, fail_reason, use_time, gold, star;
    /// </summary>
    public const string EVENT_COTTAGE = "关卡{0}详情";

    /// <summary>
    /// 事件id：道具购买数量
    /// </summary>
    public const string EVENT_BONUS_PURCHASE = "道具购买数量";

    /// <summary>
    /// 事件id：天赋
    /// </summary>
    public const string EVENT_TALENT = "天赋";

    /// <summary>
    /// 事件id：道具掉落
    /// </summary>
    public const string EVENT_BONUS_DROP_PROBABILITY = "道具掉落";
    /// <summary>
    /// 事件id：道具槽解锁
    /// </summary>
    public const string EVENT_UNLOCK_ITEM_SLOT = "道具槽解锁";

    /// <summary>
    /// 事件id：广告详情
    /// </summary>
    public const string EVENT_AD = "广告详情";

    /// <summary>
    /// 事件id：随机道具
    /// </summary>
    public const string EVENT_RANDOM_ITEM = "随机道具";

    /// <summary>
    /// 事件id：音乐库
    /// </summary>
    public const string EVENT_MUSIC_LIB = "音乐库";

    /// <summary>
    /// Sent by OnRestore. Like every id here, the string is handed to AnalyticsManager unchanged as
    /// the event name, so editing it changes the name that gets recorded.
    /// </summary>
    public const string EVENT_RESTORE = "Restore";

    /// <summary>
    /// Sent only by OnCurrency.
    /// </summary>
    public const string EVENT_CURRENCY = "硬通货详情";

    public const string EVENT_RATE_US = "用户评价";

    /// <summary>
    /// Sent by OnSpAd. The method and constant names do not match, so search by the constant when
    /// tracing this event.
    /// </summary>
    public const string EVENT_HERO_AD = "发行商广告窗";

    /// <summary>
    /// Sent by OnPlayThanksgiving. It is a separate id from the private
    /// EVENT_PLAY_GAME_THANKSGIVING_TIMES used by OnPlayGameThanksgivingLevelTimes, so the two
    /// methods are counted as different events.
    /// </summary>
    public const string EVENT_THANKSGIVING = "感恩节关卡";

    #endregion


    /// <summary>
	///单例   
	/// </summary>
    private static GameAnalyticsManager _instance;


    /// <summary>
	///获取Mono者单例   
	/// </summary>
    public static GameAnalyticsManager GetSingleton()
    {
        // Returns null until some instance's Awake has run. Code that may run earlier, such as
        // another component's Awake, should check IsInitialized first.
        return _instance;
    }

    /// <summary>
	///是否初始化   
	/// </summary>    
    /// <returns>
	///是否初始化   
	///</returns>
    public static bool IsInitialized()
    {
        // Only tests the static field, so this turns true the first time Awake assigns it.
        return _instance != null;
    }

    /// <summary>
	/// 初始化单例
	/// </summary>
    void Awake()
    {
        // Overwrites without checking for an existing instance. If two of these components are
        // loaded, GetSingleton returns the one that woke last.
        _instance = this;
    }

    /// <summary>
	///当用户登陆，成功获取游戏用户信息后会调用此方法   
	///</summary>
    public void PELTATIASetUserInfo(string serverId, string roleId, string channeluserId, string gameuserId, string roleName)
    {
    }

    /// <summary>
	///普通关卡总计游戏次数   
	///</summary>
    public void OnPlayGameTimes(params string[] args)
    {
        // The args array reaches OnEvent as given. A call with no arguments sends an empty array
        // rather than null.
        AnalyticsManager.GetSingleton().OnEvent(EVENT_PLAY_GAME_TIMES, args);
    }

    /// <summary>
    /// Uses EVENT_THANKSGIVING, not the Thanksgiving total id. OnPlayGameThanksgivingLevelTimes
    /// sends that total id.
    /// </summary>
    public void OnPlayThanksgiving(params string[] args)
    {
        AnalyticsManager.GetSingleton().OnEvent(EVENT_THANKSGIVING, args);
    }

    /// <summary>
	///无尽关卡玩游戏次数   
	///</summary>
    public void OnPlayGameInfiniteLevelTimes(params string[] args)
    {
        AnalyticsManager.GetSingleton().OnEvent(EVENT_PLAY_GAME_INFINITED_TIMES, args);
    }

    /// <summary>
	///感恩节活动关卡玩游戏次数   
	///</summary>
    public void OnPlayGameThanksgivingLevelTimes(params string[] args)
    {
        // Sends the private total id, which only this method can report.
        AnalyticsManager.GetSingleton().OnEvent(EVENT_PLAY_GAME_THANKSGIVING_TIMES, args);
    }

    /// <summary>
	///复活详情   
	///</summary>
    public void OnRevive(params string[] args)
    {
        AnalyticsManager.GetSingleton().OnEvent(EVENT_REVIVE, args);
    }

    /// <summary>
    /// Nothing in args is checked here, so the order and meaning of the values are set entirely by
    /// the caller.
    /// </summary>
    public void OnCurrency(params string[] args)
    {
        AnalyticsManager.GetSingleton().OnEvent(EVENT_CURRENCY, args);
    }

    public void OnReviveInfinite(params string[] args)
    {
        AnalyticsManager.GetSingleton().OnEvent(EVENT_REVIVE_INFINITE, args);
    }

    /// <summary>
    /// Unlike its neighbours, this takes ints. Which OnEvent overload receives them is decided by
    /// AnalyticsManager's signatures.
    /// </summary>
    public void OnRestore(params int[] args)
    {
        AnalyticsManager.GetSingleton().OnEvent(EVENT_RESTORE, args);
    }

    /// <summary>
	///点击小猫
	///</summary>
    public void OnClickKitty()
    {
        // Calls OnEvent with only the id, so this event carries no parameters.
        AnalyticsManager.GetSingleton().OnEvent(EVENT_CLICK_KITTY);
    }

    /// <summary>
	///设置事件   
	///</summary>
    public void OnClickSettings(params string[] args)
    {
        AnalyticsManager.GetSingleton().OnEvent(EVENT_SETTINGS, args);
    }

    /// <summary>
	///成就   
	///</summary>
    public void OnClickAchievement(params object[] args)
    {
        // Accepts objects, so callers can pass numbers or enums without converting them to strings
        // first.
        AnalyticsManager.GetSingleton().OnEvent(EVENT_ACHIEVEMENT, args);
    }

    /// <summary>
	///商店详情   
	///</summary>    
    /// <param name="args">
	///商品那s 事件参数.   
	///energy:活力宝珠 bulb:灯泡 bag_enlarge:背包扩容 dozen_extract:一打抽取券 money:钻石 big_dozen_extract:大打抽取券 gold:金币 bonus:道具
	///star:星星 key:钥匙  
	///result:成功和失败 
	///</param>
    public void OnShop(params object[] args)
    {
        AnalyticsManager.GetSingleton().OnEvent(EVENT_SHOP, args);
    }

    /// <summary>
	///英雄祭坛抽取详情   
	///</summary>    
    /// <param name="args">
	///activity:购买途径 heto_alter, cottage_end经营结束, shop商店, study师徒
	///times:抽取次数 
	///num1:50/55消耗一打抽取券抽到的稀有英雄数量 
	///num2:5消耗一打抽取券抽到的普通英雄数量 
	///num3:5/0消耗一打抽取券抽到的物品数量  
	///num4:15消耗钻石抽到的特殊英雄数量
	///num5:50消耗钻石抽到的稀有英雄数量
	///num6:10消耗钻石抽到的普通英雄数量
	///num7:60消耗钻石抽到的物品数量
	///num8:100消耗一大打抽取券抽到的稀有英雄数量
	///num9:10消耗一大打抽取券抽到的普通英雄数量
	///num10:10消耗一大打抽取券抽到的物品数量
	///</param>
    public void OnHeroAltar(params string[] args)
    {
        // The num1–num10 layout described above is not enforced. args is forwarded in whatever
        // order the caller supplies.
        AnalyticsManager.GetSingleton().OnEvent(EVENT_HERO_ALTAR, args);
    }

    /// <summary>
	///补充体力事件   
	///</summary>
    public void OnPower(params string[] args)
    {
        AnalyticsManager.GetSingleton().OnEvent(EVENT_POWER, args);
    }

    public void OnGoldConsume(params object[] args)
    {
        AnalyticsManager.GetSingleton().OnEvent(EVENT_GOLD_SONSUME, args);
    }

    public void OnGoldGet(params object[] args)
    {
        AnalyticsManager.GetSingleton().OnEvent(EVENT_GOLD_GET, args);
    }

    /// <summary>
	/// 金币获得事件
	/// </summary>
	/// <param name="reason">从哪里获取（功能点）</param>
	/// <param name="goldDetailFree">变化量</param>
	/// <param name="goldCurrentGold">当前数量</param>
	/// <param name="totalAmount">累计数量</param>
    public void PELTATIAOnGoldGet(string reason, string goldDetailFree, string goldCurrentGold, string totalAmount )
    {
    }
    //关卡--开始事件
    public void PELTATIAOnPlayerStageStart( string stageType, string stageId, string stageCount )
    {
    }
    //关卡--结束事件
    public void PELTATIAOnPlayerStageFinish( string stageType, string stageId, string stageCount, string resultType )
    {
    }

    public void OnMoneyConsume(params object[] args)
    {
        AnalyticsManager.GetSingleton().OnEvent(EVENT_MONEY_SONSUME, args);
    }

    public void OnMoneyGet(params object[] args)
    {
        AnalyticsManager.GetSingleton().OnEvent(EVENT_MONEY_GET, args);
    }

    public void OnCottage(int cottage, params object[] args)
    {
        // Builds a per-level event id by putting cottage into the {0} slot. For example, cottage 3
        // yields "关卡3详情", so each level gets its own event name and args carries only the details
        // of that play.
        AnalyticsManager.GetSingleton().OnEvent(string.Format(EVENT_COTTAGE, cottage), args);
    }

    public void OnBonusPurchase(params object[] args)
    {
        AnalyticsManager.GetSingleton().OnEvent(EVENT_BONUS_PURCHASE, args);
    }

    public void OnGuideCottage(params object[] args)
    {
        // Sends one fixed id for the guide level, unlike OnCottage, which formats a separate id
        // for each level.
        AnalyticsManager.GetSingleton().OnEvent(EVENT_GUIDE_LEVEL, args);
    }

    public void OnTalent(params object[] args)
    {
        AnalyticsManager.GetSingleton().OnEvent(EVENT_TALENT, args);
    }

    public void OnBonusDrop(params object[] args)
    {
        AnalyticsManager.GetSingleton().OnEvent(EVENT_BONUS_DROP_PROBABILITY, args);
    }

    public void OnRateUs(params object[] args)
    {
        AnalyticsManager.GetSingleton().OnEvent(EVENT_RATE_US, args);
    }
    public void OnSpAd(params object[] args)
    {
        // Sent under EVENT_HERO_AD, not under a constant named after this method.
        AnalyticsManager.GetSingleton().OnEvent(EVENT_HERO_AD, args);
    }

    public void OnUnlockItemSlot(params object[] args)
    {
        AnalyticsManager.GetSingleton().OnEvent(EVENT_UNLOCK_ITEM_SLOT, args);
    }

    public void OnAd(params object[] args)
    {
        AnalyticsManager.GetSingleton().OnEvent(EVENT_AD, args);
    }

    public void OnRandomItem(params object[] args)
    {
        AnalyticsManager.GetSingleton().OnEvent(EVENT_RANDOM_ITEM, args);
    }

    public void OnMusicLib(params object[] args)
    {
        AnalyticsManager.GetSingleton().OnEvent(EVENT_MUSIC_LIB, args);
    }

    /// <summary>
    /// Skips OnEvent and forwards the purchase fields to OnChargeRequest in the same order. Keep
    /// the parameter order aligned with that method.
    /// </summary>
    public void OnPay(string productName, double price, string currencyType, double virtualCurrencyAmount, string paymentType)
    {
        AnalyticsManager.GetSingleton().OnChargeRequest(productName, price, currencyType, virtualCurrencyAmount, paymentType);
    }

    public void OnMissionBegin(string missionid)
    {
        // Forwards to AnalyticsManager's method spelled OnMissionBegain. The mission id is the
        // only payload.
        AnalyticsManager.GetSingleton().OnMissionBegain(missionid);
    }

    public void OnMissionComplete(string missionid)
    {
        AnalyticsManager.GetSingleton().OnMissionComplete(missionid);
    }

    public void OnMissionFailed(string missionid, string result)
    {
        // The result string is passed along with the id, so the failure detail stays attached to
        // that mission in the call.
        AnalyticsManager.GetSingleton().OnMissionFailed(missionid, result);
    }
    /// <summary>
    /// 道具购买事件
    /// </summary>
    /// <param name="item">购买物品的id</param>
    /// <param name="itemNumber">购买数量</param>
    /// <param name="priceInVirtualCurrency">消耗的货币</param>
    public void OnItemPurchase(string item, int itemNumber, double priceInVirtualCurrency)
    {
        // Goes to AnalyticsManager.OnItemPurchase rather than to the EVENT_BONUS_PURCHASE custom
        // event used by OnBonusPurchase. The two are separate calls, and one does not trigger the
        // other.
        AnalyticsManager.GetSingleton().OnItemPurchase(item, itemNumber, priceInVirtualCurrency);
    }

    /// <summary>
    /// 使用道具事件
    /// </summary>
    /// <param name="item">名称</param>
    /// <param name="itemNumber">数量</param>
    public void OnItemUse(string item, int itemNumber)
    {
        // Forwards name and count as given. Any check on a zero or negative count is left to the
        // caller.
        AnalyticsManager.GetSingleton().OnItemUse(item, itemNumber);
    }

    public void OnPaySuccess()
    {
        // Takes no arguments, so nothing at this level identifies which OnPay request succeeded.
        AnalyticsManager.GetSingleton().OnChargeSuccess();
    }
}
