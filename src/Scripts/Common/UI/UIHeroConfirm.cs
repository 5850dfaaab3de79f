/*
 * A hero confirmation dialog. SetHeroData stores the hero id, whether the hero is already in the
 * bag and a callback, then fills the icon and quality frame from the hero template. Awake
 * registers the singleton and wires the confirm button. On confirm the dialog closes, then either
 * shows a text alert that sets up the new hero through the shop proxy with HeroId, or shows the
 * hero-exists tip.
 */
using UnityEngine;
using UNetPkg;
using HotFix;

public class UIHeroConfirm : UIDialogBase
{
    public const string UIName = "UIHeroConfirm";

    public UISprite SpriteIcon;
    public UISprite SpriteQuality;
    public UILabel LabelText;

    public UIButton ButtonComfirm;

    public CallBack CallBack;

    public int HeroId;

    public bool ExistInBag;

    public override string GetUIName()
    {
        return UIName;
    }

    private static UIHeroConfirm _instance;

    public static UIHeroConfirm GetSingleton()
    {
        return _instance;
    }

    public static bool IsInitialized()
    {
        return _instance != null;
    }

    /// <summary>
    /// Must be called before the dialog is confirmed, since OnConfirm reads HeroId and ExistInBag.
    /// It also plays the click sound.
    /// </summary>
    public void SetHeroData(int heroid, bool existInBag, CallBack callBack)
    {
        if (this.CallBack != null)
        {
            this.CallBack = null;
        }
        this.CallBack = callBack;
        this.HeroId = heroid;
        this.ExistInBag = existInBag;

        FMODAudioPlayer.SharedInstance().PlaySoundEffect("event:/SFX/UI/UI_Click", false, false);

        HeroTemplate data = ProxyManager.heroDataProxy.GetTemplateById(heroid);

        SpriteIcon.spriteName = data.NameIcon;
        SpriteQuality.spriteName = GetSpriteNameByQuality(data.Star);
    }

    /// <summary>
    /// Maps star count to a frame name: 4 gives frame 01, 3 gives 02, 2 gives 03, and any other
    /// count gives an empty name.
    /// </summary>
    public string GetSpriteNameByQuality(int star)
    {
        switch (star)
        {
            case 4:
                return "frame_avatar_01";
            case 3:
                return "frame_avatar_02";
            case 2:
                return "frame_avatar_03";
            default:
                return string.Empty;
        }
    }

    void Awake()
    {
        base.Awake();
        _instance = this;

        EventDelegate.Add(ButtonComfirm.onClick, OnConfirm);
    }

    void OnDestroy()
    {
        _instance = null;
    }

    void Start()
    {
    }

    /// <summary>
    /// The dialog closes before the branch runs. The stored CallBack is not invoked here.
    /// </summary>
    void OnConfirm()
    {
        UIPanelManager.Instance.CloseUI(UIName);

        if (!ExistInBag)
        {
            //执行购买英雄的流程
            UIUtility.ShowTextAlert(TEXT_DEFINES.ID.IDC_setup_new_hero, ProxyManager.shopGameDataProxy.SetUpNewHeroDirectly, HeroId, true);

            FMODAudioPlayer.SharedInstance().PlaySoundEffect("event:/SFX/UI/UI_Buy_Hero", false, false);
        }
        else
        {
            ProxyManager.heroGameDataProxy.ShowHeroExistTip();
        }
    }
}
