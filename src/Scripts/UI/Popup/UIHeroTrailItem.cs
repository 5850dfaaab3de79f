/*
 * Shows one slot for the trial hero named by the first entry of TrailHeroConfig. Depending on
 * saved player data, the slot offers the hero, a free item, or a countdown with a use button.
 * Refresh decides the state from the trial flags and from whether the hero is owned, then calls
 * SwitchState. The HERO layout is applied before the USING or UNUSE overlay. Update re-polls ad
 * availability every half second and, during a trial, counts down to the saved end time. When the
 * countdown runs out it ends the trial and refreshes. OnClickUse and OnClickAd act on the same
 * HeroId that Refresh stores.
 */
using UnityEngine;
using System.Text;

public class UIHeroTrailItem : MonoBehaviour 
{
    /// <summary>
    /// Only the ITEM and HERO branches of SwitchState assign this field, so after USING or UNUSE it
    /// still reads HERO.
    /// </summary>
    public TRAIL_ITEM_STATE TrailItemState = TRAIL_ITEM_STATE.HERO;

    public UISprite SpriteItemPanel;
    public UILabel LabelTitle;
    public UISprite SpriteItemIcon;
    public UISprite SpriteEffect;
    public UISprite SpriteHeroIcon;
    public UILabel LabelDesc;

    public GameObject TrailPanelObj;

    public UILabel LabelTrailDuration;

    public UIButton ButonAdFreeCoin;
    public AdButtonState AdCoinButtonState;

    public int HeroId;

    public UIButton ButtonUse;
    
    /// <summary>
    /// Accumulates frame time so that RefreshAdItemAliable runs about twice a second rather than
    /// every frame.
    /// </summary>
    private float timeDetal = 0.0f;

    private long day;

    private long hour;

    private long minute;

    private long second;

    private long millisecond;

    /// <summary>
    /// Reused every frame to format the remaining trial time without allocating a new builder each
    /// time.
    /// </summary>
    public StringBuilder TimeBuilder = new System.Text.StringBuilder();

	void Start () 
    {
        Refresh();
        EventDelegate.Add(ButonAdFreeCoin.onClick, OnClickAd);
        EventDelegate.Add(ButtonUse.onClick, OnClickUse);
        MessageDispatcher.AddObserver(Refresh, RSMessageType.UpdateTrailItem);
	}

    void OnDestroy()
    {
        MessageDispatcher.RemoveObserver(Refresh, RSMessageType.UpdateTrailItem);
    }

    /// <summary>
    /// Toggles the ad button's enabled look according to whether a hero-trial ad can be shown,
    /// queried without the flag that OnClickAd-style checks pass.
    /// </summary>
    public void RefreshAdItemAliable()
    {
        PlayerData playerData = PlayerDataPrefs.GetSingleton().GetPlayerData();
        if (playerData.IsAdAvaliable(WAY_OF_WATCH.HeroTrail, false))
        {
            AdCoinButtonState.SetEnable();
        }
        else
        {
            AdCoinButtonState.SetDisable();
        }
    }

    public void ShowAd()
    {
        
    }

    /// <summary>
    /// ITEM and HERO set the title, description, icons and effect. USING and UNUSE only toggle the
    /// ad button, the trial panel and the use button, so they rely on an earlier HERO call for the
    /// rest of the layout.
    /// </summary>
    public void SwitchState(TRAIL_ITEM_STATE type, int heroid)
    {
        if (type == TRAIL_ITEM_STATE.ITEM)
        {
            TrailItemState = TRAIL_ITEM_STATE.ITEM;
            TrailPanelObj.gameObject.SetActive(false);
            ButonAdFreeCoin.gameObject.SetActive(true);
            LabelTitle.text = Utility.GetString(TEXT_DEFINES.ID.UI_text_140);
            SpriteItemIcon.spriteName = "icon_item_free";
            LabelDesc.text = Utility.GetString(TEXT_DEFINES.ID.UI_text_141);
            SpriteEffect.gameObject.SetActive(true);
            SpriteHeroIcon.gameObject.SetActive(false);
            SpriteItemIcon.gameObject.SetActive(true);
        }
        else if (type == TRAIL_ITEM_STATE.HERO)
        {
            TrailItemState = TRAIL_ITEM_STATE.HERO;
            ButonAdFreeCoin.gameObject.SetActive(true);
            TrailPanelObj.SetActive(false);
            SpriteEffect.gameObject.SetActive(false);
            SpriteItemIcon.gameObject.SetActive(false);

            UNetPkg.HeroTemplate template = ProxyManager.heroDataProxy.GetTemplateById(heroid);

            LabelTitle.text = Utility.GetString(TEXT_DEFINES.ID.GUI_text_224);
            LabelDesc.text = Utility.GetString(TEXT_DEFINES.ID.GUI_text_225);
            // Reads Icon from the template without a null check, so heroid must have a hero
            // template.
            SpriteHeroIcon.spriteName = template.Icon;
            SpriteHeroIcon.gameObject.SetActive(true);
        }
        else if (type == TRAIL_ITEM_STATE.USING)
        {
            ButonAdFreeCoin.gameObject.SetActive(false);
            TrailPanelObj.SetActive(true);
            ButtonUse.gameObject.SetActive(false);
        }
        else if (type == TRAIL_ITEM_STATE.UNUSE)
        {
            ButonAdFreeCoin.gameObject.SetActive(false);
            TrailPanelObj.SetActive(true);
            ButtonUse.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Index 0 of TrailHeroConfig is read as the hero id. An owned copy of that hero whose Trail is
    /// 0 clears the saved trial flag and end time, saves, and updates the altar before the state is
    /// chosen below.
    /// </summary>
    public void Refresh()
    {
        int heroId = ProxyManager.dataConfigDataProxy.TrailHeroConfig[0];
        int duration = ProxyManager.dataConfigDataProxy.TrailHeroConfig[1];
        HeroId = heroId;

        HeroData tryHero = ProxyManager.heroGameDataProxy.SearchHero(heroId);
        if (tryHero != null)
        {
            if (tryHero.Trail == 0)
            {
                PlayerDataPrefs.GetSingleton().GetPlayerData().TrailHero = false;
                PlayerDataPrefs.GetSingleton().GetPlayerData().TrailHeroDuration = 0;
                Utility.SaveData();
                UIHeroAltar.GetSingleton().SetUsedHero();
            }
        }

        // During a trial the slot shows USING when the main hero is the trial hero and UNUSE
        // otherwise, each on top of the HERO layout.
        if (PlayerDataPrefs.GetSingleton().GetPlayerData().TrailHero)
        {
            HeroData mainHero = ProxyManager.heroGameDataProxy.GetMainHero();
            SwitchState(TRAIL_ITEM_STATE.HERO, heroId);
            if (mainHero.templateid != heroId)
            {
                SwitchState(TRAIL_ITEM_STATE.UNUSE, heroId);
            }
            else
            {
                SwitchState(TRAIL_ITEM_STATE.USING, heroId);
            }
        }
        else
        {
            // Outside a trial, the free-item offer appears when Exist reports the hero with the
            // true flag; otherwise the hero offer is shown.
            if (ProxyManager.heroGameDataProxy.Exist(heroId, true))
            {
                SwitchState(TRAIL_ITEM_STATE.ITEM, heroId);
            }
            else
            {
                SwitchState(TRAIL_ITEM_STATE.HERO, heroId);
            }
        }
    }

    void Update()
    {
        timeDetal += Time.deltaTime;
        // The counter resets to zero rather than subtracting 0.5, so any time left over beyond the
        // threshold is dropped.
        if (timeDetal > 0.5f)
        {
            timeDetal = 0.0f;
            RefreshAdItemAliable();
        }

        if (PlayerDataPrefs.GetSingleton().GetPlayerData().TrailHero)
        {
            // TrailHeroDuration is compared with the current local time as an end moment, so the
            // result is the time left and goes zero or negative once the trial has expired.
            long remainTime = PlayerDataPrefs.GetSingleton().GetPlayerData().TrailHeroDuration - Utility.GetCurrentLocalTime();
            Utility.FormatTime(remainTime, out day, out hour, out minute, out second, out millisecond);
            Utility.FormatTimeBuilder(TimeBuilder, hour, minute, second);
            LabelTrailDuration.text = TimeBuilder.ToString();

            // Ends the trial through the hero proxy and then re-runs Refresh so that the slot
            // leaves the countdown state.
            if (remainTime <= 0)
            {
                ProxyManager.heroGameDataProxy.TrailOver();
                Refresh();
            }
        }
    }

    /// <summary>
    /// Refreshes the ad look and the slot state on every showing, since trial and ownership can
    /// change while the slot is hidden.
    /// </summary>
    void OnEnable()
    {
        RefreshAdItemAliable();
        Refresh();
    }

    /// <summary>
    /// Makes the trial hero the main hero, applies the HERO layout with the USING overlay directly
    /// instead of calling Refresh, and tells the altar.
    /// </summary>
    void OnClickUse()
    {
        FMODAudioPlayer.SharedInstance().PlaySoundEffect("event:/SFX/UI/UI_Click", false, false, false, 120f);
        HeroData heroData = ProxyManager.heroGameDataProxy.SearchHero(HeroId);
        ProxyManager.heroGameDataProxy.SetMainHero(heroData);
        SwitchState(TRAIL_ITEM_STATE.HERO, HeroId);
        SwitchState(TRAIL_ITEM_STATE.USING, HeroId);
        UIHeroAltar.GetSingleton().SetUsedHero();
    }

    /// <summary>
    /// Asks the player data to show the hero-trial rewarded ad; its result is not used here.
    /// </summary>
    void OnClickAd()
    {
        PlayerData playerData = PlayerDataPrefs.GetSingleton().GetPlayerData();
        if (playerData.ShowAdWithIncentivized(WAY_OF_WATCH.HeroTrail))
        {
        }
        // In the Windows editor the ad-finished handler is called directly, so the reward path
        // runs even though no ad network is present.
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            AdNetworksManager.GetSingleton().AdFinish(WAY_OF_WATCH.HeroTrail);
        }
    }
}
