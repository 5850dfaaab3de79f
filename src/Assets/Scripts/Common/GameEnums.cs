/*
 * Game-wide enumerations shared by gameplay, UI, shop, ad and network code. Most are plain
 * single-choice lists, but several give two names the same number, so comparisons and ToString
 * cannot tell those names apart. Some start above zero or put None at -1, which leaves default(T)
 * either unnamed or on a real member instead of None. Only EVENT_ID and tk2dTileFlags use one
 * distinct bit per member, so only their values combine with | without running into other members.
 */
using System;

/// <summary>
/// NONE is 3 and listed last, so default(DIALOG_TYPE) is LEFT_ARROW (0).
/// </summary>
public enum DIALOG_TYPE
{
    LEFT_ARROW = 0,
    RIGHT_ARROW = 1,
    CLICK_ARROW = 2,
    NONE = 3,
}

/// <summary>
/// EASY, Normal and NORMAL all equal 0, so a stored 0 matches all three and only HARD (1) differs;
/// ToString on 0 may return any of those names.
/// </summary>
public enum DIFFICULTY_MODE
{
    EASY = 0,
    HARD = 1,
    Normal = 0,
    NORMAL = 0,
}

public enum DIRECTION
{
    NONE = 0,
    UP = 1,
    DOWN = 2,
    LEFT = 3,
    RIGHT = 4,
}

public enum DropMoveStatus
{
    DropMoveStatus_Create = 0,
    DropMoveStatus_Drop = 1,
    DropMoveStatus_Stop = 2,
    DropMoveStatus_Disappear = 3,
    DropMoveStatus_Destroy = 4,
}

public enum ENTER_TYPE
{
    INFINITE = 0,
    EVENT_LATEST_ACTIVITY = 1,
    EVENT_TV_ACITIVITIES = 2,
}

public enum ERROR
{
    ERROR_SERVER_BUSY = 10000,
}

/// <summary>
/// None is -1, so default(ERankRangeType) is Friends (0), not None.
/// </summary>
public enum ERankRangeType
{
    None = -1,
    Friends = 0,
    Global = 1,
}

public enum ERankType
{
    None = 0,
    Stars = 1,
    Heros = 2,
    HigestScore = 3,
}

[Flags]
public enum EVENT_ID
{
    NONE = 0,
    ADD_POWER = 2,
    HERO_SELECT = 4,
    SHOP = 8,
    MUSIC_BANK = 16,
    NORMAL_LEVEL = 32,
    INFINITE_LEVEL = 64,
    ACHIEVEMENT = 128,
    SETTINGS = 256,
    DAILY_REWARD = 512,
    MAP_CLOSE = 1024,
    MAP_DARK = 2048,
    MAP_DIFFICULTY = 4096,
    MAP_ARROW_LEFT = 8192,
    MAP_ARROW_RIGHT = 16384,
    MAP_CHAPTER_1 = 32768,
    MAP_CHAPTER_2 = 65536,
    MAP_CHAPTER_3 = 131072,
    MAP_CHAPTER_4 = 262144,
    MAP_CHAPTER_5 = 524288,
    PLOT_START = 1048576,
    PLOT_CLOSE = 2097152,
    PLOT_SLOT_1 = 4194304,
    PLOT_SLOT_2 = 8388608,
    PLOT_SLOT_3 = 16777216,
    ITEM_CHOOSE_CLOSE = 33554432,
    ITEM_CHOOSE_COMFIRM = 67108864,
    ITEM_CHOOSE_DISABLE = 134217728,
    SOCIAL_APP = 268435456,
}

public enum EXPEND_TYPE
{
    POWER = 0,
    GOLD = 1,
    PLY = 2,
}

[Flags]
public enum EnumActorState
{
    None = -1,
    Idle = 0,
    Appear = 1,
    Run = 3,
    RunAway = 4,
    Attack = 5,
    ReSet = 6,
    Defence = 7,
    DefenceSuccess = 8,
    Injure = 9,
    Dying = 10,
    Dead = 11,
    EndBattle = 12,
    ReadyDead = 13,
    Over = 14,
    Weak = 15,
    WeakAtk = 16,
    Reveal = 17,
    Runback = 18,
    IdleCity = 19,
    RunCity = 20,
    AntiAttack = 21,
    Stiff = 22,
    Prepare = 23,
    AttackPerfect = 24,
    DefencePerfect = 25,
    Jump = 26,
    Move = 27,
    TDAppear = 28,
    TDMoveComplete = 29,
    TDAttackSuccess = 30,
    LastOneHitEnd = 31,
    Action = 32,
    DefaultAction = 33,
    TD_TYPE_FLY = 34,
    TD_TYPE_LAND = 35,
    TD_TYPE_ANGRY = 36,
    TD_HANDLE_SUCCESS = 37,
    TD_HANDLE_FAILED = 38,
    TD_DEFAULT_ACTION = 39,
    Interrupt = 40,
    SpringBack = 41,
    BossDefine = 42,
    BossDefine1 = 43,
    BossDefine2 = 44,
    TD_TYPE_HAPPY = 45,
    TD_TYPE_SAD = 46,
}

public enum EnumActorSubState
{
    None = -1,
    Stiff = 0,
}

public enum ExternalSetting
{
    ExternalSetting_Align = 0,
}

public enum FYBER_AD_TYPE
{
    REWARDED_VIDEO = 0,
    INTERSTITIAL = 1,
}

public enum FrontTemplateState
{
    FrontTemplateState_Init = 0,
    FrontTemplateState_Loaded = 1,
    FrontTemplateState_Update = 2,
}

/// <summary>
/// FuncTips_NewCottage is the only tip. FuncTips_Max and Max both equal 1, the tip count, so a loop
/// from 0 to below Max visits it once.
/// </summary>
public enum FuncTipType
{
    FuncTips_None = -1,
    FuncTips_NewCottage = 0,
    FuncTips_Max = 1,
    Max = 1,
}

/// <summary>
/// GAME_STATE_MAX (4) equals the number of states listed before it.
/// </summary>
public enum GAMESTATE
{
    GAME_STATE_LOGO = 0,
    GAME_STATE_MENU = 1,
    GAME_STATE_BATTLE = 2,
    GAME_STATE_TOWN = 3,
    GAME_STATE_MAX = 4,
}

public enum GUIDE_STATE
{
    Start = 0,
    Running = 1,
    Pause = 2,
    End = 3,
    None = 4,
}

/// <summary>
/// None and NONE are the same value, 0.
/// </summary>
public enum GameAccountType
{
    None = 0,
    NONE = 0,
    Facebook = 1,
    Google = 2,
}

public enum GiftBagType
{
    None = 0,
    chapter = 1,
    FbLike = 2,
    FbShare = 3,
    FbInvite = 4,
    Newcommer = 5,
    Buy = 6,
    Buy_Coin = 7,
    Buy_Score = 8,
    Buy_Perfect = 9,
    Buy_Die = 10,
}

public enum GoodType
{
    Item = 0,
    Hero = 1,
}

/// <summary>
/// None is -1, so default(GuideBattle) is Start (0).
/// </summary>
public enum GuideBattle
{
    None = -1,
    Start = 0,
    PetFirst = 1,
    MonsterFirst = 2,
    End = 3,
}

public enum HERO_SALE_STATE
{
    NEW = 0,
    PURCHASED = 1,
    SALE_CAN_BUY = 2,
}

[Flags]
public enum IDLE_STATE
{
    DEFAULT = 0,
    NO_SWORD = 1,
    NO_SHIELD = 2,
    ONLY_CROWN = 3,
    NOTHING = 4,
}

/// <summary>
/// Numbers are not in declaration order (2, 4, 3) and none is 0, so default(ITEM_TYPE) has no name.
/// </summary>
public enum ITEM_TYPE
{
    ENERGY = 2,
    HP_ADD_1 = 4,
    REVIVE = 3,
}

public enum LEVEL_TYPE
{
    NORMAL = 0,
    BOSS = 1,
    INFINITE = 2,
}

public enum LOAD_STEP
{
    LOAD_STEP_BASEDATA = 0,
    LOAD_STEP_BUNDLE_BASE = 1,
    LOAD_STEP_BUNDLE_HERO = 2,
    LOAD_STEP_SCENSE = 3,
}

/// <summary>
/// Default to UI match Unity's built-in layer numbers, and later members fall in Unity's user range
/// 8 to 31. All (21) is one past BattlePlayer, not a mask. A mask is 1 &lt;&lt; value, so UI (5)
/// gives 32.
/// </summary>
public enum LayerDefine_Project
{
    Nothing = -1,
    Default = 0,
    TransparentFX = 1,
    IgnoreRaycast = 2,
    Water = 4,
    UI = 5,
    Battle = 8,
    GunDisplay = 9,
    BattleUI = 10,
    GunIcon = 11,
    Cover = 12,
    NoviceGuide = 13,
    BattleMap = 19,
    BattlePlayer = 20,
    All = 21,
}

/// <summary>
/// Names all 32 Unity layer indices 0 to 31, with NO_DEFINED_n for slots lacking a built-in name.
/// All (32) is one past the last index and Nothing is -1.
/// </summary>
public enum LayerDefine_Unity3D
{
    Nothing = -1,
    Default = 0,
    TransparentFX = 1,
    IgnoreRaycast = 2,
    NO_DEFINED_3 = 3,
    Water = 4,
    UI = 5,
    NO_DEFINED_6 = 6,
    NO_DEFINED_7 = 7,
    NO_DEFINED_8 = 8,
    NO_DEFINED_9 = 9,
    NO_DEFINED_10 = 10,
    NO_DEFINED_11 = 11,
    NO_DEFINED_12 = 12,
    NO_DEFINED_13 = 13,
    NO_DEFINED_14 = 14,
    NO_DEFINED_15 = 15,
    NO_DEFINED_16 = 16,
    NO_DEFINED_17 = 17,
    NO_DEFINED_18 = 18,
    NO_DEFINED_19 = 19,
    NO_DEFINED_20 = 20,
    NO_DEFINED_21 = 21,
    NO_DEFINED_22 = 22,
    NO_DEFINED_23 = 23,
    NO_DEFINED_24 = 24,
    NO_DEFINED_25 = 25,
    NO_DEFINED_26 = 26,
    NO_DEFINED_27 = 27,
    NO_DEFINED_28 = 28,
    NO_DEFINED_29 = 29,
    NO_DEFINED_30 = 30,
    NO_DEFINED_31 = 31,
    All = 32,
}

public enum LoadingState
{
    LoadingState_Waiting_LoadScreen = 0,
    LoadingState_Loading_Start = 1,
}

public enum MASK_TYPE
{
    INK = 0,
    LEAF = 1,
}

/// <summary>
/// Starts at 1, so default(MailType) matches neither member.
/// </summary>
public enum MailType
{
    Friend = 1,
    System = 2,
}

public enum MapState
{
    Map = 0,
    Stage = 1,
}

public enum MonsterType
{
    None = 0,
    Land = 1,
    Air = 2,
    Navy = 3,
    Boss = 4,
    Air2 = 5,
    QTE_JumpUp = 6,
    Downward = 7,
}

internal enum MoverState
{
    SingleMove = 0,
    TeamMove = 1,
}

/// <summary>
/// NONE is 3, so default(OPERATE) is UNUSE (0).
/// </summary>
public enum OPERATE
{
    UNUSE = 0,
    USED = 1,
    CANCEL = 2,
    NONE = 3,
}

public enum OperateType
{
    Attack = 0,
    Defence = 1,
}

/// <summary>
/// NONE is -1 though listed last, so default(PAYMENT_TYPE) is COIN (0).
/// </summary>
public enum PAYMENT_TYPE
{
    COIN = 0,
    CURRENCY = 1,
    RESTORE = 2,
    FREE = 3,
    CHECKITEM_FAIL = 4,
    CANCEL = 5,
    MONEY = 6,
    NONE = -1,
}

public enum ParentType
{
    SHOP = 0,
    ALTAR = 1,
    SHOP_POP = 2,
    ALTAR_POP = 3,
}

public enum PopStyle
{
    Auto = 0,
    Manual = 1,
    ItemFly = 2,
}

public enum PopType
{
    Attack = 0,
    Defence = 1,
    Conter = 2,
    Miss = 3,
    Perfect = 4,
    Combo = 5,
    Good = 6,
    Mute = 7,
    Item = 8,
    Perfect2 = 9,
    None = 10,
}

public enum PriceType
{
    Gold = 1,
    Money = 2,
    Rmb = 3,
}

public enum ProtocolID
{
    GET_SYSTEMTIME = 1001,
    GET_USERDATA = 1002,
}

/// <summary>
/// Green, Blue and Purple share 2, 3 and 4 with STAR, so casting between the two enums keeps the
/// colour; None (-1) has no STAR counterpart.
/// </summary>
public enum Quality
{
    None = -1,
    Green = 2,
    Blue = 3,
    Purple = 4,
}

/// <summary>
/// Names and numbers match TRAIL_ITEM_STATE one for one, so a cast between them maps GOLD to GOLD
/// and so on; 0 has no name in either.
/// </summary>
public enum REWARD_TYPE
{
    GOLD = 1,
    ITEM = 2,
    HERO = 3,
    EXTRA = 4,
    USING = 5,
    UNUSE = 6,
}

public enum ROULETTE_STATE
{
    NONE = 0,
    INVISIBLE = 1,
    VISIBLE = 2,
    AD_UPDATE = 3,
    NO_AD = 4,
    NO_AD_TIME_UP = 5,
}

/// <summary>
/// Numbers are explicit and run 0 to 62 with no gap, so 63 is the next free value.
/// </summary>
public enum RSMessageType
{
    GoldOrMoneyChange = 0,
    LevelUp = 1,
    HeroExpChange = 2,
    PowerChange = 3,
    ItemChange = 4,
    HeroChange = 5,
    MainHeroChange = 6,
    PopHide = 7,
    CameraMoveEnd = 8,
    TalentChange = 9,
    AchievementGot = 10,
    SingleItemChange = 11,
    CottageItemChoose = 12,
    CottageItemCancel = 13,
    CottageItemConfirm = 14,
    UnlockCottageInMap = 15,
    ShowHurtAnimation = 16,
    HideHurtAnimation = 17,
    CottagePass = 18,
    CottageTaskSuccess = 19,
    TipReresh = 20,
    ItemUpdateWithAdFinish = 21,
    SelectItem = 22,
    UpdateEnergyPrice = 23,
    UpdateEnergy = 24,
    UpdateRecoverTime = 25,
    OPenEnergyUI = 26,
    ItemReset = 27,
    RefreshNewAdTag = 28,
    RefreshAdItemAvaliable = 29,
    UpdateEnergyPop = 30,
    UpdateItemCount = 31,
    SetMusicFile = 32,
    KTplayIcon = 33,
    Update7DaysReward = 34,
    UpdateDailyRewardTime = 35,
    UpdateAdDailyReward = 36,
    KTPlayShowNewTip = 37,
    UpdateBossArrowHint = 38,
    NoAdsSoldOut = 39,
    GotChapterGiftBag = 40,
    UsedHero = 41,
    UpdateDiscount = 42,
    FBShareLink = 43,
    GotChapterOrNewCommerGiftBag = 44,
    GotFBGiftBag = 45,
    FBLogined = 46,
    UpdateSpecialCottage = 47,
    GotLikeCount = 48,
    GotInviteCount = 49,
    UpdateTrailItem = 50,
    UpdateGoldLabel = 51,
    LoadMailDataFromServerSucess = 52,
    LoadFriendDataFromServerSucess = 53,
    LoadRankStarsSucess = 54,
    LoadRankHeroesSucess = 55,
    LoadRankHigestScoreSucess = 56,
    InitFriendItems = 57,
    LoadFreindsDataFromFBSucess = 58,
    InitRankHigestScoreItem = 59,
    InitRankStarsItem = 60,
    InitRankHeroesItem = 61,
    ERankRangeTypeChange = 62,
}

public enum RewardLevel
{
    LEVEL1 = 1,
    LEVEL2 = 2,
    LEVEL3 = 3,
}

public enum SCENE_TYPE
{
    PLAIN = 1,
    DESERT = 2,
    MARSH = 3,
    SNOWSTORM = 4,
}

public enum SERVER_ENVIRONMENT
{
    SANDBOX = 0,
    PRODUCTION = 1,
}

public enum SETTLEMENT_TYPE
{
    SUCCEED = 0,
    FAILED = 1,
    INFINITE = 2,
}

public enum STAR
{
    GREEN = 2,
    BLUE = 3,
    PURPLE = 4,
}

public enum SectionStyle
{
    Red = 0,
    Yellow = 1,
    Green = 2,
}

public enum ShopState
{
    Hero = 0,
    Item = 1,
    Coin = 2,
}

/// <summary>
/// Pairs share numbers: Coin and SubItem 3, AdFreeItem and ADItem 99, AdFreeCoin and ADCoin 100,
/// NoAds and NoAd 101. Either name in a pair compares equal, and ToString may return either.
/// </summary>
public enum ShopitemType
{
    Hero = 1,
    Item = 2,
    Coin = 3,
    SubItem = 3,
    GoldCareCard = 4,
    AdFreeItem = 99,
    ADItem = 99,
    AdFreeCoin = 100,
    ADCoin = 100,
    NoAds = 101,
    NoAd = 101,
    Gift = 200,
}

public enum SkillType
{
    Run = 0,
    Buff = 1,
    Summon = 2,
    Tired = 3,
    Dark = 4,
    StageChange = 5,
}

/// <summary>
/// Same names and numbers as GUIDE_STATE; NONE is 4, so the default is START.
/// </summary>
public enum TD_STORY_STATE
{
    START = 0,
    RUNNING = 1,
    PAUSE = 2,
    END = 3,
    NONE = 4,
}

[Serializable]
public enum TIPS_TYPE
{
    SHOP = 0,
    INFINITE_LEVEL = 1,
    HERO_SELECT = 2,
    MUSIC_BANK = 3,
    EVENT_THANKSGIVING = 4,
}

public enum TRAIL_ITEM_STATE
{
    GOLD = 1,
    ITEM = 2,
    HERO = 3,
    EXTRA = 4,
    USING = 5,
    UNUSE = 6,
}

public enum TYPE
{
    BIRD = 0,
    UFO = 1,
    HERO = 2,
}

public enum TalentType
{
    GOLD_ADD = 1,
    SCORE_ADD = 2,
    LIFE_ADD = 3,
    Good2Perfect = 4,
    ATK_DROP = 5,
    DropRateUp = 6,
    BUFF = 99,
}

/// <summary>
/// GOT and REWARDED both equal 3, so a task at 3 reads as either.
/// </summary>
public enum TaskStatus
{
    UNKOWN = 0,
    OPEN = 1,
    ACHIEVE = 2,
    GOT = 3,
    REWARDED = 3,
}

public enum TaskType
{
    BattleTask = 0,
    DailyTask = 1,
    Achievement = 2,
    FacebookLike = 5,
    FacebookInvite = 6,
}

public enum Task_SubType
{
    Cottage = 0,
    LessMiss = 1,
    MoreCombo = 2,
    KillSpecifyEnemy = 3,
    EnemyDefeat = 4,
    MaxCoin = 5,
    PerfectCount = 6,
    ScoreCount = 7,
    ItemFilter = 8,
    PerfectSpecify = 9,
    PerfectEnemySpecify = 10,
    HeroSpecify = 11,
    ScoreCountInfiniteLevel = 12,
    MaxCoinAdd = 13,
    FacebookInvite = 14,
    FacebookLike = 15,
    FacebookShare = 16,
    Check_In = 17,
}

public enum TextureMoverState
{
    Start = 0,
    Started = 1,
    Run = 2,
    End = 3,
    Ended = 4,
}

public enum TileMapLayer
{
    Foreground = 0,
    Middleground = 1,
    Farground = 2,
}

[Flags]
public enum TownElementType
{
    Rank = 0,
    Smith = 1,
    Shop = 2,
    Arena = 3,
    MusicLib = 4,
    Achievement = 5,
    Altar = 6,
    CommonMode = 7,
    UnlimitedMode = 8,
    EventLatestActivity = 9,
    EventActivities = 10,
}

public enum TriggerType
{
    ALWAYS = 0,
    TIME = 1,
    ENEMY_DEATH = 2,
    MISS = 3,
    GOOD = 4,
    BEAT = 5,
}

public enum UIPanelState
{
    Wait = 0,
    PlayingOpenAnim = 1,
    Opened = 2,
    PlayingCloseAnim = 3,
    Closed = 4,
}

public enum UIShowMode
{
    UIShowMode_None = 0,
    UIShowMode_CloseOther = 1,
}

public enum UIType
{
    UI_FIXED = 0,
    UI_MAIN = 1,
    UI_DIALOG = 2,
    UI_POPUP = 3,
    UI_MODEL = 4,
}

public enum UNLOCKER_TYPE
{
    UNLOCK_TYPE_INFINITE = 0,
    UNLOCK_TYPE_MUSIC_COTTAGE = 1,
    NORMAL = 2,
}

public enum UnlockCondition
{
    StarCurChapter = 1,
    PreCottage = 2,
    StarPreChapter = 3,
}

public enum UnlockType
{
    Chapter = 1,
    HiddenCottage = 2,
    HardMode = 3,
    HardCottage = 4,
    EasyCottage = 5,
}

/// <summary>
/// Two sets share numbers: benefits DOUBLE_ENERGY to DISCOUNT (1 to 5) and tiers NO_VIP to BOTH (0
/// to 3). BOTH (3) equals GOLDEN_VIP | DIAMOND_VIP (1 | 2) and also NO_AD, so a 3 alone does not
/// show which set it means.
/// </summary>
public enum VIP_TYPE
{
    DOUBLE_ENERGY = 1,
    GOLD_ADDED = 2,
    NO_AD = 3,
    REWARD_ITEMS = 4,
    DISCOUNT = 5,
    NO_VIP = 0,
    GOLDEN_VIP = 1,
    DIAMOND_VIP = 2,
    BOTH = 3,
}

[Flags]
public enum WAY_OF_WATCH
{
    RewardGold = 0,
    Energy = 1,
    Shop = 2,
    CottageShop = 3,
    Revive = 4,
    NonReward = 5,
    FreeCoinWithSettlement = 6,
    FreeCoinWithNoMoney = 7,
    RefreshMission = 8,
    EventActivities = 9,
    DailyMission = 10,
    DoubleDailyReward = 11,
    HeroTrail = 12,
    None = 13,
    FreeCoin = 14,
}

[Flags]
public enum tk2dTileFlags
{
    None = 0,
    FlipX = 16777216,
    FlipY = 33554432,
    Rot90 = 67108864,
}
