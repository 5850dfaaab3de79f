/*
 * Top-bar panel that shows gold, lives as a sprite bar, the main hero's icon and frame, and the
 * countdown to the next energy refill. Start subscribes to dispatcher messages that OnDestroy
 * removes, and runs UpdateRecoverEnergyTime once a second. That method recomputes the remaining
 * refill seconds from the stored consume time and posts UpdateEnergy. This panel handles that
 * message in UpdateEnergy, which redraws the lives and formats the countdown, then reposts it as
 * UpdateRecoverTime. The share button captures the screen into a texture shown on the panel and
 * saved as a PNG.
 */
using UnityEngine;
using System.Collections;
using System.Text;
using System;

public class UITitle : UIPanelBase
{
    public const string UIName = "UITitle";
    static UITitle _instance;
    /// <summary>
    /// Atlas sprite data read in Awake; its width is the size of one life pip and scales both bars.
    /// </summary>
    UISpriteData powerData;
    UISpriteData powerDataBottom;
    public UILabel timeLeft;
    public UIButton powerReveal;
    public UIButton sharebtn;
    public UILabel LabelExtraLife;
    public GameObject ButtonShopCoin;

    public UISprite mPower;
    public UISprite mPowerBottom;
    public UILabel gold;
    public UILabel money;
    public UIButton heanicon;
    public UISprite headiconBoard;
    public UITexture share;

    /// <summary>
    /// Reused for every countdown string, so formatting once a second does not create a new builder
    /// each time.
    /// </summary>
    StringBuilder TimeBuilder = new StringBuilder();  
    public override string GetUIName()
    {
        return UIName;
    }
    public static UITitle GetSingleton()
    {
        return _instance;
    }
    public static bool IsInitialized()
    {
        return _instance != null;
    }

    void Awake()
    {
        _instance = this;
        powerData = mPower.GetAtlasSprite();
        powerDataBottom = mPowerBottom.GetAtlasSprite();
    }

    public bool DailyRewardCountDownFlag = true;
    public bool GetCountDownFlag()
    {
        return DailyRewardCountDownFlag;
    }
    void Start()
    {
        MessageDispatcher.AddObserver(UpdateCost, RSMessageType.GoldOrMoneyChange);
        MessageDispatcher.AddObserver(UpdatePower, RSMessageType.PowerChange);
        MessageDispatcher.AddObserver(UpdateHero, RSMessageType.MainHeroChange);
        MessageDispatcher.AddObserverWithParam(UpdateEnergy, RSMessageType.UpdateEnergy);

        // Draws gold and the hero right away instead of waiting for the first change message.
        UpdateCost();
        UpdateHero();

        EventDelegate.Add(powerReveal.onClick, OnReveal);
        EventDelegate.Add(sharebtn.onClick, OnShare);

        TimeManager.GetSingleton().ResumeRecoverEnergyTime();

        UIEventListener.Get(ButtonShopCoin).onClick = OnClickShopCoin;
        // Invoked by name every second, starting at once; renaming the method would silently stop
        // the countdown.
        InvokeRepeating("UpdateRecoverEnergyTime", 0, 1);

        Reset();
    }

    public void OnClickShopCoin(GameObject obj)
    {
        // Presets the item the shop opens on before the shop is opened.
        UIShop.OpenTableItemId = 2;
        if (UIPanelManager.Instance.OpenUI("UIShop"))
        {
        }
    }

    public void UpdateRecoverEnergyTime()
    {
        // Nothing to count while lives are full.
        if (ProxyManager.playerDataProxy.PowerFull())
        {
            return;
        }
        long time = 0;
        long sec = Utility.GetCurrentLocalSecTime();
        PlayerData data = PlayerDataPrefs.GetSingleton().GetPlayerData();
        // Seconds since the last consume are taken from PowerReveal; for example, PowerReveal 600
        // with a consume 100 s ago leaves 500 s.
        if (sec >= data.ConsumeEnergyTime)
        {
            time = sec - data.ConsumeEnergyTime;
            data.RecoverEnergyTime = ProxyManager.dataConfigDataProxy.PowerReveal - time;
        }
        else
        {
            // Consume time lies ahead of now, so time is negative and the remainder is the
            // absolute value of PowerReveal plus that gap, for example 600 + (−50) gives 550.
            time = sec - data.ConsumeEnergyTime;
            data.RecoverEnergyTime = Math.Abs(ProxyManager.dataConfigDataProxy.PowerReveal + time);
        }
        MessageDispatcher.PostMessageWithParam(RSMessageType.UpdateEnergy, data.RecoverEnergyTime);
        // An expired wait is handed back to TimeManager; if lives are then full, the value is
        // posted again below.
        if (data.RecoverEnergyTime <= 0)
        {
            
            TimeManager.GetSingleton().ResumeRecoverEnergyTime();
        }
        if (ProxyManager.playerDataProxy.PowerFull())
        {
            MessageDispatcher.PostMessageWithParam(RSMessageType.UpdateEnergy, data.RecoverEnergyTime);
            return;
        }
    }

    public void Debug()
    {
    }

    void OnDestroy()
    {
        _instance = null;
        MessageDispatcher.RemoveObserver(UpdateCost, RSMessageType.GoldOrMoneyChange);
        MessageDispatcher.RemoveObserver(UpdatePower, RSMessageType.PowerChange);
        MessageDispatcher.RemoveObserver(UpdateHero, RSMessageType.MainHeroChange);
        MessageDispatcher.RemoveObserverWithParam(UpdateEnergy, RSMessageType.UpdateEnergy);
    }

    public void RefreshPower(int power)
    {
        // Clamps lives to MAX_LIVES for the bar width; with MAX_LIVES 5 and power 7, the bar draws
        // 5 pips and the label shows +2. The label reads mPlayer.power, not the argument.
        int temp = power > GameDefine.MAX_LIVES ? GameDefine.MAX_LIVES : power;
        mPower.SetDimensions(powerData.width * temp, powerData.height);
        // The background bar always spans MAX_LIVES pips, using the front sprite's width but its
        // own height.
        mPowerBottom.SetDimensions(GameDefine.MAX_LIVES * powerData.width, powerDataBottom.height);
        if (ProxyManager.playerDataProxy.mPlayer.power > GameDefine.MAX_LIVES)
        {
            if (LabelExtraLife != null)
            {
                LabelExtraLife.gameObject.SetActive(true);
                LabelExtraLife.text = "+" + (ProxyManager.playerDataProxy.mPlayer.power - GameDefine.MAX_LIVES);
            }
        }
        else
        {
            if (LabelExtraLife != null)
            {
                LabelExtraLife.text = "--";
            }
        }
    }
    public void Reset()
    {
        int power = ProxyManager.playerDataProxy.mPlayer.power;
        RefreshPower(power);
    }
    void UpdateCost()
    {
        gold.text = ProxyManager.playerDataProxy.mPlayer.gold.ToString();
    }
    void OnEnable()
    {
        Reset();
    }
    void OnClickHeadIcon()
    {
        UIPanelManager.Instance.OpenUI("UIPlayerInfo");
    }
    void UpdatePower()
    {
        Reset();
    }

    public void UpdateEnergy(object time)
    {
        Reset();
        // At or above the cap, the countdown shows dashes and stops, and the time argument is
        // ignored.
        if (ProxyManager.playerDataProxy.mPlayer.power >= GameDefine.MAX_LIVES)
        {
            timeLeft.text = "--:--:--";
            MessageDispatcher.PostMessageWithParam(RSMessageType.UpdateRecoverTime, "--:--:--");
            return;
        }
        TimeBuilder.Remove(0, TimeBuilder.Length);

        // The dispatcher parameter must be a boxed long, or this cast throws.
        long time_ = (long)time;
        int hour, min, sec;
        Utility.GetLocal24HR(time_, out hour, out min, out sec);
        // A zero reading shows the full PowerReveal interval instead of 00:00:00.
        if ((hour == 0) && (min == 0) && (sec == 0))
        {
            Utility.GetLocal24HR(ProxyManager.dataConfigDataProxy.PowerReveal, out hour, out min, out sec);
        }
        // Zero-pads each field to two digits, so 3 h 5 min 9 s becomes 03:05:09.
        if (hour < 10) TimeBuilder.Append("0");
        TimeBuilder.Append(hour).Append(":");
        if (min < 10) TimeBuilder.Append("0");
        TimeBuilder.Append(min).Append(":");
        if (sec < 10) TimeBuilder.Append("0");
        TimeBuilder.Append(sec);
        timeLeft.text = TimeBuilder.ToString();
        MessageDispatcher.PostMessageWithParam(RSMessageType.UpdateRecoverTime, TimeBuilder.ToString());
    }

    void UpdateHero()
    { 
        var hero = ProxyManager.heroGameDataProxy.GetMainHero();
        var heroTemplate = ProxyManager.heroDataProxy.GetTemplateById(hero.templateid);
        heanicon.GetComponent<UISprite>().spriteName = heroTemplate.NameIcon;

        
        // The frame sprite depends on star count; any other value keeps the frame already set.
        switch (hero.star)
        {
            case 2:
                headiconBoard.spriteName = "frame_avatar_town03";
                break;
            case 3:
                headiconBoard.spriteName = "frame_avatar_town02";
                break;
            case 4:
                headiconBoard.spriteName = "frame_avatar_town01";
                break;
            default:
                break;                
        }
    }

    void LateUpdate()
    {
    }

    void OnReveal()
    {
        // Opens the energy popup only when IsOpen reports the ADD_POWER event as open.
        if (!IsOpen(EVENT_ID.ADD_POWER))
        {
            return;
        }
        UIPanelManager.Instance.OpenUI("UIEnergy_potionPOP");
    }
    void OnShare()
    {
        StartCoroutine(Capture());
    }
    public IEnumerator Capture()
    {
        // Waits for the end of the frame so ReadPixels reads the finished frame.
        yield return new WaitForEndOfFrame();

        int width = Screen.width;
        int height = Screen.height;
        Texture2D tex = new Texture2D(width, height, TextureFormat.RGB24, false);
        // Read screen contents into the texture
        tex.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        share.mainTexture = tex;
        share.MarkAsChanged();
        // Encode texture into PNG
        byte[] imagebytes = tex.EncodeToPNG();
        // Compress runs after the PNG bytes are taken, so the saved file comes from the
        // uncompressed pixels.
        tex.Compress(false);
        // Each share overwrites the same file under persistentDataPath.
        System.IO.File.WriteAllBytes(Application.persistentDataPath + "/screencapture.png", imagebytes);
    }
}
