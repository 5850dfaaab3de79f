/*
 * Loads the game's static template tables from XML files into the proxies on ProxyManager, then
 * starts loading player data. InitBaseData loads the game text, then runs LoadBaseData once per
 * table, in a fixed order, each as a nested coroutine. LoadBaseData finds the UNetPkg type by name
 * and creates one instance per XML record, which fills itself through InitAttributes and is added
 * to the proxy. mCurrentLoadingStep counts the finished steps for progress display. The singleton
 * is set in Awake and cleared in OnDestroy.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;
using System.Text;
using UNetPkg;
using DG.Tweening;

public class BaseDataManager : MonoBehaviour
{
    //单例
    private static BaseDataManager _BaseDataMgr;

    /// <summary>
    /// Reset to 0 by InitBaseData, then raised once after the text step and once at the end of each
    /// LoadBaseData.
    /// </summary>
    public int mCurrentLoadingStep;
    public int mCurrentLoadingMax;
    public string error;

    public StringBuilder BaseDataBuilder = new StringBuilder();

    public UIFont mfont;

    LOAD_STEP mLoadStep;

    public BASEDATA_STATE mState;

    /// <summary>
    /// True when the tables finished loading before the logo did, so InitBaseData skipped
    /// LoadPlayerData.
    /// </summary>
    public bool LoadDataDelay;

    public static BaseDataManager GetSingleton()
    {
        return _BaseDataMgr;
    }
    void Awake()
    {
        _BaseDataMgr = this;
        mCurrentLoadingMax = 14;
    }
    // Use this for initialization
    void Start()
    {
        mCurrentLoadingStep = 0;

    }

    void OnDestroy()
    {
        _BaseDataMgr = null;
    }


    public IEnumerator LoadBaseData<T>(FrontTemplateProxy<T> proxy, string classname, string filename, bool fromAssetBundle = false)
    {
        //获取类型
        Type t = System.Type.GetType("UNetPkg." + classname);
        System.Reflection.MethodInfo method = t.GetMethod("InitAttributes");
        XmlDocument xmlDoc = new XmlDocument();
        // With no resolver, external entities and DTDs referenced by the XML are not fetched
        // during parsing.
        xmlDoc.XmlResolver = null;
        string asset = null;
        // A downloaded copy under SD_ROOT takes priority over the local one. For example,
        // "skill.xml" is read from SD_ROOT + "xml/skill.xml" when that file exists.
        if (fromAssetBundle)
        {
            string path = ResHotUpdateManager.SD_ROOT + "xml/" + filename;
            if (System.IO.File.Exists(path))
            {
                Debug.LogError("load asset from sd!");
                asset = Utility.LoadAssetBundle("xml/" + filename, filename);
            }
            else
            {
                asset = Utility.LoadAssetBundleFromLocal(filename);
            }
        }
        else//加载本地
        {
            asset = Utility.LoadAssetBundleFromLocal(filename);
        }
        xmlDoc.LoadXml(asset);
        // The root element must be RECORDS. Each child is one record, and that record's child
        // nodes are its fields.
        XmlNodeList nodeList = xmlDoc.SelectSingleNode("RECORDS").ChildNodes;

        int loadCoroutineStep = 0;
        int key = 0;
        IEnumerator enu = nodeList.GetEnumerator();

        while (enu.MoveNext())
        {
            T obj = (T)Activator.CreateInstance(t, null);

            // The instance is passed through an object variable so that, if T is a value type,
            // InitAttributes changes the boxed copy, which is then cast back into obj.
            object temp = obj;

            method.Invoke(temp, new object[1] { ((XmlElement)enu.Current).ChildNodes });

            loadCoroutineStep++;

            obj = (T)temp;
            proxy.AddElement(obj);

            key++;
        }

        // Counted only after every record has been added, so the step means the whole table is
        // loaded.
        mCurrentLoadingStep++;
        yield break;
    }

    public void LoadText()
    {
        ExternalTextManager.GetSingleton().LoadBaseTextSet(LanguageManager.GetSingleton().GetLanguageIndex(), false);
    }

    public void LoadTextFromAssetBundle()
    {
         
    }

    public IEnumerator InitBaseData()
    {
        // When true, the text load is skipped and every table is read with fromAssetBundle false,
        // meaning only local files are used.
        bool TestLoadFromStreamingAsset = ResHotUpdateManager.LOAD_FROM_STREAMINGASSETS;
        mLoadStep = LOAD_STEP.LOAD_STEP_BASEDATA;
        mCurrentLoadingStep = 0;

        // 加载游戏文字
        if (!TestLoadFromStreamingAsset)
        {
            ExternalTextManager.GetSingleton().LoadBaseTextSet(LanguageManager.GetSingleton().GetLanguageIndex(), true);
        }
        mCurrentLoadingStep++;

        // Each table is fully parsed before the next starts. CottageTemplate and TaskTemplate each
        // fill two proxies, from different files.
        yield return StartCoroutine(LoadBaseData<UNetPkg.SkillTemplate>(ProxyManager.skillDataProxy, "SkillTemplate", "skill.xml", !TestLoadFromStreamingAsset));
       
        yield return StartCoroutine(LoadBaseData<UNetPkg.ShopTemplate>(ProxyManager.shopDataProxy, "ShopTemplate", "shop.xml", !TestLoadFromStreamingAsset));

        yield return StartCoroutine(LoadBaseData<UNetPkg.HeroTemplate>(ProxyManager.heroDataProxy, "HeroTemplate", "Heros.xml", !TestLoadFromStreamingAsset));

        yield return StartCoroutine(LoadBaseData<UNetPkg.CottageTemplate>(ProxyManager.cottageDataProxy, "CottageTemplate", "duplicates.xml", !TestLoadFromStreamingAsset));

        yield return StartCoroutine(LoadBaseData<UNetPkg.MonsterTemplate>(ProxyManager.monsterDataProxy, "MonsterTemplate", "enemy.xml", !TestLoadFromStreamingAsset));

       
        yield return StartCoroutine(LoadBaseData<UNetPkg.BuffTemplate>(ProxyManager.buffDataProxy, "BuffTemplate", "buff.xml", !TestLoadFromStreamingAsset));
       

        yield return StartCoroutine(LoadBaseData<UNetPkg.GiftTemplate>(ProxyManager.giftDataProxy, "GiftTemplate", "gift.xml", !TestLoadFromStreamingAsset));

        yield return StartCoroutine(LoadBaseData<UNetPkg.CottageTemplate>(ProxyManager.unlimitedCottageDataProxy, "CottageTemplate", "unlimitedduplicates.xml", !TestLoadFromStreamingAsset));

        yield return StartCoroutine(LoadBaseData<UNetPkg.MusicBeatTemplate>(ProxyManager.musicBeatProxy, "MusicBeatTemplate", "music.xml", !TestLoadFromStreamingAsset));
        yield return StartCoroutine(LoadBaseData<UNetPkg.TalentTemplate>(ProxyManager.talentDataProxy, "TalentTemplate", "talent.xml", !TestLoadFromStreamingAsset));
        yield return StartCoroutine(LoadBaseData<UNetPkg.TowerDefenceTemplate>(ProxyManager.towerDefneceProxy, "TowerDefenceTemplate", "towerdefence.xml", !TestLoadFromStreamingAsset));
        yield return StartCoroutine(LoadBaseData<UNetPkg.ItemTemplate>(ProxyManager.itemProxy,"ItemTemplate", "items.xml", !TestLoadFromStreamingAsset));
        yield return StartCoroutine(LoadBaseData<UNetPkg.TaskTemplate>(ProxyManager.taskProxy, "TaskTemplate", "task.xml", !TestLoadFromStreamingAsset));
        yield return StartCoroutine(LoadBaseData<UNetPkg.TaskTemplate>(ProxyManager.achivementProxy, "TaskTemplate", "achivement.xml", !TestLoadFromStreamingAsset));
        yield return StartCoroutine(LoadBaseData<UNetPkg.UnlockTemplate>(ProxyManager.unlockTemplateProxy, "UnlockTemplate", "unlock.xml", !TestLoadFromStreamingAsset));
        yield return StartCoroutine(LoadBaseData<UNetPkg.LotteryTemplate>(ProxyManager.lotteryProxy, "LotteryTemplate", "lottery.xml", !TestLoadFromStreamingAsset));
        yield return StartCoroutine(LoadBaseData<UNetPkg.DataConfigTemplate>(ProxyManager.dataConfigProxy, "DataConfigTemplate", "DataConfig.xml", !TestLoadFromStreamingAsset));
        yield return StartCoroutine(LoadBaseData<UNetPkg.VIPSubscriptionTemplate>(ProxyManager.VipConfigProxy, "VIPSubscriptionTemplate", "VIPSubscription.xml", !TestLoadFromStreamingAsset));

        // Created only after every table above has loaded.
        ProxyManager.dataConfigDataProxy = new DataConfigGameDataProxy();


        // If GameStart is not initialized, neither branch runs and LoadDataDelay keeps its earlier
        // value.
        if (GameStart.IsInitialized())
        {
            if(GameStart.GetSingleton().LogoShowFinish())
            {
                
                    LoadPlayerData();
                    LoadDataDelay = false;
            }
            else
            {
                LoadDataDelay = true;
            }
        }

    }

    /// <summary>
    /// Builds player-specific state on top of the template proxies filled by InitBaseData, then
    /// sets UpdateResourcesComplete as the final step.
    /// </summary>
    public void LoadPlayerData()
    {
        //加载角色数据
        DriverManager.GetSingleton().AddPlayerDataPrefs();

        //加载商店数据
        ProxyManager.shopDataProxy.InitHeroItemData();
        ProxyManager.taskGameDataProxy.InitHeroTaskData();

        DriverManager.UpdateResourcesComplete = true;
    }
     
    public void LoadGameBaseData()
    {
       
    }

 
    IEnumerator LoadConfiguration()
    {
        yield break;
    }
    public IEnumerator CreateFullText()
    {
        
        yield break;
    }
}
