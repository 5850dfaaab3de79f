/*
 * Holds the game's global constants: the display version, the resource version used for hot
 * updates, the version and list file names, folders under persistentDataPath, server port and
 * retry settings, and the ID enum of data config entries. The #define applies only to this file
 * and must come before all code in it.
 */
#define SHARE_TEST

using LuaInterface;
using System;
using Consts;
using Random = System.Random;
/// <summary>
///  游戏通用常用
/// </summary>
public class GAME_DEFINES
{

    /// <summary>
    /// A display string kept apart from the numeric RES_VERSION.
    /// </summary>
    public static readonly string GAME_VERSION = "Ver 0.9.5.10";

    public static readonly int RES_VERSION = 404; // 客户端资源版本号 与 热更相关

    public const int FRAME_CC = 60; //frame/s

	public const string BUNDLE_FILE = "BundleVer.txt"; //对应分发包中的U3D资源版本

	public const string VER_FILE = "version.txt"; //版本控制文件，热更需要

	public const string LIST_FILE = "_res.lst"; //文件列表
};

public class ProjectDefine
{
    public static readonly string ResDownloadURL = "file:///" + UnityEngine.Application.persistentDataPath + "/";
    public static readonly string ResDownloadFile = UnityEngine.Application.persistentDataPath + "/";

    public const int TIME_ZONE_INTERVAL = 0;

    public const int GAME_SERVER_PORT = 9865;

    public const int GAME_SERVER_HEARTBREAK_INTERVAL = 0;

    /// <summary>
    /// Number of times a connection to the game server is retried.
    /// </summary>
    public const int GAME_SERVER_CONNECT_RETRY = 3;

    public const string NET_CHANNEL_SHORTCONN = "ShortConn";

    public const string GAME_UDID = "88819";
}

public class DATA_CONFIG_DEFINES
{
    /// <summary>
    /// Members take implicit values from 0 in declaration order, so ITEM_DROP_RATIO is 0,
    /// POWER_REVEAL is 5 and IDN_1001 is 6. Inserting or reordering a member shifts every later
    /// value. The IDB_60x entries come after IDB_906, so their numbers are higher than those of the
    /// 900s.
    /// </summary>
    public enum ID
    {
        ITEM_DROP_RATIO,
        DAILY_REWARD_RATIO,
        REVIVE_GOLD_NEED,
        POWER_GOLD_BASE,
        POWER_LIMIT,
        POWER_REVEAL,
        IDN_1001,
        IDC_2001,
        IDC_2002,
        IDC_2003,
        IDC_2004,
        IDC_2005,
        IDC_2006,
        IDC_2007,
        IDC_2008,
        IDC_2009,
        IDC_2010,
        IDC_2011,
        IDC_2012,
        IDC_3001,
        IDC_3002,
        IDC_3003,
        IDC_3004,
        IDC_3005,
        IDC_3006,
        IDC_3007,
        IDC_3008,
        IDC_3009,
        IDC_3010,
        IDC_3011,
        IDC_3012,
        IDB_102,
        IDB_104,
        IDB_105,
        IDB_106,
        IDB_107,
        IDB_108,
        IDB_203,
        IDB_204,
        IDB_205,
        IDB_206,
        IDB_207,
        IDB_208,
        IDB_209,
        IDB_210,
        IDB_211,
        IDB_212,
        IDB_213,
        IDB_214,
        IDB_301,
        IDB_302,
        IDB_303,
        IDB_304,
        IDB_305,
        IDB_307,
        IDB_308,
        IDB_309,
        IDB_310,
        IDB_311,
        IDB_312,
        IDB_313,
        IDB_314,
        IDB_315,
        IDB_316,
        IDB_701,
        IDB_702,
        IDB_704,
        IDB_801,
        IDB_802,
        IDB_803,
        IDB_804,
        IDB_901,
        IDB_902,
        IDB_903,
        IDB_905,
        IDB_906,
        IDB_601,
        IDB_602,
        IDB_603,
        IDB_605,
        POWER_FULL_GOLD_NEED,
        POWER_FULL_GOLD_NEED_VIP,
        AD_FREE_COIN_RANGE,
        TRAIL_HERO_CONFIG,
        VIP_DISCOUNT,
        VIP_DURATION,
        VIP_TYPE,
        VIP_PRICES,
        VIP_GOLD_ADDED,
        StarValue,
        StarScoreWeight,
        EndlessScoreWeight,
        EndlessHightestScore,
        GrandScore_D,
        GrandScore_C,
        GrandScore_B,
        GrandScore_A,
        GrandScore_S,
        VIP_GOLD_SKU,
        VIP_DIAMOND_SKU,
        BUYGIFTBAG_DIE_COUNT,
        ShowBindFBGuideFrequence,
        BindFBAwardCionCount,
        SHOW_INTERSTITIAL_FREQUENCY,
        ShowBuyGiftBagExcludeHeroAndDieCount,
        LatestVersion,
        AD_SWITCH,
        AdLimitWatchCountWithFreeCoin,
    }
}
