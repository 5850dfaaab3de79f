/*
 * Popup panel that shows one hero's details and lets the player make it the main hero or spend on
 * it. Awake stores the live instance in a static field and OnDestroy clears it, so callers reach
 * it through GetSingleton after the panel manager opens it. Start wires the buttons and subscribes
 * to gold, level, talent and exp messages, and OnDestroy removes those subscriptions. Init redraws
 * the hero and hides the use button when the hero is already set up. RefreshHero calls Init again
 * on a level or talent change.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIAltarPop : UIPanelBase {

	public const string UIName = "UIHeroaltarPOP";
    private static UIAltarPop _instance = null;

	public UIHeroInfo hero;
    public UIButton upgradeButton;
    public UIButton useBtn;
    public GameObject back;
    public UIButton refine;
    private HeroData herodata;

    public UILabel uimoney;
    public UILabel uigold;

    public PowerBar exp;

    public UILabel refineCost;
    public UILabel upgradeCost;

    public UIButton buttonClose;

    /// <summary>
    /// Must be set before Init. When true, the use button is hidden.
    /// </summary>
    public bool SetUpHero;

    /// <summary>
    /// Grows while the upgrade press is held. Its whole-number part is what ExpChange receives each
    /// frame.
    /// </summary>
    private float goldCost = 0;

    public UIAltarPop()
	{
	}

    public override string GetUIName()
    {
        return UIName;
    }

    public static UIAltarPop GetSingleton()
    {
        return _instance;
    }

    public static bool IsInitialized()
    {
        return _instance != null;
    }

    void Awake()
    {
        base.Awake();
        _instance = this;
    }

    void OnDestroy()
    {
        _instance = null;
        MessageDispatcher.RemoveObserver(UpdateCost, RSMessageType.GoldOrMoneyChange);
        MessageDispatcher.RemoveObserver(RefreshHero, RSMessageType.LevelUp);
        MessageDispatcher.RemoveObserver(RefreshHero, RSMessageType.TalentChange);
        MessageDispatcher.RemoveObserver(RefreshExp, RSMessageType.HeroExpChange);
    }

    void Start()
    {
        EventDelegate.Add(useBtn.onClick, OnClickUse);
        EventDelegate.Add(buttonClose.onClick, OnClose);
        refine.isEnabled = false;
        EventDelegate.Add(refine.onClick, OnClickRefine);
        UIEventListener.Get(back).onClick += OnBack;
        UpdateCost();
        MessageDispatcher.AddObserver(UpdateCost, RSMessageType.GoldOrMoneyChange);
        MessageDispatcher.AddObserver(RefreshHero,RSMessageType.LevelUp);
        MessageDispatcher.AddObserver(RefreshHero, RSMessageType.TalentChange);
        MessageDispatcher.AddObserver(RefreshExp, RSMessageType.HeroExpChange);
    }   

    public void Init(HeroData data)
    {
        hero.Init(data);
        this.herodata = data;
        // Stops a running hold-to-upgrade loop once the hero reaches its level cap, including when
        // RefreshHero fires on a level-up.
        CheckMaxLevel();

        useBtn.gameObject.SetActive(!SetUpHero);
    }

    public void RefreshHero()
    {
        Init(herodata);
    }

    public void InitPet(PetData data)
    {

    }

   
 
    private void OnClickEvo()
    {
      
    }

    public void UpdateCost()
    {
        uigold.text = ProxyManager.playerDataProxy.mPlayer.gold.ToString();

        refineCost.text = "100";
    }

    private void OnClickUse()
    {
        ProxyManager.heroGameDataProxy.SetMainHero(herodata);
        UIHeroAltar.GetSingleton().SetUsedHero();
        var hero = ProxyManager.heroDataProxy.GetTemplateById(herodata.templateid);
        GameAnalyticsManager.GetSingleton().OnHeroAltar("上阵", hero.Name);
        UIPanelManager.Instance.CloseUI(GetUIName());
    }

    private void OnBack(GameObject o)
    {
        UIPanelManager.Instance.CloseUI(UIName);
    }

    private void OnClose()
    {
        UIPanelManager.Instance.CloseUI(UIName);
    }




    private void OnClickRefine()
    {
        herodata.RefreshTalent();
    }

    private void CheckMaxLevel()
    {
        if (herodata.level >= herodata.lvMax)
        {
            StopAllCoroutines();
        }
    }

    private void OnPressUpgrade(GameObject o, bool ispress)
    {
        if (ispress)
        {
             // Resets to 1 on each press, so every new hold starts by passing an amount of 1.
             goldCost = 1;
            StartCoroutine(ExpChange());
        }
        else
        {
            StopAllCoroutines();
        }
    }

    

    private IEnumerator ExpChange()
    {
        while (true)
        {
            // For example, after 1.5 seconds of holding, goldCost is 2.5 and the cast gives 2, so
            // the amount passed rises by one for each second held.
            goldCost += Time.deltaTime;

            herodata.ExpChange((int)goldCost);
           
            // Yielding a plain value resumes on the next frame, so this loop runs once per frame
            // until StopAllCoroutines ends it.
            yield return 1;
        }
    }

    private void RefreshExp()
    {
      
    

    }
}
