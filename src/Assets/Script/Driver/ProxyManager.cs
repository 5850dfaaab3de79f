/*
 * Static registry of data proxies, held in two groups of fields, one created by each of the first
 * two Init methods. Neither creation method loads data by itself. InitDataProxy then calls Init on
 * five game-data proxies, so it must run after InitGameDataProxy or it dereferences null fields.
 * Callers such as OperateManager.SetHero read heroGameDataProxy and heroDataProxy directly, so
 * both creation methods must have run before a hero is spawned.
 */
using UnityEngine;

public class ProxyManager
{

    /// <summary>
    /// Template proxies, each assigned in InitTemplateDataProxy; until that call every one of them
    /// is null.
    /// </summary>
    public static BuffDataProxy buffDataProxy;
    public static CottageDataProxy cottageDataProxy;
    public static ShopDataProxy shopDataProxy;
    public static SkillDataProxy skillDataProxy;
    public static MonsterDataProxy monsterDataProxy;
    public static PetDataProxy petDataProxy;
    public static HeroDataProxy heroDataProxy;
    public static GiftDataProxy giftDataProxy;
    public static UnlimitedCottageDataProxy unlimitedCottageDataProxy;
    public static MusicBeatProxy musicBeatProxy;
    public static TalentDataProxy talentDataProxy;
    public static TowerDefenceDataProxy towerDefneceProxy;
    public static ItemDataProxy itemProxy;
    public static TaskDataProxy taskProxy;
    public static AchivementDataProxy achivementProxy;
    public static UnlockTemplateProxy unlockTemplateProxy;
    public static LotteryDataProxy lotteryProxy;
    public static DataConfigProxy dataConfigProxy;
    public static VIPSubscriptionProxy VipConfigProxy;


    /// <summary>
    /// Game-data proxies; InitGameDataProxy only constructs them, and InitDataProxy initializes a
    /// subset.
    /// </summary>
    public static HeroGameDataProxy heroGameDataProxy;
    public static PetGameDataProxy petGameDataProxy;
    public static PlayerDataProxy playerDataProxy;
    public static CottageGameDataProxy cottageGameDataProxy;
    public static ShopGameDataProxy shopGameDataProxy;
    public static GuideDataProxy guideDataProxy;
    public static BagGameDataProxy bagDataProxy;
    public static TaskGameDataProxy taskGameDataProxy;
    public static UnlockGameDataProxy unlockGameDataProxy;
    public static FuncTipsDataProxy funcTipsDataProxy;
    public static LotteryGameDataProxy lotteryDataProxy;
    public static DataConfigGameDataProxy dataConfigDataProxy;
    public static VIPSubscriptionDataProxy VipSubscriptionDataProxy;
    public static void InitTemplateDataProxy()
   {
       // Each call builds new instances, so calling again replaces the previous proxies along with
       // any state they held.
       buffDataProxy = new BuffDataProxy();
       cottageDataProxy = new CottageDataProxy();
       shopDataProxy = new ShopDataProxy();
       skillDataProxy = new SkillDataProxy();
       monsterDataProxy = new MonsterDataProxy();
       petDataProxy = new PetDataProxy();
       heroDataProxy = new HeroDataProxy();
       giftDataProxy = new GiftDataProxy();
       unlimitedCottageDataProxy = new UnlimitedCottageDataProxy();
       musicBeatProxy = new MusicBeatProxy();
       talentDataProxy = new TalentDataProxy();
       towerDefneceProxy = new TowerDefenceDataProxy();
       itemProxy = new ItemDataProxy();
       taskProxy = new TaskDataProxy();
       achivementProxy = new AchivementDataProxy();
       unlockTemplateProxy = new UnlockTemplateProxy();
       lotteryProxy = new LotteryDataProxy();
       dataConfigProxy = new DataConfigProxy();
       VipConfigProxy = new VIPSubscriptionProxy();
   }


   public static void InitGameDataProxy()
   {
       // Must run before InitDataProxy, which calls Init on several of these fields.
       heroGameDataProxy = new HeroGameDataProxy();
       petGameDataProxy = new PetGameDataProxy();
       playerDataProxy = new PlayerDataProxy();
       cottageGameDataProxy = new CottageGameDataProxy();
       shopGameDataProxy = new ShopGameDataProxy();
       guideDataProxy = new GuideDataProxy();
       bagDataProxy = new BagGameDataProxy();
       taskGameDataProxy = new TaskGameDataProxy();
       unlockGameDataProxy = new UnlockGameDataProxy();
       funcTipsDataProxy = new FuncTipsDataProxy();
       lotteryDataProxy = new LotteryGameDataProxy();
       VipSubscriptionDataProxy = new VIPSubscriptionDataProxy();
   }


   public static void InitDataProxy()
   {
       // Init runs in this order: hero, player, cottage, bag, task; proxies not listed here are
       // only constructed.
       heroGameDataProxy.Init();
       playerDataProxy.Init();
       cottageGameDataProxy.Init();
       bagDataProxy.Init();
       taskGameDataProxy.Init();
   }
}
