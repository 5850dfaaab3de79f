/*
 * Holds game-wide settings as static members of one class: version numbers, server and store
 * links, audio event paths, storage key names, scene element names, level ids, prices, ad limits,
 * timings, colours and a set of localized text literals. The class has no methods; other code
 * reads these members directly. Each const is copied into any code that uses it when that code is
 * compiled, so editing one means rebuilding its users. The static readonly fields are set once,
 * when the type is initialized. IsOuterNetwork, TestMultiLanguage, ENEMY_ID_COUNTDOWN and
 * INFINITE_BEATS_LENGTH are plain mutable statics, so any code can change them while the game
 * runs.
 */
using UnityEngine;
using System.Collections.Generic;
using com.dorvovan.Framework.AudioSystem;

public class GameDefine
{
	/// <summary>
	/// A mutable static, not a const, so its value can be changed at run time and is shared by
	/// every reader.
	/// </summary>
	public static bool IsOuterNetwork = true;

	/// <summary>
	/// Mutable static with a starting value of -1.
	/// </summary>
	public static int TestMultiLanguage = -1;

	
	/// <summary>
	/// VERSION_CODE below has the same value as CODE_108, so bumping the version means changing
	/// both VERSION_CODE and VERSION_BUNDLE together.
	/// </summary>
	public const int CODE_105 = 105;

	public const int CODE_106 = 106;

	public const int CODE_107 = 107;

	public const int CODE_108 = 108;

	public const string VERSION_BUNDLE = "1.0.8";

	public const int VERSION_CODE = 108;

	public const string CHANNEL_APPSTORE = "appstore";

	public const string CHANNEL_GOOGLEPLAY = "googleplay";

	public const int CHANNEL_ID_GOOGLEPLAY = 1;

	/// <summary>
	/// Both server base paths end with a slash, so a relative path can be appended without adding
	/// one.
	/// </summary>
	public const string GAME_SERVER_URL_SANDBOX = "http://192.168.0.225:80/lannomex/";   //sand box

	public const string GAME_SERVER_URL_PRODUCTION = "http://203.0.113.10:80/lannomex/";

	public const string FACEBOOK_URL = "https://www.facebook.com/examplegamepage";

	public const string SHARE_IMG_URL_ANDROID = "http://cdn.example/imgs/share_android.jpg";

	public const string SHARE_IMG_URL_IOS = "http://cdn.example/imgs/share_ios.jpg";

	public const int FEE_VERSION = 0;


	public static readonly string ResPathURL = "jar:file://" + Application.dataPath + "!/assets/";
	

	public const int KTPLAY_LOCATION_ID = 100;

	// App store app id, this value is different from the bundle id!!!.
	public const int APP_STORE_APP_ID = 123456789;
	/// <summary>
	/// Must be static readonly, not const, because joining the int APP_STORE_APP_ID into a string
	/// is not a constant expression in C#. The link below joins only string literals, so it can be
	/// const.
	/// </summary>
	public static readonly string APP_STORE_DOWNLOAD_URL = "https://itunes.apple.com/app/id" +
		APP_STORE_APP_ID +
		"?mt=8";
	public const string GOOGLE_PLAY_DOWNLOAD_URL = "https://play.google.com/store/apps/details?id=" +
		"com.example.app";

	public const string EFFECT_PATH = "Effect/";

	public const string UIPrefabInResPath = "UI/";

	public const string PLAYER_USER_DATA_PATH = "/RunMics";
	
	/// <summary>
	/// Several of these event strings repeat one another. ITEM_STORE and HERO_INFO are the same
	/// event, and RATE_US plays the same event as AUDIO_EVNET_COUNT_DOWN_3_2.
	/// </summary>
	public const string AUDIO_EVENT_CAN_GAMES = "event:/SFX/UI/Can Games VO";
	public const string AUDIO_EVENT_HEAD_PHONE = "event:/SFX/UI/Headphone";
	public const string AUDIO_EVENT_ITEM_STORE = "event:/SFX/UI/UI_Hero_info_pop";
	public const string AUDIO_EVENT_MUSIC_TEMPLATE = "event:/SFX/UI/UI_ Open_MusicTemple";
	public const string AUDIO_EVENT_HERO_ALTER = "event:/SFX/UI/UI_ Open_Altar";
	public const string AUDIO_EVENT_MAP = "event:/SFX/UI/UI_ Enter_Map";
	public const string AUDIO_EVENT_HERO_INFO = "event:/SFX/UI/UI_Hero_info_pop";
	public const string AUDIO_EVENT_RATE_US = "event:/SFX/UI/countdown_3&2";
	public const string AUDIO_EVENT_THANKSGIVING = "event:/SFX/UI/Open Thanksgiving Level";
	public const string AUDIO_EVENT_VIP = "event:/SFX/UI/UI_Open_VIP";

	/// <summary>
	/// Read by position: eight entries, so valid indexes are 0 to 7. Entries 4 and 5 are the same
	/// event.
	/// </summary>
	public static readonly string[] AUDIO_EVENT_MAP_BG_EFFECT_LOOP = new string[]{
		"event:/SFX/UI/UI_Amb_1_Plain_loop",
		"event:/SFX/UI/UI_Amb_2_Desert_loop",
		"event:/SFX/UI/UI_Amb_3_bog_loop",
		"event:/SFX/UI/UI_Amb_4_glacier_loop",
		"event:/SFX/UI/UI_Amb_5_Diata_loop",
		"event:/SFX/UI/UI_Amb_5_Diata_loop",
		"",
		"",
	};

	/// <summary>
	/// Laid out like AUDIO_EVENT_MAP_BG_EFFECT_LOOP, also eight entries with 4 and 5 repeated. Keep
	/// both arrays the same length if one of them is extended.
	/// </summary>
	public static readonly string[] AUDIO_EVENT_MAP_BG_EFFECT_ONE = new string[]{
		"event:/SFX/UI/UI_Amb_1_Plain_pop",
		"event:/SFX/UI/UI_Amb_2_Desert_pop",
		"event:/SFX/UI/UI_Amb_3_bog_pop",
		"event:/SFX/UI/UI_map_4_glacier_pop",
		"event:/SFX/UI/UI_Amb_5_Diata_pop",
		"event:/SFX/UI/UI_Amb_5_Diata_pop",
		"",
		"",
	};

	/// <summary>
	/// Ten entries, of which only index 0 holds an event path.
	/// </summary>
	public static readonly string[] AUDIO_EVENT_HIGHLIGHT_ENDING = new string[]{
		"event:/SFX/Hero/Highlight_Ending",
		"",
		"",
		"",
		"",
		"",
		"",
		"",
		"",
		"",
	};

	/// <summary>
	/// Six entries. Indexes 2, 4 and 5 hold the same event.
	/// </summary>
	public static readonly string[] AUDIO_EVENT_ATMOSPHERE = new string[]{
		"",
		"event:/SFX/desertstorm_amb",
		"event:/SFX/gas_amb",
		"event:/SFX/snowstorm_amb",
		"event:/SFX/gas_amb",
		"event:/SFX/gas_amb",
	};

	public const string AUDIO_KEY_ATTACK_SUCCESS = "attack_success";
	public const string AUDIO_KEY_DEFENCE_SUCCESS = "defence_success";

	/// <summary>
	/// Keys 1 to 6 and 100 to 102 map to text ids. Key 6 maps to UI_text_80, out of step with the
	/// run 81 to 85. Using the indexer with any other key throws KeyNotFoundException, while
	/// TryGetValue returns false. readonly stops the field from being reassigned, but entries can
	/// still be added or removed.
	/// </summary>
	public static readonly Dictionary<int, TEXT_DEFINES.ID> MUSIC_TEMPLATE_ALBUM = 
	new Dictionary<int, TEXT_DEFINES.ID>() 
	{
		{1, TEXT_DEFINES.ID.UI_text_81},
		{2, TEXT_DEFINES.ID.UI_text_82},
		{3, TEXT_DEFINES.ID.UI_text_83},
		{4, TEXT_DEFINES.ID.UI_text_84},
		{5, TEXT_DEFINES.ID.UI_text_85},
		{6, TEXT_DEFINES.ID.UI_text_80},
		{100, TEXT_DEFINES.ID.UI_text_86},
		{101, TEXT_DEFINES.ID.UI_text_87},
		{102, TEXT_DEFINES.ID.Music_name_newyear},
	};

	/// <summary>
	/// AUDIO_EVENT_ITEM_BUY and AUDIO_EVENT_BUY_ITEM_QUICK further down share one event, and
	/// AUDIO_EVENT_DAILY_REWARD and AUDIO_EVENT_SHOW_ALTER_INFO reuse AUDIO_EVENT_HERO_INFO's
	/// event.
	/// </summary>
	public const string ADUIO_EVENT_MISSION_REFRESH = "event:/SFX/UI/UI_ Open_ItermStore";
	public const string AUDIO_EVENT_GOLD_DROP = "event:/SFX/GoldDrop";
	public const string AUDIO_EVENT_GOLD_GET = "event:/SFX/GoldGet";
	public const string AUDIO_EVENT_LEVEL_VICTORY = "event:/Music/level_clear";
	public const string AUDIO_EVENT_LEVEL_FAILED = "event:/Music/level_fail";
	public const string AUDIO_EVENT_PERFECT = "event:/SFX/Perfect";
	public const string AUDIO_EVENT_DEFENCE_PERFECT = "event:/SFX/Defence_Perfect";
	public const string AUDIO_EVENT_DISAPPOINTMENT = "event:/SFX/Disappointment";
	public const string AUDIO_EVENT_OCTOPUS_INK = "event:/SFX/Monster/Boss_1/Boss_1_ink_screen";

	public const string AUDIO_EVENT_HOME_TOWN = "event:/Music/hometown";

	public const string AUDIO_EVENT_ABOUT = "event:/Music/about";

	public const string AUDIO_EVENT_UI_HARD_LEVEL = "event:/SFX/UI/UI_Hard_Level";


	public const string AUDIO_EVENT_UI_BACK = "event:/SFX/UI/UI_Back";

	public const string AUDIO_EVENT_FIREWORKS = "event:/SFX/Firework";

	public const string AUDIO_EVENT_SPIN = "event:/SFX/Spin";

	public const string AUDIO_EVENT_HERO_SP = "event:/SFX/UI/UI_LOGO_hero";
	public const string TD_DESERT_LEVEL_START = "event:/SFX/Desert_2003_start";

	public const string AUDIO_EVENT_CLAPPER_BOARD = "event:/SFX/UI/Level_Title";

	public const string AUDIO_EVENT_LEVEL_DEBLOCKING = "event:/SFX/UI/UI_Level_Deblocking";
	
	public const string KEY_AUDIO_EVENT_HIGHTLIGHT = "highlight";


	public const string AD_DISABLE_PRODUCT_IDENTIFIER = "com.lannomex.runmusic.yx.disablead";

	//music lib level
	public const string SCENE_MUSIC_LIGHT = "MusicLightScene";

	/// <summary>
	/// Six scene element names, the same count as MAX_CHAPTER. Valid indexes are 0 to 5.
	/// </summary>
	public static readonly string[] SCENE_MUSIC_LEVEL_ELEMENT = new string[]{
		"Level1MusicSceneElements",
		"Level2MusicSceneElements",
		"Level3MusicSceneElements",
		"Level4MusicSceneElements",
		"Level5MusicSceneElements",
		"Level6MusicSceneElements",
	};
	/// <summary>
	/// TALENT_NAME_SCORE_UP and TALENT_NAME_GOOD_TO_PERFECT hold the same string, so comparing
	/// names cannot tell those two apart.
	/// </summary>
	public const string TALENT_NAME_RECOVERY = "buff_04";
	public const string TALENT_NAME_SCORE_UP = "buff_01";
	public const string TALENT_NAME_GOLD_UP = "buff_02";
	public const string TALENT_NAME_MISS = "buff_03(1)";
	public const string TALENT_NAME_GOOD_TO_PERFECT = "buff_01";
	public const float MAP_MUSIC_VOLUME_RATIO = 0.3f;

	public const float MUSICLIB_MUSIC_VOLUME_RATIO = 1f;

	/// <summary>
	/// Composite format string with two slots. For example, string.Format with arguments 2 and 3
	/// yields "event:/Music/Music_Jingle/Music_Jingle_2_3".
	/// </summary>
	public const string PREFIX_MUSIC_LEVEL_AUDIO_EVENT = "event:/Music/Music_Jingle/Music_Jingle_{0}_{1}";

	//attack level's audio event key
	public const string AUDIO_EVENT_ATTACK_POINT = "event:/SFX/right";

	//defence level's audio event key
	public const string AUDIO_EVENT_SHIELD_BREAK = "event:/SFX/Shield Break";
	public const string AUDIO_EVENT_NO_HURT = "event:/SFX/immortality";
	public const int ITEM_ID_HE_RECOVER = 7;

	// camera depth constraint key
	public const int DEPTH_CAMERA_DEFAULT = 6;
	/// <summary>
	/// If these are assigned to Camera.depth, the camera with depth 100 draws after, and so over,
	/// the camera with depth 6.
	/// </summary>
	public const int DEPTH_CAMERA_GUIDE = 100;
	//MusicOriginal 此关卡是音乐原型库关卡
	public const int MUSIC_LEVEL_ID = 6;

	public const string TD_ACTOR_GRNADPA = "grandpa";
	public const string TD_ACTOR_CHICK = "chick";
	public const string TD_ACTOR_COMMANDER = "commander";
	public const string TD_ACTOR_MONSTER = "shilaimu";
	public const string TD_ACTOR_TOWER = "liushengji";

	/// <summary>
	/// Each PREFS_KEY string names a stored value. Changing a string leaves any data saved under
	/// the old name unreachable. PREFS_KEY_GUIDE_NEW_DAILY_MISSION uses its own identifier as its
	/// value.
	/// </summary>
	public const string PREFS_KEY_MUSIC_VOLUME = "music_volume";

	public const string PREFS_KEY_SOUNDEFFECT_VOLUME = "soundeffect_volume";

	public const string PREFS_KEY_GUIDECOTTAGEONCE = "GuideCottageOnce";

	public const string PREFS_KEY_GUIDE_COTTAGE = "GuideCottageComplete";

	public const string PREFS_KEY_GUIDE_POWER = "guidePower";

	public const string PREFS_KEY_UNLOCK_NEW_MUSIC = "UnlockNewMusic";

	public const string PREFS_KEY_PLAYER_SUCCESS = "PlayerSuccessRateUs";

	public const string PREFS_KEY_SHOW_UNLOCK_MUSIC_COTTAGE_TEXT = "UnlockMusicCottageText";

	public const string PREFS_KEY_VIP_TIP = "VipTip";

	public const string PREFS_KEY_ROULETTE_COUNT = "roulette_count";
	
	public const string PREFS_KEY_ROULE_DATA = "rouletteData";

	public const string PREFS_KEY_XMAS_HELP = "XmasHelp";
	
	public const string PREFS_KEY_GUIDE_NEW_DAILY_MISSION = "PREFS_KEY_GUIDE_NEW_DAILY_MISSION";

	public const string PREFS_KEY_NEW_FUNCTION_COIN = "NewFunctionCoin";

	public const string PREFS_KEY_MISSION_REWARD = "missionRewardAll";

	public const string PREFS_KEY_POPUP_SP_AD = "PopupSpAd";

	public const string PREFS_KEY_ROULETTE = "Roulette";

	public const string PREFS_KEY_SUBSCRIPTION = "SubscriptionReceipt";

	public const string PREFS_KEY_SCRIPTION_STATE = "SubscriptionState";

	public const string PREFS_KEY_SCRIPTION_EXPIRED_TIME = "SubscriptionExpiredDate";

	/// <summary>
	/// Declared as an int. Where it meets float arithmetic it converts to 1.0.
	/// </summary>
	public const int DEFAULT_VOLUME = 1;

	public const string COIN_NAME = "COIN";

	public const int MONSTER_ID_SWORD_SPRINGBACK = 609;
	public const int MONSTER_ID_SHIELD_SPRINGBACK = 610;
	public const int MONSTER_ID_SWORD = 613;
	public const int MONSTER_ID_SHIELD = 614;
	public const string ACTION_ATTACK_NAME = "attack";
	public const string ACTION_DEFENCE_NAME = "defense";

	public const string EFFECT_NAME_TUTORIAL_GUIDE = "tutorial_guide";

	/// <summary>
	/// Text in the hh:mm:ss shape, with dashes standing in for each digit.
	/// </summary>
	public const string ENERGY_FULL_TIME = "--:--:--";

	public const string AUDIO_EVENT_UI_BUY_HERO = "event:/SFX/UI/UI_Buy_Hero";

	/// <summary>
	/// Holds the same event path as AUDIO_EVENT_HOME_TOWN.
	/// </summary>
	public const string AUDIO_EVENT_CONFIRM_POP = "event:/Music/hometown";

	public const string AUDIO_EVENT_ITEM_DROP = "event:/SFX/Iterm_Drop";

	public const string AUDIO_EVENT_UI_CLICK = "event:/SFX/UI/UI_Click";

	public const string AUDIO_EVENT_NO_ENOUGH_GOLD = "event:/SFX/UI/UI_NO_COIN";

	public const string AUDIO_EVENT_UNLOCK_ITEM_SLOT = "event:/SFX/UI/UI_Deblocking";

	public const string AUDIO_EVENT_SFX_VOLUME = "event:/SFX/UI/UI_SFX_Volume";

	public const string AUDIO_EVENT_UI_INFINITE_COTTAGE = "event:/SFX/UI/UI_Infinite Entry";

	public const string AUDIO_EVENT_BUY_ITEM = "event:/SFX/UI/UI_Buy_Item";

	public const string AUDIO_EVENT_POP_LEVEL = "event:/SFX/UI/UI_pop_level";

	public const string AUDIO_EVENT_BUY_ITEM_QUICK = "event:/SFX/UI/UI_Buy";

	public const string AUDIO_EVENT_ITEM_USE = "event:/SFX/UI/UI_item_use";

	public const string AUDIO_EVENT_CLICK_BLANK = "event:/SFX/UI/UI_Click_Blank";

	public const string AUDIO_EVENT_MAP_SWITCH = "event:/SFX/UI/UI_Map_Twirl";

	public const string AUDIO_EVENT_DAILY_REWARD = "event:/SFX/UI/UI_Hero_info_pop";

	public const string AUDIO_EVENT_SHOW_ALTER_INFO = "event:/SFX/UI/UI_Hero_info_pop";

	public const string AUDIO_EVENT_BOSS_BACK = "event:/SFX/Monster/BOSS_4/4-5_Boss_escape";

	public const string AUDIO_EVENT_ITEM_BUY = "event:/SFX/UI/UI_Buy";

	public const string AUDIO_EVENT_NO_ENERGY = "event:/SFX/UI/UI_no_energy";

	public const string AUDIO_EVENT_PRESS_TO_START = "event:/SFX/UI/UI_Press_to_start";

	public const string AUDIO_EVENT_LABEL = "event:/SFX/UI/UI_Lable";

	/// <summary>
	/// The misspelt EVNET names are the identifiers other code uses. Renaming them means renaming
	/// every use.
	/// </summary>
	public const string AUDIO_EVNET_COUNT_DOWN_3_2 = "event:/SFX/UI/countdown_3&2";

	public const string AUDIO_EVNET_COUNT_DOWN_1 = "event:/SFX/UI/countdown_1";

	public const string AUDIO_EVENT_BOSS_1_APPEAR = "event:/SFX/Monster/Boss_1/Boss_1_appear";

	/// <summary>
	/// From smallest to largest: TOP -5, HERO -4, BOSS -2, MONSTER -1, TD 0. Place a new layer
	/// value by where it should fall in this order.
	/// </summary>
	public const int Z_ORDER_HERO = -4;
	public const int Z_ORDER_TD = 0;
	public const int Z_ORDER_MONSTER = -1;
	public const int Z_ORDER_BOSS = -2;
	public const int Z_ORDER_TOP = -5;

	//体力上限数量
	public const int MAX_LIVES = 5;

	/// <summary>
	/// Five entries, one fewer than SCENE_NORMAL_LEVEL_ELEMENT, so valid indexes are 0 to 4. The
	/// last two entries are the same.
	/// </summary>
	public static readonly string[] SCENE_EFFECT = new string[]{
		"sand",
		"water",
		"snow",
		"biogas",
		"biogas",
	};

	/// <summary>
	/// Six entries, indexes 0 to 5. The special-event scene names follow as separate fields rather
	/// than array entries.
	/// </summary>
	public static readonly string[] SCENE_NORMAL_LEVEL_ELEMENT = new string[]{
		"Level1SceneElements",
		"Level2SceneElements",
		"Level3SceneElements",
		"Level4SceneElements",
		"Level5SceneElements",
		"Level6SceneElements",
	};
	
	public static readonly string SCENE_INFINITE_LEVEL_ELEMENT = "InfiniteLevelSceneElements";

	public static readonly string SCENE_THINKSGIVING_LEVEL_ELEMENT = "LevelthanksgivingSceneElements";
	public static readonly string SCENE_XMAS_LEVEL_ELEMENT = "LevelXmasSceneElements";

	public static readonly string SCENE_NEWYEARS_LEVEL_ELEMENT = "LevelNewYearElements";

	public static readonly string AUDIO_EVENT_ICE_DEFREEZE = "event:/SFX/Monster/BOSS_4/4-5_Boss_defreeze";

	/// <summary>
	/// The added speed, 120, is three times the default speed of 40.
	/// </summary>
	public const int MOVE_SPEED_ABOUT_DEFAULT = 40;
	
	public const int MOVE_SPPED_ABOUT_ADDUP = 120;
	
	public const int DAILY_MISSION_SUB_TYPE_GUIDE = 0;

	public const int POOL_SIZE = 4;

	public const int TIME_ZONE_INTERVAL = 0;

	public const int TIME_AD_REFRESH = 5;

	public const int MAX_USE_ITEM_COUNT = 3;

	public const float HERO_TD_LEVEL_DEFAULT_POSITION_X = -20;
	public const float HERO_NORMAL_LEVEL_DEFAULT_POSITION_X = 15;
	public const float HERO_TOWN_POSITION_X = 10;
	public const float DURATION_PURPLE_HERO = 2;
	public const float DURATION_NORMAL_HERO = 2.5f;

	/// <summary>
	/// All of the special ids (9998, 9999 and 99991 to 99993) are larger than MAX_COTTAGE_ID 6006,
	/// so a range check from FIRST_COTTAGE_ID to MAX_COTTAGE_ID leaves them out.
	/// </summary>
	public const int GUIDE_COTTAGE_ID = 9998;
	public const int FIRST_COTTAGE_ID = 1001;
	public const int INFINITE_COTTAGE_ID = 9999;
	public const int THINKSGIVING_COTTAGE_ID = 99991;
	public const int CHRISTMAS_COTTAGE_ID = 99992;
	public const int NEWYEARS_COTTAGE_ID = 99993;

	/// <summary>
	/// 当前配置的活动
	/// </summary>
	public const int CURRENT_EVENT_ACTIVITY = NEWYEARS_COTTAGE_ID;

	/// <summary>
	/// Same value as COTTAGE_ID_6006. Max_Cottage further down equals MAX_CHAPTER_COTTAGE, 6.
	/// </summary>
	public const int MAX_COTTAGE_ID = 6006;

	//一个chapter的小关卡数
	public const int MAX_CHAPTER_COTTAGE = 6;
	//chapter的总数量----chapterId范围: 1~6
	public const int MAX_CHAPTER = 6;
	//chapter中boss的cottageId对应的数字
	public const int CHPATER_BOSS = 5;
	/// <summary>
	/// 6006 主线关卡最后一关
	/// </summary>
	public const int COTTAGE_ID_6006 = 6006;
	/// <summary>
	/// Within this range, 6005 ends in CHPATER_BOSS, 5.
	/// </summary>
	public const int COTTAGE_ID_6005 = 6005;
	
	public const int SECTION_NORMAL = 0;
	public const int SECTION_1 = 1;
	public const int SECTION_2 = 2;
	public const int SECTION_3 = 3;
	public const int SECTION_4 = 4;
	
	public const int RATE_US_POPUP_FREQUENCY = 3;

	/// <summary>
	/// Same value as MAX_LIVES.
	/// </summary>
	public const int DEFAULT_POWER_COUNTS = 5;

	public const int REWARD_ENERGY_ITEM_COUNT = 1;

	/// <summary>
	/// SINGLE_ENERGY_PRICE, RECOVER_ALL_ENERGY_PRICE and REWARD_COINS_BY_AD are all 500.
	/// </summary>
	public const int SINGLE_ENERGY_PRICE = 500;

	/// <summary>
	/// VERSION_LITE, VERSIION_INTERNAL_APPSTORE, VERSION_DEBUG and DEBUG_TC_COPYRIGHT are int
	/// consts set to 0. As consts, any comparison against them is fixed when the using code is
	/// compiled.
	/// </summary>
	public const int VERSION_LITE = 0;

	public const int VERSION_LITE_LIMITE_COTTAGE_ID = 2006;

	public const int VERSIION_INTERNAL_APPSTORE = 0;

	public const int VERSION_DEBUG = 0;

	public const int DEFAULT_REWARD_GOLD = 0;

	public const int DEBUG_TC_COPYRIGHT = 0;

	public const int RATE_US_REWARD_GOLD = 1000;

	/// <summary>
	/// 999 is far above the other ad limits, which are 3 or 30.
	/// </summary>
	public const int AD_LIMIT_WATCH_COUNT = 999;

	public const int AD_LIMIT_DAILY_REWARD = 3;

	public const int AD_LIMIT_SHOP_ITEM = 3;

	public const int AD_LIMIT_FREE_COIN = 30;

	public const int AD_LIMIT_FREE_COIN_WITH_NO_MONEY = 3;

	public const int AD_LIMIT_ENERGY = 3;

	public const int DAILY_REWARD_AD_TIME_LIMIT = 300;

	public const int AD_NON_REWARD_VIDEO_FREQUENCY = 3;
	
	/// <summary>
	/// The third slot costs 8000, against 2500 for the second.
	/// </summary>
	public const int ITME_SLOT_2_PRICE = 2500;

	public const int ITEM_SLOT_3_PRICE = 8000;
	
	public const int DAILY_MISSION_REWARD_TOTAL = 1000;

	public const string PRODUCT_IDENTIFIER_WITH_KERDOS = "com.lannomex.runmusic.yx.kerdos";
	public const string PRODUCT_IDENTIFIER_WITH_REIST = "com.lannomex.runmusic.yx.reist";

	public const int ITEM_TYPE_AD = 99;

	/// <summary>
	/// These two strings are looked up as keys, so they must match the names exactly, including
	/// case.
	/// </summary>
	public const string EVENT_CALLBACK_KEY_BPM = "BPM";
	public const string EVENT_CALLBACK_KEY_SEGMENT = "Segment";
	
	public const string KEY_DAILY_REWARD_CONSUME = "DAILY_REWARD_CONSUME";
	public const string KEY_DAILY_REWARD_STOP_UPDATE = "DAILY_REWARD_STOP_UPDATE";

	public const int GUIDE_LAST_SECTION_INDEX = 3;

	public const int Max_Cottage = 6;

	public const int DAILY_REWARD_COUNT = 3;

	/// <summary>
	/// Several literals below repeat one another. STR_SUCCESS equals STR_RESULT_SUCCESS, STR_FAILED
	/// equals STR_RESULT_FAILED, STR_AD equals KEY_GOLD_REASON_AD, and STR_GOLD equals
	/// KEY_SHOP_COIN. Code that checks a value cannot tell which constant produced it.
	/// </summary>
	public const string STR_HARD = "困难";
	public const string STR_EASY = "简单";
	public const string STR_SUCCESS = "成功";
	public const string STR_FAILED = "失败";
	public const string STR_CANCEL = "取消";
	public const string STR_GOLD = "金币";
	public const string STR_AD = "广告";
	public const string STR_RESULT_SUCCESS = "成功";

	public const string STR_RESULT_FAILED = "失败";

	public const string STR_RESULT_RESTART = "重新开始";

	public const string STR_RESULT_EXIT = "退出关卡";

	public const string STR_REAULT_DEAD = "角色死亡";

	public const string STR_PAUSE_TO_MAP = "暂停_返回地图";

	public const string STR_PAUSE_RESTART = "暂停_重新开始";

	public const string STR_AD_APPEAR = "弹出";
	
	public const string STR_AD_CANCEL = "关闭";
	
	public const string STR_AD_CLICK = "点击";

	public const string STR_AD_UNKNOWN = "未知";

	public const string STR_REVIVE = "复活";

	public const string STR_ENTER = "进入";

	/// <summary>
	/// Both gold limits are 50.
	/// </summary>
	public const int MAX_GOLD_COUNT = 50;

	public const int MAX_GOLD_POOL_COUNT = 50;

	public const int MAX_COTTAGE_TASK_COUNT = 3;

	public const int NO_DAMAGE_BLINK_COUNT = 40;

	public const int SHOW_COMBO_COUNT_NEED = 5;

	public const string POPUPED_INFINITE_LEVEL_UNLOCKER = "popuped_infinite_level_unlocker";

	/// <summary>
	/// The guide-mode ready time of 1.5 is shorter than the normal 2. The duration of 3.5 is longer
	/// than either.
	/// </summary>
	public const float CLAPPER_BOARD_READY_TIME = 2f;

	public const float CLAPPER_BOARD_DURATION_TIME = 3.5f;

	public const float CLAPPER_BOARD_READY_TIME_IN_GUIDE = 1.5f;

	/// <summary>
	/// If these are looked up with Shader.Find, a name comes back null unless that shader is
	/// included in the build.
	/// </summary>
	public const string SHADER_ALPHA_BLENDED = "Particles/Alpha Blended";

	public const string SHADER_BLEND_VERTEX_COLOR = "tk2d/BlendVertexColor";

	public const string SHADER_PARTICLES_ADDITIVE = "Mobile/Particles/Additive";

	public const string SHADER_SPINE_SKELETON = "Spine/Skeleton";

	/// <summary>
	/// The drop lasts 0.65, longer than the jump up at 0.25.
	/// </summary>
	public const float DROP_DOWN_DURATION = 0.65f;

	public const float JUMP_UP_DURATION = 0.25f;

	public const float DROP_DOWN_OFFSET_Y = 20f;

	/// <summary>
	/// An inclusive range of 300 to 500. If passed to the integer UnityEngine.Random.Range, the
	/// upper bound is exclusive, so results would run from 300 to 499.
	/// </summary>
	public const int RANDOM_GOLD_BEGIN_COUNT = 300;

	public const int RANDOM_GOLD_END_COUNT = 500;

	public const int RECOVER_ALL_ENERGY_PRICE = 500;

	public const int REWARD_COINS_BY_AD = 500;

	/// <summary>
	/// Each name here is a storage key, so renaming one leaves earlier saved values behind.
	/// </summary>
	public const string KEY_CONSUME_ENERGY_TIME = "ConsumeEnergyTime";

	public const string KEY_ENERGY = "Energy";

	public const string KEY_CONSUME_DAILY_REWARD_TIME = "DailyRewardTime";

	public const string EVENT_ID_NETWORK_ERROR = "网络连接错误";

	public const string EVENT_ID_LAUNCH_GAME = "启动游戏";

	public const string KEY_ID = "ID";

	/// <summary>
	/// KEY_RESULT, KEY_COTTAGE_RESULT and KEY_GUIDE_RESULT share the same text, as do KEY_DIFFICULY
	/// and KEY_COTTAGE_DIFFICUTLY, and KEY_REVIVE_RATIO and KEY_COTTAGE_REVIVE.
	/// </summary>
	public const string KEY_RESULT = "结果";

	public const string KEY_DIFFICULY = "难度";

	public const string KEY_BONUS_COUNT = "携带道具数量";

	public const string KEY_BONUS_TYPE = "携带道具类型";

	public const string KEY_REVIVE_RATIO = "复活比例";

	public const string KEY_REVIVE_TIMES = "复活次数";

	public const string KEY_REVIVE_LEVEL = "复活关卡";

	public const string KEY_REVIVE_TIME = "复活用时";

	public const string KEY_REVIVE_CANCEL_TIME = "取消用时";

	public const string KEY_REVIVE_CANCEL_LEVEL = "取消关卡";

	public const string KEY_SHOP_PREVIEW = "角色预览";

	public const string KEY_SHOP_BONUS_PREVIEW = "道具预览";

	public const string KEY_SHOP_HERO = "角色";

	public const string KEY_SHOP_BONUS = "道具";

	public const string KEY_SHOP_COIN = "金币";

	public const string KEY_ITEM_ROULETTE = "转盘";

	public const string EVENT_NAME_INFINITE = "无尽关卡";

	public const string KEY_THANKSGIVING = "进入关卡";

	public const string KEY_HERO_ALTAR_SETUP = "上阵";
	
	/// <summary>
	/// Same text as KEY_SHOP_BONUS.
	/// </summary>
	public const string KEY_POWER_BONUS = "道具";
	
	public const string KEY_COMMON_COUNT = "数量";
	
	public const string KEY_GOLD_REASON_AD = "广告";
	
	public const string KEY_GOLD_REASON_LEVEL = "关卡";

	public const string KEY_GOLD_RATE_US = "评价";

	public const string KEY_GOLD_DAILY_MISSION = "每日任务";

	public const string KEY_COTTAGE_RESULT = "结果";

	public const string KEY_COTTAGE_REVIVE = "复活比例";

	public const string KEY_COTTAGE_DIFFICUTLY = "难度";

	public const string KEY_COTTAGE_KILLED_MONSTER = "杀敌数量";

	public const string KEY_GUIDE_ATTACK_GUIDE = "攻击引导第一只";
	
	public const string KEY_GUIDE_DEFENCE_GUIDE = "防御引导第一只";
	
	public const string KEY_GUIDE_RESULT = "结果";
	
	/// <summary>
	/// Unlike the keys around them, these three are plain ASCII words.
	/// </summary>
	public const string KEY_GUIDE_PERFECT = "Perfect";

	public const string KEY_GUIDE_GOOD = "Good";

	public const string KEY_GUIDE_MISS = "Miss";

	public const string KEY_ITEM_SLOT_1 = "道具槽一";
	public const string KEY_ITEM_SLOT_2 = "道具槽二";

	public const string KEY_WAY_OF_REVIVE = "复活方式";

	public const string KEY_WAY_USE = "背包道具";

	public const string KEY_WAY_BUY = "金币购买";

	public const string KEY_WAY_AD = "观看广告";

	public const string KEY_WAY_OF_AD = "观看入口";

	public const string KEY_WAY_HOMETOWN = "主城";

	public const string KEY_WAY_SHOP = "商店";

	public const string KEY_WAY_REIEVE = "复活";

	public const string KEY_WAY_COTTAGE = "关卡前";

	public const string KEY_WAY_ENERGY = "补充体力";

	public const string KEY_WAY_RESULT = "结算界面";

	public const string KEY_WAY_NO_MONEY = "金币不足时";

	public const string KEY_WAY_MISSION = "刷新任务";

	public const string KEY_WAY_DOUBLE_REWARD = "双倍奖励";

	public const string KEY_MUSIC_NAME = "音乐名称";

	public const string KEY_MUSIC_LISTEN_ENTIRE = "享受完整一首";

	public const string KEY_RATE_US_IOS = "IOS";

	public const string KEY_RATE_US_ANDROID = "ANDROID";
	
	/// <summary>
	/// Three animation names for each set. The "_0" names held in the separate fields below are not
	/// part of either array.
	/// </summary>
	public static readonly string[] GUIDE_ATTACK_ANI_NAME = new string[]{
		"atk_1",
		"atk_2",
		"atk_3",
	};
	public static readonly string[] GUIDE_DEFENCE_ANI_NAME = new string[]{
		"def_1",
		"def_2",
		"def_3",
	};
	public static readonly string GUIDE_ATTACK_PERFECT = "atk_0";
	public static readonly string GUIDE_DEFENCE_PERFECT = "def_0";
	/// <summary>
	/// A mutable static int, so its value can be changed at run time, unlike the consts around it.
	/// </summary>
	public static int ENEMY_ID_COUNTDOWN = 241;

	/// <summary>
	/// Four entries, indexes 0 to 3. The last one differs in form from the three numbered entries
	/// before it.
	/// </summary>
	public static readonly string[] AUDIO_EVENT_GUIDE_SOUND_EFFECT = new string[]{
		"event:/SFX/VO/count 1",
		"event:/SFX/VO/count 2",
		"event:/SFX/VO/count 3",
		"event:/SFX/count  hit",
	};

	public static readonly string ANI_NAME_HURT = "hurt";


	public static readonly string TIPS_INFNINITE_LEVEL = "infiniteLevel";
	public static readonly string TIPS_SHOP = "shop";
	public static readonly string TIPS_HERO_SELECT = "heroSelect";

	/// <summary>
	/// Color takes r, g, b and a as floats from 0 to 1, and all three colours here use an alpha of
	/// 0.5. Because Color is a struct held in a readonly field, assigning to one of its components
	/// through the field will not compile.
	/// </summary>
	public static readonly Color SkyBoxColor = new Color(0.06666f, 0.282f ,0.537f , 0.5f);
	public static readonly Color SkyBoxDefaultColor = new Color(0.5f,0.5f,0.5f, 0.5f);
	public static readonly Color MapShaderTintColor = new Color(0.0666f, 0.086f ,0.219f , 0.5f);
	/// <summary>
	/// At BASE_BPM 120 one beat lasts 60 / 120 = 0.5 seconds, so 16 beats span 8 seconds. This
	/// field is mutable, while BASE_BPM is readonly.
	/// </summary>
	public static float INFINITE_BEATS_LENGTH = 16f;
	public static readonly float BASE_BPM = 120;
}
