/*
 * Reads the game's tuning values once, in the constructor, from the key/value config held by
 * ProxyManager.dataConfigProxy, and parses each string into the ints, floats, arrays and lists
 * kept as public fields. InitGifts then scans every raw config row and turns rows whose ID starts
 * with IDN, IDC or IDB into GiftData objects, filing them into the newcomer slot, the chapter list
 * or the buy lists. The lookup methods only search these prebuilt lists, so the config proxy must
 * be loaded before this object is built, and values are not re-read afterwards. The buy-gift
 * pickers shuffle a per-type id list and return the first gift whose hero is not reported as
 * existing.
 */
using System.Collections.Generic;
using System.Globalization;

public class DataConfigGameDataProxy
{
    public int PowerLimit;  //体力上限
    public int PowerReveal; //体力恢复时间，每x个小时恢复1点体力
    public int PowerCost;   //挑战体力消耗
    public int[] TrailHeroConfig;   //试用英雄配置
    private GiftData newcommerGiftData;  //新手礼包数据
    public int[] VipDuration;   //VIP有效时长
    public int VIPDiscount; //VIP折扣
    public int VIPGoldAdded;   //VIP每日金币数量
    public int GoldenVIPrice;  //黄金会员价格
    public int DiamondVIPrice;  //钻石会员价格
    public int StarValue;    //关卡星星奖励，按杯子类型奖励数目不同，星星兑换DIY杯子
    /// <summary>
    /// InitGifts adds every IDB gift here; GetGiftDataById searches it.
    /// </summary>
    private List<GiftData> gifts = new List<GiftData>();    //所有礼包数据
    /// <summary>
    /// Holds IDC gifts; GetChapterGiftDataById looks them up by a difficulty-offset id, not by the
    /// raw chapter id.
    /// </summary>
    private List<GiftData> chapterGifts = new List<GiftData>(); //闯关礼包数据
    private List<GiftData> buyGifts = new List<GiftData>();    //购买礼包数据
    /// <summary>
    /// Each of these four lists holds the ids of IDB gifts of one GiftBagType, in config row order;
    /// GetBuyGiftBagId picks from them.
    /// </summary>
    private List<int> buyGiftCoinIds = new List<int>();   //金币不足购买礼包Id
    private List<int> buyGiftPerfectIds = new List<int>();   //完全体购买礼包Id
    private List<int> buyGiftScoreIds = new List<int>();   //完美分数购买礼包Id
    private List<int> buyGiftDieIds = new List<int>(); //摔杯子购买礼包Id
    public List<int> GoldenVIPData = new List<int>();   //黄金会员数据
    public List<int> DiamondVIPData = new List<int>();  //钻石会员数据
    public float StarScoreWeight;   //星星分数换算权重
    public float EndlessScoreWeight;    //无尽模式分数权重参数
    public int EndlessHightestScore;    //无尽模式历史最高分数
    public int GrandScore_D;    //得分等级界限，低于D
    public int GrandScore_C;    //得分等级界限，低于C
    public int GrandScore_B;    //得分等级界限，低于B
    public int GrandScore_A;    //得分等级界限，低于A
    public int GrandScore_S;    //得分等级界限，低于S
    public int ShowBuyGiftBagDieCount;  //摔杯几次显示购买礼包
    public string VipGoldSKU;   //黄金会员SKU
    public string VipDiamondSKU;    //钻石会员SKU
    public int BindFBAwardCionCount;    //绑定FB奖励金币数量
    public int ShowBindFBGuideFrequence;    //绑定FB引导显示频率
    public int ShowInterstitialFrequency;    //插入式广告显示频率，按xx场
    public int ShowBuyGiftBagExcludeHeroAndDieCount;    //摔杯子次数，排除换英雄带来的次数
    public int LatestVersion;   //最新APP应用版本
    public int AdSwitch;    //广告开关
    public int AdLimitWatchCountWithFreeCoin;   //金币不足时，观看广告免费领取金币限制次数

    /// <summary>
    /// Every value is parsed eagerly, so a string that int.Parse or float.Parse cannot read throws
    /// here and no instance is created.
    /// </summary>
    public DataConfigGameDataProxy()
    {
        PowerLimit = int.Parse(ProxyManager.dataConfigProxy.GetDataConfigByID(DATA_CONFIG_DEFINES.ID.POWER_LIMIT));
        PowerCost = int.Parse(ProxyManager.dataConfigProxy.GetDataConfigByID(DATA_CONFIG_DEFINES.ID.POWER_GOLD_BASE));
        PowerReveal = int.Parse(ProxyManager.dataConfigProxy.GetDataConfigByID(DATA_CONFIG_DEFINES.ID.POWER_REVEAL));

        TrailHeroConfig = new int[2];
        // The trial-hero value is two integers separated by ';', e.g. "12;3" gives TrailHeroConfig
        // = {12, 3}; fewer than two parts throws IndexOutOfRangeException.
        string[] strs = ProxyManager.dataConfigProxy.GetDataConfigByID(DATA_CONFIG_DEFINES.ID.TRAIL_HERO_CONFIG).
            Split(';');
        TrailHeroConfig[0] = int.Parse(strs[0]);
        TrailHeroConfig[1] = int.Parse(strs[1]);

        VIPDiscount = int.Parse(ProxyManager.dataConfigProxy.GetDataConfigByID(DATA_CONFIG_DEFINES.ID.VIP_DISCOUNT));
        VipDuration = new int[3];
        // Each of the first three ';' parts is a comma pair whose second field is kept and whose
        // first is ignored: "1,7;2,30;3,90" gives VipDuration = {7, 30, 90}.
        strs = ProxyManager.dataConfigProxy.GetDataConfigByID(DATA_CONFIG_DEFINES.ID.VIP_DURATION).Split(';');
        VipDuration[0] = int.Parse(strs[0].Split(',')[1]);
        VipDuration[1] = int.Parse(strs[1].Split(',')[1]);
        VipDuration[2] = int.Parse(strs[2].Split(',')[1]);

        //VIP功能数据map
        //黄金会员功能Id列表
        strs = ProxyManager.dataConfigProxy.GetDataConfigByID(DATA_CONFIG_DEFINES.ID.VIP_TYPE).Split(';');
        string[] buff = strs[0].Split(',');
        int count = buff.Length;
        for (int i = 0; i < count; i++)
        {
          GoldenVIPData.Add(int.Parse(buff[i]));
        }
        //钻石会员功能Id列表
        buff = strs[1].Split(',');
        count = buff.Length;
        for (int i = 0; i < count; i++)
        {
          DiamondVIPData.Add(int.Parse(buff[i]));
        }
        //VIP购买价格
        strs = ProxyManager.dataConfigProxy.GetDataConfigByID(DATA_CONFIG_DEFINES.ID.VIP_PRICES).Split(',');
        GoldenVIPrice = int.Parse(strs[0]);
        DiamondVIPrice = int.Parse(strs[1]);
        VIPGoldAdded = int.Parse(ProxyManager.dataConfigProxy.GetDataConfigByID(DATA_CONFIG_DEFINES.ID.VIP_GOLD_ADDED));


        // InitGifts reads only the raw rows in dataConfigProxy.mData and writes only the gift
        // fields, so its position among the scalar reads does not change any result.
        InitGifts();
        StarValue = int.Parse(ProxyManager.dataConfigProxy.GetDataConfigByID(DATA_CONFIG_DEFINES.ID.StarValue));
        // The invariant culture makes a '.' decimal point parse the same whatever the device
        // locale.
        StarScoreWeight = float.Parse(ProxyManager.dataConfigProxy.GetDataConfigByID(DATA_CONFIG_DEFINES.ID.StarScoreWeight), CultureInfo.InvariantCulture);
        EndlessScoreWeight = float.Parse(ProxyManager.dataConfigProxy.GetDataConfigByID(DATA_CONFIG_DEFINES.ID.EndlessScoreWeight), CultureInfo.InvariantCulture);
        EndlessHightestScore = int.Parse(ProxyManager.dataConfigProxy.GetDataConfigByID(DATA_CONFIG_DEFINES.ID.EndlessHightestScore));
        GrandScore_D = int.Parse(ProxyManager.dataConfigProxy.GetDataConfigByID(DATA_CONFIG_DEFINES.ID.GrandScore_D));
        GrandScore_C = int.Parse(ProxyManager.dataConfigProxy.GetDataConfigByID(DATA_CONFIG_DEFINES.ID.GrandScore_C));
        GrandScore_B = int.Parse(ProxyManager.dataConfigProxy.GetDataConfigByID(DATA_CONFIG_DEFINES.ID.GrandScore_B));
        GrandScore_A = int.Parse(ProxyManager.dataConfigProxy.GetDataConfigByID(DATA_CONFIG_DEFINES.ID.GrandScore_A));
        GrandScore_S = int.Parse(ProxyManager.dataConfigProxy.GetDataConfigByID(DATA_CONFIG_DEFINES.ID.GrandScore_S));
        VipGoldSKU = ProxyManager.dataConfigProxy.GetDataConfigByID(DATA_CONFIG_DEFINES.ID.VIP_GOLD_SKU);
        VipDiamondSKU = ProxyManager.dataConfigProxy.GetDataConfigByID(DATA_CONFIG_DEFINES.ID.VIP_DIAMOND_SKU);
        ShowBuyGiftBagDieCount = int.Parse(ProxyManager.dataConfigProxy.GetDataConfigByID(DATA_CONFIG_DEFINES.ID.BUYGIFTBAG_DIE_COUNT));
        BindFBAwardCionCount = int.Parse(ProxyManager.dataConfigProxy.GetDataConfigByID(DATA_CONFIG_DEFINES.ID.BindFBAwardCionCount));
        ShowBindFBGuideFrequence = int.Parse(ProxyManager.dataConfigProxy.GetDataConfigByID(DATA_CONFIG_DEFINES.ID.ShowBindFBGuideFrequence));
        ShowInterstitialFrequency= int.Parse(ProxyManager.dataConfigProxy.GetDataConfigByID(DATA_CONFIG_DEFINES.ID.SHOW_INTERSTITIAL_FREQUENCY));
        ShowBuyGiftBagExcludeHeroAndDieCount = int.Parse(ProxyManager.dataConfigProxy.GetDataConfigByID(DATA_CONFIG_DEFINES.ID.ShowBuyGiftBagExcludeHeroAndDieCount));
        LatestVersion = int.Parse(ProxyManager.dataConfigProxy.GetDataConfigByID(DATA_CONFIG_DEFINES.ID.LatestVersion));
        AdSwitch = int.Parse(ProxyManager.dataConfigProxy.GetDataConfigByID(DATA_CONFIG_DEFINES.ID.AD_SWITCH));
        AdLimitWatchCountWithFreeCoin = int.Parse(ProxyManager.dataConfigProxy.GetDataConfigByID(DATA_CONFIG_DEFINES.ID.AdLimitWatchCountWithFreeCoin));
        UnityEngine.Debug.Log("AdLimitWatchCountWithFreeCoin:" + AdLimitWatchCountWithFreeCoin);
    }

    //初始化礼包数据
    private void InitGifts()
    {
        // Walks every config row once; prefixes are tested in the order IDN, IDC, IDB, and rows
        // matching none are skipped. The numeric gift id is the ID text after its first four
        // characters, so an ID whose text past those four characters is "2005" yields id 2005.
        List<UNetPkg.DataConfigTemplate> configs = ProxyManager.dataConfigProxy.mData;
        int count = configs.Count;
        for (int i = 0; i < count; i++)
        {
            UNetPkg.DataConfigTemplate config = configs[i];
            // Newcomer rows hold star;heroId;coinCount;itemId,count;itemId,count, so
            // "3;101;500;7,2;8,1" gives star 3, hero 101, 500 coins and items (7 x2) and (8 x1).
            if (config.ID.StartsWith("IDN"))
            {
                GiftData gift_n = new GiftData();
                gift_n.id = int.Parse(config.ID.Substring(4));
                string data = config.DATA;
                string[] buff = data.Split(';');
                gift_n.star = int.Parse(buff[0]);
                gift_n.heroId = int.Parse(buff[1]);
                gift_n.coinCount = int.Parse(buff[2]);

                string[] items1Str = buff[3].Split(',');
                gift_n.items.Add(new GiftItemData
                {
                    id = int.Parse(items1Str[0]),
                    count = int.Parse(items1Str[1])
                });

                string[] items2Str = buff[4].Split(',');
                gift_n.items.Add(new GiftItemData
                {
                    id = int.Parse(items2Str[0]),
                    count = int.Parse(items2Str[1])
                });

                // config.Type is cast straight to GiftBagType, so its number must match an enum
                // value to be meaningful.
                gift_n.type = (GiftBagType)config.Type;

                if (config.ID.StartsWith("IDN"))
                {
                    // Only one newcomer gift is kept: a later IDN row overwrites an earlier one,
                    // and with no IDN row GetNewcommerGiftData returns null.
                    this.newcommerGiftData = gift_n;
                }
                else
                {
                    this.gifts.Add(gift_n);
                    this.chapterGifts.Add(gift_n);
                }
            }
            else if (config.ID.StartsWith("IDC"))
            {
                // Chapter rows hold exactly three itemId,count pairs separated by ';', with no
                // star, hero or coin fields; they go only to chapterGifts, not gifts.
                GiftData gift_c = new GiftData();
                gift_c.id = int.Parse(config.ID.Substring(4));
                string data = config.DATA;
                string[] buff = data.Split(';');

                string[] items1Str = buff[0].Split(',');
                gift_c.items.Add(new GiftItemData
                {
                    id = int.Parse(items1Str[0]),
                    count = int.Parse(items1Str[1])
                });

                string[] items2Str = buff[1].Split(',');
                gift_c.items.Add(new GiftItemData
                {
                    id = int.Parse(items2Str[0]),
                    count = int.Parse(items2Str[1])
                });
                string[] items3Str = buff[2].Split(',');
                gift_c.items.Add(new GiftItemData
                {
                    id = int.Parse(items3Str[0]),
                    count = int.Parse(items3Str[1])
                });
                gift_c.type = (GiftBagType)config.Type;
                this.chapterGifts.Add(gift_c);
            }
            else if (config.ID.StartsWith("IDB"))
            {
                // Buy rows hold shopId;heroId;coinCount, three itemId,count pairs, then a discount
                // parsed with the invariant culture, seven ';' parts in all; the hero id is what
                // GetBuyGiftBagId checks.
                GiftData gift_b = new GiftData();
                gift_b.id = int.Parse(config.ID.Substring(4));
                string data = config.DATA;
                string[] buff = data.Split(';');
                gift_b.shopId = int.Parse(buff[0]);
                gift_b.heroId = int.Parse(buff[1]);
                gift_b.coinCount = int.Parse(buff[2]);
                string[] items1Str = buff[3].Split(',');
                gift_b.items.Add(new GiftItemData
                {
                    id = int.Parse(items1Str[0]),
                    count = int.Parse(items1Str[1])
                });

                string[] items2Str = buff[4].Split(',');
                gift_b.items.Add(new GiftItemData
                {
                    id = int.Parse(items2Str[0]),
                    count = int.Parse(items2Str[1])
                });

                string[] items3Str = buff[5].Split(',');
                gift_b.items.Add(new GiftItemData
                {
                    id = int.Parse(items3Str[0]),
                    count = int.Parse(items3Str[1])
                });
                gift_b.discount = float.Parse(buff[6], CultureInfo.InvariantCulture);
                gift_b.type = (GiftBagType)config.Type;
                // A buy gift of any other type is still stored in gifts and buyGifts but joins no
                // id list, so the four Get...Id pickers never return it.
                if (gift_b.type == GiftBagType.Buy_Coin)
                {
                    buyGiftCoinIds.Add(gift_b.id);
                }
                else if (gift_b.type == GiftBagType.Buy_Perfect)
                {
                    buyGiftPerfectIds.Add(gift_b.id);
                }
                else if (gift_b.type == GiftBagType.Buy_Score)
                {
                    buyGiftScoreIds.Add(gift_b.id);
                }
                else if (gift_b.type == GiftBagType.Buy_Die)
                {
                    buyGiftDieIds.Add(gift_b.id);
                }
                this.gifts.Add(gift_b);
                this.buyGifts.Add(gift_b);
            }
        }
    }

    /// <summary>
    /// 根据Id获取礼包数据模型
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public GiftData GetGiftDataById(int id)
    {
        // List.Find returns null when no gift has this id.
        return gifts.Find(delegate (GiftData g) { return g.id == id; });
    }

    /// <summary>
    /// 根据关卡Id获取闯关礼包数据
    /// </summary>
    /// <returns></returns>
    public GiftData GetChapterGiftDataById(int id)
    {
        // The lookup id is offset by difficulty: on EASY chapter 5 looks for gift 2005, on any
        // other difficulty for 3005; null when no such chapter gift was loaded.
        int chapterGiftBagDataId;
        if (ProxyManager.cottageGameDataProxy.Difficulty == DIFFICULTY_MODE.EASY)
        {
            chapterGiftBagDataId = id + 2000;
        }
        else
        {
            chapterGiftBagDataId = id + 3000;
        }
        return chapterGifts.Find(delegate (GiftData g) { return g.id == chapterGiftBagDataId; });

    }

    /// <summary>
    /// 根据Id获取购买礼包数据
    /// </summary>
    /// <returns></returns>
    public GiftData GetBuyGiftDataById(int id)
    {
        // Null when no buy gift has this id.
        return buyGifts.Find(delegate (GiftData g) { return g.id == id; });
    }

    /// <summary>
    /// 获取新手礼包数据
    /// </summary>
    /// <returns></returns>
    public GiftData GetNewcommerGiftData()
    {
        return newcommerGiftData;
    }
    /// <summary>
    /// 获取摔杯子礼包Id
    /// </summary>
    /// <returns></returns>
    public int GetBuyGiftBagDieId()
    {
        // Each of these four getters passes its own type's id list to GetBuyGiftBagId, so all
        // share the same shuffle and hero check.
        return GetBuyGiftBagId(buyGiftDieIds);
    }
    /// <summary>
    /// 获取完全体购买礼包Id
    /// </summary>
    /// <returns></returns>
    public int GetBuyGiftBagPerfectId()
    {
        return GetBuyGiftBagId(buyGiftPerfectIds);
    }
    /// <summary>
    /// 获取金币不足购买礼包Id
    /// </summary>
    /// <returns></returns>
    public int GetBuyGiftBagCoinId()
    {
        return GetBuyGiftBagId(buyGiftCoinIds);
    }
    /// <summary>
    /// 获取完美分数购买礼包Id
    /// </summary>
    /// <returns></returns>
    public int GetBuyGiftBagScoreId()
    {
        return GetBuyGiftBagId(buyGiftScoreIds);
    }
    /// <summary>
    /// 根据配置列表随机取出一个
    /// </summary>
    /// <param name="_ids"></param>
    /// <returns></returns>
    private int GetBuyGiftBagId(List<int> _ids)
    {
        // The shuffled indices keep 0 at position 0 and the loop starts at position 1, so the
        // list's first id serves only as the fallback. Example: ids {201,202,203} shuffled to
        // {0,2,1} try 203, then 202, and return 201 if both heroes exist.
        int[] ids = GetIdIndexs(_ids.Count);
        for (int i = 1; i < ids.Length; i++)
        {
            int id = _ids[ids[i]];
            GiftData giftData = ProxyManager.dataConfigDataProxy.GetBuyGiftDataById(id);
            // A gift is chosen as soon as heroGameDataProxy.Exist reports its hero absent; each
            // gift whose hero exists is logged and skipped.
            if (!ProxyManager.heroGameDataProxy.Exist(giftData.heroId, true))
                return id;
            UnityEngine.Debug.LogError("GiftBag::buyId:" + id + "————heroid__" + giftData.heroId);
        }
        // Reached when every shuffled candidate's hero exists, or when the list holds a single id.
        UnityEngine.Debug.LogError("GiftBag::Id:" + _ids[0]);
        return _ids[0];
    }
    /// <summary>
    /// Returns the indices 0..length-1 in random order, except that index 0 never moves, because
    /// both the position and the swap target start from 1. Unity's int Random.Range excludes its
    /// upper bound, so randI lies in [1, length-1]. Example, length 4: {0,1,2,3}, with sortI 1 and
    /// randI 3, becomes {0,3,2,1}.
    /// </summary>
    public int[] GetIdIndexs(int length)
    {
        int[] ar = new int[length];

        for (int i = 0; i < length; i++)
        {
            ar[i] = i;
        }

        // With length 0 or 1 this loop does not run and the identity order is returned.
        for (int sortI = 1; sortI < length; sortI++)
        {

            int randI = UnityEngine.Random.Range(1, length);

            // The XOR swap needs this check: slots hold distinct values, so equal values mean
            // randI equals sortI, and XOR-swapping a slot with itself would set it to 0.
            if (ar[randI] != ar[sortI])
            {
                ar[randI] ^= ar[sortI];

                ar[sortI] ^= ar[randI];

                ar[randI] ^= ar[sortI];
            }
        }
        return ar;
    }

}
