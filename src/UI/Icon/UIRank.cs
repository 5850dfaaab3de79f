/*
 * Drives the ranking panel, where tab toggles pick the rank type and a switch button flips the
 * shared RankManager range between Friends and Global, then re-initializes the sub-view for that
 * type. Awake registers the instance as a static singleton, hooks the three buttons and subscribes
 * to the Facebook-login and range-change messages. OnDestroy unsubscribes from those messages. The
 * Facebook login button shows only while not logged in, and is hidden once the login message
 * arrives.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIRank : UIPanelBase
{
    public const string UIName = "UIRank";
    private static UIRank _instance;

    public UIButton btn_close;

    public UIButton btn_switch;             //消息列表切换按钮
    public UISprite spr_btnSwitch;          //按钮图片

	public UIRankHero uIRankHero;
    public UIRankStars uiRankStars;
    public UIRankHighestScore uIRankHighestScore;

    public UIButton ButtonFacebook;
	
	/// <summary>
	/// Set by the tab toggle callbacks and read by OnBtnSwitchClick to choose which sub-view to
	/// reload.
	/// </summary>
	private ERankType ranktype;

    public static UIRank GetSingleton()
    {
        return _instance;
    }

    public static bool IsInitialized()
    {
        return _instance != null;
    }

    public ERankType Ranktype
    {
        get
        {
            return ranktype;
        }
        set
        {
            ranktype = value;
        }
    }

    void Awake()
    {
        base.Awake();

        _instance = this;

        EventDelegate.Add(btn_close.onClick, OnBtnCloseClick);
        EventDelegate.Add(btn_switch.onClick, OnBtnSwitchClick);
        EventDelegate.Add(ButtonFacebook.onClick, OnBtnFacebookClick);

        // The range-change message keeps the switch sprite in step when the range is changed
        // elsewhere.
        MessageDispatcher.AddObserver(HiddleFbButton, RSMessageType.FBLogined);
        MessageDispatcher.AddObserver(SetBtnSwitchSprite, RSMessageType.ERankRangeTypeChange);
    }

    void OnDestroy()
    {
        MessageDispatcher.RemoveObserver(HiddleFbButton, RSMessageType.FBLogined);
        MessageDispatcher.RemoveObserver(SetBtnSwitchSprite, RSMessageType.ERankRangeTypeChange);
    }

    void OnEnable()
    {
        // Evaluated on every enable, so the button matches the login state at the moment the panel
        // is shown.
        ButtonFacebook.gameObject.SetActive(!SingletonMonoBehaviour<FaceBookManager>.Instance.IsLoggedIn());
    }

    public override string GetUIName()
    {
        return UIName;
    }

    private void OnBtnFacebookClick()
    {
        SingletonMonoBehaviour<FaceBookManager>.Instance.Login();
    }

    private void OnBtnSwitchClick()
    {
        // A range other than Friends or Global is left unchanged, but the sprite refresh and
        // reload below still run.
        if (SingletonMonoBehaviour<RankManager>.Instance.RankRangeType == ERankRangeType.Friends)
        {
            SingletonMonoBehaviour<RankManager>.Instance.RankRangeType = ERankRangeType.Global;
        }
        else if (SingletonMonoBehaviour<RankManager>.Instance.RankRangeType == ERankRangeType.Global)
        {
            SingletonMonoBehaviour<RankManager>.Instance.RankRangeType = ERankRangeType.Friends;
        }
        SetBtnSwitchSprite();

        // Reloads only the current tab's sub-view so it reflects the new range; a type matching no
        // case reaches the default branch, which only logs an error.
        switch(Ranktype)
        {
            case ERankType.Heros:
                ShowHeroesRank();
                break;
            case ERankType.HigestScore:
                ShowHighestScoreRank();
                break;
            case ERankType.Stars:
                ShowStarsRank();
                break;
            default:
                Debug.LogError("Ranktype.None!!!");
                break;
        }
    }

    /// <summary>
    /// Friends shows switch01 and Global shows switch02; any other range value leaves the sprite as
    /// it was.
    /// </summary>
    public void SetBtnSwitchSprite() 
    {
        if (SingletonMonoBehaviour<RankManager>.Instance.RankRangeType == ERankRangeType.Global)
        {
            btn_switch.normalSprite = "ranking_list_switch02";
        }
        else if (SingletonMonoBehaviour<RankManager>.Instance.RankRangeType == ERankRangeType.Friends)
        {
            btn_switch.normalSprite = "ranking_list_switch01";
        }
    }

	void ShowHeroesRank()
	{
		uIRankHero.Init();
	}

    void ShowStarsRank()
    {
        uiRankStars.Init();
    }

    void ShowHighestScoreRank()
    {
        uIRankHighestScore.Init();
    }

	/// <summary>
	/// NGUI sets UIToggle.current to the toggle raising the event; only its change to on sets the
	/// type, so the tab being switched off does not overwrite it.
	/// </summary>
	public void HeroRankToggle()
	{
        if (UIToggle.current.value)
        {
            ranktype = ERankType.Heros;
        }
	}

    public void StarsRankToggle()
    {
        if (UIToggle.current.value)
        {
            ranktype = ERankType.Stars;
        }
    }

	public void HightestScoreRankToggle()
	{
        if (UIToggle.current.value)
        {
            ranktype = ERankType.HigestScore;
        }
	}

    private void OnBtnCloseClick()
    {
        UIPanelManager.Instance.CloseUI(UIName);
    }

    private void HiddleFbButton()
    {
        ButtonFacebook.gameObject.SetActive(false);
    }

}
