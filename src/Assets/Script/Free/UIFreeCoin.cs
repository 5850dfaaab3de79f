/*
 * Runs a free-reward roulette popup. Eight wheel slots are filled from lottery data by reward
 * level, saved to PlayerPrefs and restored on enable. A spin picks a slot by weighted chance and
 * tweens the wheel several turns to land inside that slot's sector. It then chains fades through
 * named callbacks (RotateComplete, UpdateAlpha, UpdateAlpha2, UpdatePlayAlpha1) that grant the
 * reward and either reshuffle the wheel or, after the second spin, start the shared countdown.
 * RouletteRuning spans that whole chain and blocks closing, ad checks and new spins.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System;
using UnityEngine;

public class UIFreeCoin : UIPanelBase
{
    public const string UIName = "UIPopup_advertisement";
    private const float DEFAULT_ROTATION_CYCLES = 5;
    private const float FAN_ANGLE = 45;
    /// <summary>
    /// Seconds of tween time per 45-degree sector travelled.
    /// </summary>
    private const float ROTATION_SPEED = 0.15f;
    private const float FAN_COUNT = 8;
    private const float BUTTON_DURATION = 0.2f;
    private const float ROULETTE_DURATION = 0.8f;

    public UIButton ButtonClose;
    public GameObject ObjBack;
    public UILabel LabelCountDown;
    public UISprite SpriteRouleteePanel;
    public UISprite SpriteRouleteeCountDownPanel;
    public UIButton ButtonPlay;
    public UISprite SpritePlay;
    public UILabel LabelTip1;
    public UILabel LabelTip2;
    public UILabel LabelTimeCountdown;
    
    /// <summary>
    /// Read as eight entries in wheel order, with index i sitting in sector i+1 of Play's angle
    /// math.
    /// </summary>
    public List<RouletteItem> RouletteLists = new List<RouletteItem>();
    
    private float PanelAlpha = 1;
    
    private static UIFreeCoin _instance = null;

    private float timeDelta;

    private StringBuilder TimeBuilder = new StringBuilder();

    private int vv;

    public UIFreeCoin()
    {
    }

    public static UIFreeCoin GetSingleton()
    {
        return _instance;
    }

    public static bool IsInitialized()
    {
        return _instance != null;
    }

    public override string GetUIName()
    {
        return UIName;
    }

    void OnDestroy()
    {
        MessageDispatcher.RemoveObserver(UpdateAdDailyReward, RSMessageType.UpdateAdDailyReward);
    }

    void Awake()
    {
        _instance = this;
    }

    void Start()
    {
        EventDelegate.Add(ButtonClose.onClick, OnClose);
        UIEventListener.Get(ObjBack).onClick += OnBack;
        EventDelegate.Add(ButtonPlay.onClick, OnClickPlay);
        MessageDispatcher.AddObserver(UpdateAdDailyReward, RSMessageType.UpdateAdDailyReward);
        LabelTip1.text = string.Format(Utility.GetString(TEXT_DEFINES.ID.describe_42), 5);
        UpdateTip2Text();
        
        CheckAdAvaliable();
    }

    /// <summary>
    /// Tip depends on whether the shared countdown runs; once it has stopped, VIP players get a
    /// different line.
    /// </summary>
    public void UpdateTip2Text()
    {
        if (!DriverManager.GetSingleton().CountDown.StopUpdate)
        {
            LabelTip2.text = Utility.GetString(TEXT_DEFINES.ID.describe_43);
        }
        else
        {
            if (ProxyManager.playerDataProxy.IsActivateVIP())
            {
                LabelTip2.text = Utility.GetString(TEXT_DEFINES.ID.describe_45);
            }
            else
            {
                LabelTip2.text = Utility.GetString(TEXT_DEFINES.ID.describe_44);
            }

        }
    }

    /// <summary>
    /// Set by Play and cleared at the end of the post-spin fade chain or when the countdown starts.
    /// </summary>
    public bool RouletteRuning;
    void Update()
    {
        timeDelta += RealTime.deltaTime;
        if (timeDelta > 0.5f)
        {
            timeDelta = 0;
            CheckAdAvaliable();
        }

        // Tick sound while spinning: angle holds the z rotation at the last tick, and a new tick
        // fires once z differs from it by at least 67.5 degrees (one and a half sectors); when
        // idle, angle follows the wheel.
        var euler = SpriteRouleteePanel.transform.localEulerAngles;
        var angle1 = euler.z;

        if (!RouletteRuning)
        {
            angle = angle1;
        }
        else
        {
            if (Mathf.Abs(Mathf.Abs(angle1) - Mathf.Abs(angle))>=67.5f)
            {
                testA++;
                angle = angle1;
                FMODAudioPlayer.SharedInstance().PlaySoundEffect("event:/SFX/Spin", false, false, false, 120);
            }
           
        }
    }

    private float angle = 0;

    private int testA = 0;

    /// <summary>
    /// Empties every slot, then places one level-1, two level-2 and five level-3 rewards in random
    /// empty slots; 1+2+5 fills all eight, so both retry loops end.
    /// </summary>
    public void RandomRoulette()
    {
        for (int i = 0; i < RouletteLists.Count; i++)
        {
            RouletteLists[i].Clear();
        }

        int level_of_4_star = 0;
        int level_of_5_star = 0;
        int level_of_5_star_of_hot=0;

        // Each bound is one past the last entry of that level, so the data is read as sorted by
        // level; e.g. levels 1,1,1,2,2,3,3,3,3 give bounds 3, 5, 9 and draws from indexes 0-2, 3-4
        // and 5-8, since Random.Range excludes its int maximum.
        int count = ProxyManager.lotteryProxy.mData.Count;
        for (int i = 0; i < count; i++)
        {
            var t = ProxyManager.lotteryProxy.mData[i];
            switch (t.RewardLevel)
            {
                case 1:
                    level_of_4_star = i+1;
                    break;
                case 2:
                    level_of_5_star = i + 1;
                    break;
                case 3:
                    level_of_5_star_of_hot = i+1;
                    break;
            }
        }

        //挑一个4星
        var index = UnityEngine.Random.Range(0, 8);
        RouletteLists[index].SetRewardData(ProxyManager.lotteryProxy.mData[UnityEngine.Random.Range(0,level_of_4_star)]);

        //挑2个5星
        var num = 0;
        while (true)
        {
            index = UnityEngine.Random.Range(0, 8);
            // A slot counts as empty while its ItemId is -1 after Clear.
            if(RouletteLists[index].ItemId==-1)
            {
                RouletteLists[index].SetRewardData(ProxyManager.lotteryProxy.mData[UnityEngine.Random.Range(level_of_4_star, level_of_5_star)]);
                num += 1;
            }

            if (num >= 2)
            {
                break;
            }
        }

        //挑5个大于5星
         num = 0;
        while (true)
        {
            index = UnityEngine.Random.Range(0, 8);
            if (RouletteLists[index].ItemId == -1)
            {
                RouletteLists[index].SetRewardData(ProxyManager.lotteryProxy.mData[UnityEngine.Random.Range(level_of_5_star, level_of_5_star_of_hot)]);
                num += 1;
            }

            if (num >= 5)
            {
                break;
            }
        }
        
        string str = string.Empty;
        for (int i = 0; i < FAN_COUNT; i++)
        {
            str = str + RouletteLists[i].Level + ",";
        }
        
        Debug.Log("str:"+str);
    }

    /// <summary>
    /// True only while the title UI exists, the countdown has stopped and a RewardGold ad is
    /// available.
    /// </summary>
    public bool IsRewardAdAvaliable()
    {
        if (!UITitle.IsInitialized())
        {
            return false;
        }

        PlayerData player = PlayerDataPrefs.GetSingleton().GetPlayerData();

        if (DriverManager.GetSingleton().CountDown.StopUpdate
            && player.IsAdAvaliable(WAY_OF_WATCH.RewardGold, false))
        {
            return true;
        }

        return false;
    }

    public void OnClickAd()
    {
        // NoAds or VIP players receive the reward through AdFinish with no ad shown.
        if (PlayerDataPrefs.GetSingleton().GetPlayerData().NoAds == 1
            || ProxyManager.playerDataProxy.IsActivateVIP())
        {
            AdNetworksManager.GetSingleton().AdFinish(WAY_OF_WATCH.RewardGold);
            return;
        }

    }

    /// <summary>
    /// With no ad count left it shows the no-more-ads state; otherwise it starts the countdown,
    /// shows its label and dims the play sprite.
    /// </summary>
    public void UpdateAdDailyReward()
    {

        PlayerData player = PlayerDataPrefs.GetSingleton().GetPlayerData();

        if (!player.IsAvaliableAdCount(WAY_OF_WATCH.None))
        {
            NoMoreAds();
        }
        else
        {
            DriverManager.GetSingleton().CountDown.StartCountDown();
            ShowTimeCountDown();
            DisableButtonAd();
        }
    }

    public void OnClose()
    {
        if (RouletteRuning)
        {
            return;
        }
        
        Close();
    }

    public void Reset()
    {
        // Start pose, half a sector back from zero.
        SpriteRouleteePanel.transform.localRotation = Quaternion.Euler(0, 0, -FAN_ANGLE / 2);
    }

    /// <summary>
    /// Diamond VIP players spin at once; others are asked to watch a RewardGold ad and no spin
    /// starts here.
    /// </summary>
    private void OnClickPlay()
    {
        bool flag = true;


        if (ProxyManager.playerDataProxy.IsDiamondVIP())
        {
            flag = false;
            Play();
            return;
        }

        if (flag)
        {
            PlayerData player = PlayerDataPrefs.GetSingleton().GetPlayerData();
            if (player.ShowAdWithIncentivized(WAY_OF_WATCH.RewardGold))
            {
            }
        }
    }
    public void UpdatePlayAlpha(object obj)
    {
        float alpha = (float)obj;

        SpritePlay.alpha = alpha;
    }

    public void PlayForce()
    {
        // Cleared first so Play's guard cannot stop this spin.
        RouletteRuning = false;
        Play();
    }
    public void Play()
    {
        if (RouletteRuning)
            return;

        // Spins since the last countdown, read back by UpdateAlpha.
        int count = PlayerPrefs.GetInt("roulette_count", 0);
        count = count+ 1;
        PlayerPrefs.SetInt("roulette_count", count);
        
        RouletteRuning = true;
        
        iTween.ValueTo(gameObject, iTween.Hash("from", 1,
     "to", 0,
     "time", BUTTON_DURATION,
     "onupdate", "UpdatePlayAlpha",
     "EaseType", "linear"));
        
        
        // randomValue is 0-99 and the first slot whose running Probability total reaches it wins;
        // e.g. probabilities 10,20 and value 25 give totals 10, 30, so slot 1. The <= test lets
        // slot 0 take 11 values (0-10); if no total reaches the value, index stays 0.
        var randomValue = UnityEngine.Random.Range(0, 100);
        var total = 0;
        int index = 0;

        var count1 = RouletteLists.Count;
        string str = string.Empty;

        for (int i = 0; i < count1; i++)
        {
            str = str + RouletteLists[i].Probability + ",";
        }
        
        Debug.Log("probability:"+str);

        for (int i = 0; i < count1; i++)
        {
            total += (int)RouletteLists[i].Probability;
            if (randomValue <= total)
            {
                index = i;
                break;
            }
        }

        randomIndex = index + 1;
        vv = randomIndex - 1;
        // Sector end for slot r: 45r + 22.5 - 360, e.g. r=3 gives -202.5; r=8 would give +22.5, so
        // -337.5 is used, the same direction one turn lower, keeping every end negative.
        float angleEnd;
        if (randomIndex == FAN_COUNT)
        {
            angleEnd = -360 + FAN_ANGLE / 2;
        }
        else
        {
            angleEnd = FAN_ANGLE * randomIndex+FAN_ANGLE/2 - 360;
        }
        
        Debug.Log("AngleEnd:"+angleEnd );

        Debug.Log("VAL:"+randomIndex );
        
        // Five turns back, plus the sector end, minus half a sector, then minus 1-44 degrees so
        // the wheel stops inside the sector, off its edges; e.g. r=3, d=10: -1800-202.5-22.5-10 =
        // -2035.
        TargetAngle = DEFAULT_ROTATION_CYCLES * -360 + angleEnd-FAN_ANGLE/2;
        float d = UnityEngine.Random.Range(1f, FAN_ANGLE - 1);
        TargetAngle -= d;
        // Sectors travelled times 0.15 s, negative because the angle is, hence Mathf.Abs below;
        // -2035 gives about 6.78 s.
        float duration = (TargetAngle / FAN_ANGLE) * ROTATION_SPEED;
        
        Debug.Log("final:"+TargetAngle+",duration:"+duration );


        iTween.RotateTo(SpriteRouleteePanel.gameObject, iTween.Hash("z",
            TargetAngle,
            
            "easeType",
            "easeOutSine",
            "time",
            Mathf.Abs(duration),
            "oncomplete", "RotateComplete",
            "onupdate", "RR",
            "onupdatetarget", gameObject,
            "oncompletetarget", gameObject
            ));
    }
    

    //可以拿的rewards
    private int randomIndex;

    private float TargetAngle;
    
    /// <summary>
    /// Fades the wheel out and grants the slot Play picked; randomIndex is one-based.
    /// </summary>
    private void RotateComplete()
    {
        iTween.ValueTo(gameObject, iTween.Hash("from", PanelAlpha,
         "to", 0,
         "time", ROULETTE_DURATION,
         "onupdate", "UpdateAlpha",
         "EaseType", "linear"));

       
        var item = RouletteLists[randomIndex - 1];
        item.GetReward();
        
    }

    /// <summary>
    /// At alpha 0, a second spin ends the session: countdown and its panel show, spinning is
    /// allowed again and the counter resets. Otherwise the wheel is reshuffled and faded back in
    /// through UpdateAlpha2.
    /// </summary>
    public void UpdateAlpha(object obj)
    {
        float alpha = (float)obj;

        SpriteRouleteePanel.alpha = alpha;
        if (SpriteRouleteePanel.alpha == 0)
        {
            int count = PlayerPrefs.GetInt("roulette_count", 0);
            if (count >= 2)
            {
                DriverManager.GetSingleton().CountDown.StartCountDown();
                ShowTimeCountDownPanel();
                ShowTimeCountDown();
                RouletteRuning = false;
                PlayerPrefs.SetInt("roulette_count", 0);
            }
            else
            {
                ResetRoulette();
                iTween.ValueTo(gameObject, iTween.Hash("from", 0,
             "to", 1,
             "time", ROULETTE_DURATION,
             "onupdate", "UpdateAlpha2",
             "EaseType", "linear"));
            }
        }
    }
    public void UpdateAlpha2(object obj)
    {
        float alpha = (float)obj;

        SpriteRouleteePanel.alpha = alpha;
        // Once the wheel is fully visible, the play sprite fades in and UpdatePlayAlpha1 clears
        // RouletteRuning at full opacity.
        if (SpriteRouleteePanel.alpha >= 1)
        {
            iTween.ValueTo(gameObject, iTween.Hash("from", 0,
           "to", 1,
           "time", BUTTON_DURATION,
           "onupdate", "UpdatePlayAlpha1",
           "EaseType", "linear"));
        }
    }

    public void ShowRounlettePlay()
    {
        iTween.ValueTo(gameObject, iTween.Hash("from", 0,
          "to", 1,
          "time", BUTTON_DURATION,
          "onupdate", "UpdatePlayAlpha1",
          "EaseType", "linear"));
    }

    public void UpdatePlayAlpha1(object obj)
    {
        float alpha = (float)obj;

        SpritePlay.alpha = alpha;
        if (SpritePlay.alpha >= 1)
        {
            RouletteRuning = false;           
        }
    }
    

    public void OnBack(GameObject obj)
    {

    }

    public void Close()
    {
        UIPanelManager.Instance.CloseUI(UIName);
    }

    private void onBack(GameObject obj)
    {
        Close();
    }

    /// <summary>
    /// Persists the new draw so Refresh restores the same wheel on the next enable.
    /// </summary>
    public void ResetRoulette()
    {
        ShowRouleteePanel();
        Reset();
        RandomRoulette();
        SaveRouleData();
    }

    void OnEnable()
    {
        Refresh();

        StartCoroutine(ShowWeekHero());
    }

    /// <summary>
    /// Runs while the static ShowWeekHeroRoutte is 0; it becomes 1 only when ShowWeekHero returns
    /// true, so otherwise the next enable tries again.
    /// </summary>
    public IEnumerator ShowWeekHero()
    {
        yield return new WaitForSeconds(0.5f);
        
        if (DriverManager.ShowWeekHeroRoutte == 0)
        {
            FMODAudioPlayer.SharedInstance().PlaySoundEffect("event:/SFX/UI/UI_Buy_Hero", false, false, false, 120);
            var data = ProxyManager.bagDataProxy.ShowWeekHero(1);
            if (data)
            {
                DriverManager.ShowWeekHeroRoutte = 1;
            }
        }
    }

    public void Refresh()
    {
        UpdateTip2Text();
        
        // While the countdown runs, only the tip changes and the wheel is left as is.
        if (!DriverManager.GetSingleton().CountDown.StopUpdate)
        {
            return;
        }
        
        ResetButtonPlay();
        // The saved string must hold at least one integer per slot, as each entry goes through
        // int.Parse and a template lookup.
        string str= PlayerPrefs.GetString("rouletteData", string.Empty);
        if (str == string.Empty)
        {
            ResetRoulette();
        }
        else
        {
            str = PlayerPrefs.GetString("rouletteData",string.Empty);
            string[] arr = str.Split(',');
         
            for (int i = 0; i < RouletteLists.Count; i++)
            {
                RouletteLists[i].SetRewardData(ProxyManager.lotteryProxy.GetTemplateById((int.Parse(arr[i]))));
            }
            Reset();
            ShowRouleteePanel();
        }
        
        CheckAdAvaliable();
    }

    public void ResetButtonPlay()
    {
        SpritePlay.alpha = 1;
    }
    
    /// <summary>
    /// Joins slot ItemIds with commas, no trailing one, e.g. ids 4, 9, 12 give "4,9,12", the form
    /// Refresh splits.
    /// </summary>
    public void SaveRouleData()
    {
        string str = string.Empty;

        for (int i = 0; i < RouletteLists.Count; i++)
        {
            str += RouletteLists[i].ItemId;
            if (i != RouletteLists.Count - 1)
            {
                str +=",";
            }
        }

        Debug.Log("STR:"+str);
        PlayerPrefs.SetString("rouletteData",str);
    }

    public void NoMoreAds()
    {
        LabelCountDown.gameObject.SetActive(false);
        DisableButtonAd();
    }


    /// <summary>
    /// Unless a spin runs: no ad count left shows the no-more-ads state and returns before the tip
    /// update; a stopped countdown shows the wheel, its play sprite dimmed when no RewardGold ad is
    /// available; a running countdown shows the countdown panel.
    /// </summary>
    public void CheckAdAvaliable()
    {
        if (RouletteRuning)
        {
            return;
        }
        PlayerData data = PlayerDataPrefs.GetSingleton().GetPlayerData();

        if (!data.IsAvaliableAdCount(WAY_OF_WATCH.None))
        {
            
            NoMoreAds();
            return;
        }
        else
        {
            if (DriverManager.GetSingleton().CountDown.StopUpdate)
            {
                    if (ProxyManager.playerDataProxy.IsActivateVIP())
                    {
                        ShowRouleteePanel();
                    }
                    else if (data.IsAdAvaliable(WAY_OF_WATCH.RewardGold, false))
                    {
                        ShowRouleteePanel();
                    }
                    else
                    {
                        DisableButtonAd();
                        ShowRouleteePanel();
                    }
            }
            else
            {
                DisableButtonAd();
                ShowTimeCountDownPanel();
            }
        }

        UpdateTip2Text();
    }

    public void ShowTimeCountDownPanel()
    {
        // Alpha is forced to 1 because the spin chain may have faded the wheel out.
        SpriteRouleteePanel.alpha = 1;
        SpriteRouleteePanel.spriteName = "Rotary_frame_time";
        
        SpriteRouleteeCountDownPanel.gameObject.SetActive(true);
        ButtonPlay.gameObject.SetActive(false);

        for (int i = 0; i < RouletteLists.Count; i++)
        {
            RouletteLists[i].Hide();
        }
    }

    public void ShowRouleteePanel()
    {
        SpriteRouleteePanel.spriteName = "Rotary_frame";
        
        SpriteRouleteeCountDownPanel.gameObject.SetActive(false);
        ButtonPlay.gameObject.SetActive(true);

        // Re-enables the play sprite's red channel, then dims it again when no RewardGold ad is
        // available.
        EnableButtonAd();
        
        PlayerData player = PlayerDataPrefs.GetSingleton().GetPlayerData();

        if (!player.IsAdAvaliable(WAY_OF_WATCH.RewardGold, false))
        {
            DisableButtonAd();
        }
    }

    public void ShowTimeCountDown()
    {
        LabelCountDown.gameObject.SetActive(true);
    }

    public void DisableButtonAd()
    {
        SpritePlay.red = 0;
    }

    public void EnableButtonAd()
    {
        SpritePlay.red = 255;
    }
}
