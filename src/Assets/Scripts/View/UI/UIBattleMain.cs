/*
 * Battle-screen UI behaviours live here: pop-up judgement text and dropped item icons, reward and
 * talent icons, and the battle HUD panel that drives them. UIBattleMain holds a static instance
 * set in Awake and cleared in OnDestroy. Other code, including PopItem's item flight, reaches it
 * through GetSingleton. Its Start hooks the buttons and subscribes to gold, hurt and boss-arrow
 * messages, and OnDestroy unsubscribes them. Tutorial guides pause the battle when shown, and
 * OnClickGuide resumes it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using System.Collections.Generic;


/// <summary>
/// Shows one pop-up, either judgement text or an item icon that fades in place or drops and then
/// flies to the HUD avatar icon. isActivate marks the instance as in use, and MatchPoptype tells
/// whether it can serve a given kind of pop.
/// </summary>
public class PopItem : MonoBehaviour {

	public UILabel mPopText;
	public UISprite mPopitem;
	public UITweener mTweener;
	public UITweener mTweenerMove;
    public PopType mPopType;
	public bool isActivate = false;
	public System.Action mAction;
	/// <summary>
	/// ParseText sets this again on every PopText call. It picks the branch PopText takes, whether
	/// OnDestroy removes the PopHide observer, and whether LateUpdate runs the drop-and-fly logic.
	/// </summary>
	private PopStyle mPopStyle;
	private int mPopItemid;
	public ItemMover mover;
    /// <summary>
    /// Reset restores the label to these sizes after SetSize has changed it.
    /// </summary>
    public const int DEFAULT_FONT_SIZE = 120;
	public const int DEFAULT_ITEM_SIZE_W = 454;
	public const int DEFAULT_ITEM_SIZE_H = 120;

	private Transform mCachedTransform;
	public UITweener    TweenerAlpha;
	public TweenPosition    TweenerPosition;
	
	/// <summary>
	/// eventReceiver points the tweener at this object, so the method name later put in
	/// callWhenFinished resolves here. The transform must be cached before UpdateTweenPosition,
	/// which reads it.
	/// </summary>
	void Awake()
	{
		if (mTweener != null)
		{
			mTweener.eventReceiver = gameObject;
		}
		mCachedTransform = transform;
        UpdateTweenPosition();
	}

    /// <summary>
    /// Rebuilds the rise tween so it starts at the current local position and ends 80 units higher
    /// with the same x. For example, (10, 200) goes to (10, 280). It runs in Awake and in OnEnable,
    /// so a reused instance rises from wherever it was last placed.
    /// </summary>
    void UpdateTweenPosition()
    {
        if (TweenerPosition != null)
        {
            TweenerPosition.from.x = mCachedTransform.localPosition.x;
            TweenerPosition.from.y = mCachedTransform.localPosition.y;
            TweenerPosition.to.x = mCachedTransform.localPosition.x;
			TweenerPosition.to.y = mCachedTransform.localPosition.y + 80;
            TweenerPosition.ResetToBeginning();
            TweenerPosition.PlayForward();
        }
    }


	/// <summary>
	/// Only the Manual style registers for PopHide, so only that style needs removing here.
	/// </summary>
	void OnDestroy()
	{
		if (mPopStyle ==  PopStyle.Manual)
		{
			MessageDispatcher.RemoveObserver(Disappear,RSMessageType.PopHide);
		}
	}

	/// <summary>
	/// The order matters: the type is stored before ParseText, which derives mPopStyle from it, and
	/// the style branches below depend on that result. For Item pops, val is the item template id.
	/// </summary>
	public void PopText(PopType type,int val = 0,Actor act = null)
    {
		gameObject.SetActive(true);
        mPopitem.gameObject.SetActive(type == PopType.Item);
        mPopText.gameObject.SetActive(!(type == PopType.Item));
		mPopType = type;

        if (type == PopType.Item)
		{
			UNetPkg.ItemTemplate tplt = ProxyManager.itemProxy.GetTemplateById(val); 
            mPopitem.spriteName = tplt.Icon;
			mPopItemid = val;
		}
		ParseText();
		// Manual pops rewind and disable their fade and move tweens, so the text stays on screen
		// until a PopHide message calls Disappear. Disappear then sets callWhenFinished again.
		if (mPopStyle == PopStyle.Manual)
		{
			mTweener.ResetToBeginning();
			mTweenerMove.ResetToBeginning();
			mTweener.enabled = false;
			mTweenerMove.enabled = false;
			mover.enabled = false;
			MessageDispatcher.AddObserver(Disappear,RSMessageType.PopHide);
			mTweener.callWhenFinished = string.Empty;
		}
		else if (mPopStyle == PopStyle.Auto)
        {
			mover.enabled = false;
			Disappear();
		}
		else if (mPopStyle == PopStyle.ItemFly)
		{
			UNetPkg.ItemTemplate itemdata = ProxyManager.itemProxy.GetTemplateById(val);
			// Items of template Type 2 fade in place like Auto pops. Every other item first drops
			// and then flies to the avatar.
			if (itemdata.Type == 2)
			{
				mover.enabled = false;
				Disappear();
			}
			else
			{
				mover.enabled = true;
				
				mTweener.ResetToBeginning();
				mTweenerMove.ResetToBeginning();
				mTweener.enabled = false;
				mTweenerMove.enabled = false;
				
				PopCenter center = PopCenter.GetSingleton();
				// The drop runs toward the world y of the PopCenter ground. LateUpdate then steps
				// the mover each frame until it reports the drop is done.
				mover.DropStart(0,center.ground.position.y);
				mDropMoveStatus = DropMoveStatus.DropMoveStatus_Drop;
				
				myFlytime = 0;
			}
		}
		// This is set last, so Hide only acts on a pop that was fully started.
		isActivate = true;
	}
	
	/// <summary>
	/// DOTween calls this through OnComplete when the flight to the avatar ends.
	/// </summary>
	void OnTweenMoveEnd()
	{
		Hide();
	}
	
	/// <summary>
	/// Font size, width and height all take the same value, so the label becomes a square box.
	/// Reset undoes this.
	/// </summary>
	public void SetSize(int size)
	{
		mPopText.fontSize = size;
		mPopText.width = size;
		mPopText.height = size;
	}
	
	/// <summary>
	/// Nothing happens while the font size is still the default. Otherwise it restores width 454
	/// and a height equal to the default font size, 120.
	/// </summary>
	public void Reset()
	{
		if(mPopText.fontSize != DEFAULT_FONT_SIZE)
		{
			mPopText.fontSize = DEFAULT_FONT_SIZE;
			mPopText.width = DEFAULT_ITEM_SIZE_W;
			mPopText.height = DEFAULT_FONT_SIZE;
		}
    }
	
	void ParseText()
    {
		// Auto is the default, so any type without a case below keeps Auto and keeps whatever text
		// the label already had.
		mPopStyle = PopStyle.Auto;
		switch(mPopType)
        {
		case PopType.Attack:
			mPopText.text = ":hit";
			break;
		case PopType.Defence:
			mPopText.text = ":block";
			break;
        case PopType.Conter:
            mPopText.text = ":counter";
            break;
        case PopType.Perfect:
            mPopText.text = ":perfect";
            break;
        case PopType.Perfect2:
            mPopText.text = ":fucker";
            break;
        // Miss shows an empty label and stores Hide in mAction.
        case PopType.Miss:
            mPopText.text = string.Empty;
            mAction = Hide;
            break;
        case PopType.Good:
            mPopText.text = ":good";
            break;
        case PopType.Mute:
            mPopText.text = ":mute";
            mPopStyle = PopStyle.Manual;
            break;
        case PopType.Item:
            mPopStyle = PopStyle.ItemFly;
            break;
		}	
	}
	
	/// <summary>
	/// Disappear names this in callWhenFinished, so the fade tweener calls it when it finishes.
	/// </summary>
	void OnPopOver()
	{
        if (mPopType == PopType.Item) 
		{
        }
        Hide();
    }
 
    /// <summary>
    /// The isActivate guard makes repeated calls, such as one from the fade and one from the
    /// flight, harmless.
    /// </summary>
    public void Hide()
	{
		if (isActivate)
		{
			isActivate = false;
			gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Plays the fade and move tweens from the start, and OnPopOver hides the pop once the fade
	/// ends. The observer is removed every time, so a Manual pop reacts to only one PopHide
	/// message. Other styles run the removal without ever having registered.
	/// </summary>
	public void Disappear()
	{
		if (mTweener != null)
		{
			mTweener.eventReceiver = gameObject;
			mTweener.callWhenFinished = "OnPopOver";
			mTweener.ResetToBeginning();
			mTweener.Play();
			mTweenerMove.ResetToBeginning();
			mTweenerMove.Play();
        }
        MessageDispatcher.RemoveObserver(Disappear,RSMessageType.PopHide);
    }

	/// <summary>
	/// This is the drop-and-fly phase. PopText sets it to Drop, and LateUpdate moves it to
	/// Disappear once the mover stops.
	/// </summary>
	DropMoveStatus mDropMoveStatus;
	/// <summary>
	/// This holds the flight duration in seconds, computed in FlyToHero. LateUpdate lowers it by 20
	/// times deltaTime per frame and clamps it at 0.
	/// </summary>
	float myFlytime;
	/// <summary>
	/// The live DOTween flight. It stays non-null while the tween exists, so FlyToHero creates only
	/// one flight per drop.
	/// </summary>
	private DG.Tweening.Tweener mMoveTweener;

	/// <summary>
	/// This runs only for ItemFly pops, and nothing moves while there is no hero. In Drop,
	/// mover.UpdateMove returning false ends the drop and starts the flight. In Disappear,
	/// FlyToHero is called every frame but finds the tween already created.
	/// </summary>
	void LateUpdate()
	{
		if(mPopStyle != PopStyle.ItemFly)
		{
			return;
		}

		Hero mhero = OperateManager.GetSingleton().GetHero();
		if(mhero == null)
			return;

		switch(mDropMoveStatus)
		{
		case DropMoveStatus.DropMoveStatus_Drop:
			if(! mover.UpdateMove())
			{
				mDropMoveStatus = DropMoveStatus.DropMoveStatus_Disappear;
				FlyToHero();
			}
			break;
		case DropMoveStatus.DropMoveStatus_Disappear:
			myFlytime -= Time.deltaTime * 20;
			if (myFlytime < 0)
			{
				myFlytime = 0;
			}
			FlyToHero();
			break;
		}
	}

	public void FlyToHero()
	{
		Hero mhero = OperateManager.GetSingleton().GetHero();
		if(mhero == null)
			return;

		if(mMoveTweener == null)
		{
			// The duration equals the horizontal world distance between the avatar icon and the
			// item. For example, icon x -1.2 and item x 0.8 give a 2 second flight.
			myFlytime = Mathf.Abs(UIBattleMain.GetSingleton().icon.transform.position .x - mCachedTransform.position .x);
			
			mMoveTweener = mCachedTransform.DOMove(UIBattleMain.GetSingleton().icon.transform.position , myFlytime).SetEase(Ease.InOutCubic).OnComplete(OnTweenMoveEnd);
			// OnKill clears the reference when DOTween kills the tween, which it does after
			// completion by default. This lets a later drop create a new flight.
			mMoveTweener.OnKill(()=>{mMoveTweener = null; });
		}
		else
		{
		}

	}

		
	/// <summary>
	/// Unity runs Awake before OnEnable, so the cached transform is already set on the first
	/// enable.
	/// </summary>
	public void OnEnable()
	{
		UpdateTweenPosition();
    }

	/// <summary>
	/// An instance last used for an item matches only Item requests. A text instance matches any
	/// non-Item type, so one last used for Miss can serve Attack.
	/// </summary>
	public bool MatchPoptype(PopType _type)
	{
		switch (mPopType)
		{
		case PopType.Item:
			return _type == PopType.Item;
		default:
			return _type != PopType.Item;
		}
	}
}


/// <summary>
/// Shows one reward icon with its count. Clicking it shows the item's description text in a confirm
/// popup.
/// </summary>
public class RewardItem : MonoBehaviour {
    public int ItemId;
    public UISprite ItemIcon;
    public GameObject ObjectItem;
    public UILabel LabelCount;
    public System.Text.StringBuilder StrCount;
    public UITweener AppearTweener;
    void Awake()
    {
    }

    void Start()
    {
        // Assigning onClick replaces any listener already on ObjectItem rather than adding one.
        UIEventListener.Get(ObjectItem).onClick = OnClickInfo;
    }

    public void OnClickInfo(GameObject obj)
    {
        UNetPkg.ItemTemplate itemTemplate = ProxyManager.itemProxy.GetTemplateById(ItemId);
		FMODAudioPlayer.SharedInstance().PlaySoundEffect("event:/SFX/UI/UI_Click");
        // The template's Description is parsed as an integer text id. int.Parse throws if it is
        // not numeric.
        UIUtility.PopupConfirm(Utility.GetString ( (TEXT_DEFINES.ID)int.Parse(itemTemplate.Description)) , null, false);
    }

    /// <summary>
    /// The appear tween plays only when the object is not active in the hierarchy. An item that is
    /// already visible is not restarted.
    /// </summary>
    public void Open()
    {
        if(!gameObject.activeInHierarchy )
        {
            gameObject.SetActive(true);
            AppearTweener.ResetToBeginning();
            AppearTweener.PlayForward();
        }
    }

    /// <summary>
    /// The StringBuilder is created once and reused for every count. ItemId is stored even when no
    /// template is found, and then the icon and count keep their previous values.
    /// </summary>
    public void SetItem(int itemId, int count)
    {
        if(StrCount == null)
        {
            StrCount = new System.Text.StringBuilder();
        }
        ItemId = itemId;
        UNetPkg.ItemTemplate itemTemplate = ProxyManager.itemProxy.GetTemplateById(itemId);
        if(itemTemplate!=null)
        {
            ItemIcon.spriteName = itemTemplate.Icon;
            // The builder is cleared before appending, so the label shows only the new count.
            StrCount.Remove(0,StrCount.Length);
            StrCount.Append(count);
            LabelCount.text = StrCount.ToString();
        }
        
    }

    void OnDestroy()
    {
        StrCount = null;
    }

}

/// <summary>
/// Flashes the icon of a triggered talent, then hides itself one second later.
/// </summary>
public class TalentActiveItem : MonoBehaviour {
    public UISprite SpriteTalentIcon;
    public UITweener Tweener;
    public string TalentStrName;
    void Awake()
    {
    }

    public void Show(string iconName)
    {
        SpriteTalentIcon.spriteName = iconName;
        TalentStrName = iconName;
        Tweener.ResetToBeginning();
        Tweener.PlayForward();
        // StartCoroutine runs Hide up to its first yield at once, so TalentStrName is already
        // empty when Show returns. The object deactivates one scaled second later.
        StartCoroutine(Hide());
    }

    public IEnumerator Hide()
    {
        TalentStrName = string.Empty;
        yield return new WaitForSeconds( 1 );
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Deactivating the object also stops a pending Hide coroutine on it.
    /// </summary>
    public void HideImmediately()
    {
        gameObject.SetActive(false);
    }
}


/// <summary>
/// The in-battle HUD. It holds HP, gold, score, combo, start and boss animations, tutorial guides,
/// screen masks, the share capture and talent icons.
/// </summary>
public class UIBattleMain : UIPanelBase 
{
    public const string UIName = "UIBattle";

    static UIBattleMain _instance = null;

    public UIBeatpProgress mBeatProgress;
    public UISprite icon;
    public UISprite iconBoard;
    public UILabel mGold;
    public Animation mStartAnimation;
    public Animation mBossAppearAnimation;
    public UIButton btn_pause;
    public UISprite mMask;
    public GameObject mDark;
    public UITweener mDirty;

    public GameObject ObjRoot;
    public UIButton ButtonSkip;
    public UILabel score;
    public GameObject PanelCombo;
    public UILabel LabelComboNumber;
    public UITweener TweenComboNumber;

    public UISprite SpriteLeaf;
    public UITweener TweenLeaf;
    public UISprite SpriteInk;
    public UITweener TweenInk;

    public UITweener TweenerHp;
    public UITweener TweenerBossArrowHint;
    public GameObject PanelGuideAttack;
    public GameObject PanelGuideDefence;
    public GameObject PanelGuideAttackNewRhythm;
    public GameObject PanelGuideDefneceNewRhythm;
    public GameObject PanelGuideNoAttack;
    public UILabel LabelAttackNewRhythm;
    public UILabel LabelDefneceNewRhytm;
    public UILabel LabelNoAttack;
    public GameObject PanelArrowHint;
    public GameObject GuideBg;
    public UIButton ButtonShare;
    public ArrowItem ArrowHintItem;
    
    public UISprite mHp;
    /// <summary>
    /// The atlas data of the HP sprite, read in Start. Reset uses its width as the width of one HP
    /// point.
    /// </summary>
    private UISpriteData hpData;
    public UISprite mHpBottom;

    public List<TalentActiveItem> TalentActiveItems;
	public TweenAlpha hurt;

    public int a = 1;
	/// <summary>
	/// The page of the two-page guide for cottage 1004. 0 is the attack page and 1 is the defence
	/// page.
	/// </summary>
	public int CottageGuideIndex;

    public override string GetUIName()
    {
        return UIName;
    }

    public static UIBattleMain GetSingleton()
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
    }

    /// <summary>
    /// hpData must be read before Reset, because Reset sizes the HP background from it. The avatar
    /// frame is chosen by hero star: 2, 3 or 4 pick a frame, and any other value keeps the frame
    /// set on the prefab. isFirst makes the first Capture wait two extra frames.
    /// </summary>
    void Start()
    {
        EventDelegate.Add(btn_pause.onClick, OnClickPause);
        EventDelegate.Add(ButtonSkip.onClick, OnSkipTDStory);
        EventDelegate.Add(ButtonShare.onClick, OnClickShare);
        hpData = mHp.GetAtlasSprite();
		mDark.SetActive(false);
		MessageDispatcher.AddObserver(UpdateGold,RSMessageType.GoldOrMoneyChange);
		MessageDispatcher.AddObserver(ShowHurt,RSMessageType.ShowHurtAnimation);
		MessageDispatcher.AddObserver(HideHurt,RSMessageType.HideHurtAnimation);
        MessageDispatcher.AddObserverWithParam(UpdateBossArrowHint, RSMessageType.UpdateBossArrowHint);
        UIEventListener.Get(GuideBg).onClick = OnClickGuide;
        TweenerBossArrowHint.gameObject.SetActive(false);
		Reset();


        if (BattleManager.GetSingleton().CottageBattleState == BattleState.TD)
        {
            icon.spriteName = "Gramophone_avatar";
            iconBoard.spriteName = "frame_avatar_03";
        }
        else
        {
            HeroData heroData = ProxyManager.heroGameDataProxy.GetMainHero();
            UNetPkg.HeroTemplate template = ProxyManager.heroDataProxy.GetTemplateById(heroData.templateid);
            icon.spriteName = template.NameIcon;
            switch (heroData.star)
            {
                case 2:
                    iconBoard.spriteName = "frame_avatar_03";
                    break;
                case 3:
                   iconBoard.spriteName = "frame_avatar_02";
                    break;
                case 4:
                    iconBoard.spriteName = "frame_avatar_01";
                    break;
            }
        }
        
        UpdateGold();
        ShowCottageGuide();
        StartCoroutine(HideButtonSkip());
        isFirst = true;
    }

    /// <summary>
    /// The skip button is hidden 12 scaled seconds after Start, whatever state it is in.
    /// </summary>
    IEnumerator HideButtonSkip()
    {
        yield return new WaitForSeconds(12f); 
        ButtonSkip.gameObject.SetActive(false);
    }

	void OnDestroy()
	{
        _instance = null;
		MessageDispatcher.RemoveObserver(UpdateGold,RSMessageType.GoldOrMoneyChange);
		MessageDispatcher.RemoveObserver(ShowHurt,RSMessageType.ShowHurtAnimation);
		MessageDispatcher.RemoveObserver(HideHurt,RSMessageType.HideHurtAnimation);
        MessageDispatcher.RemoveObserverWithParam(UpdateBossArrowHint, RSMessageType.UpdateBossArrowHint);
    }

    /// <summary>
    /// The blink duration shrinks as the time-scale ratio grows. For example, a ratio of 2 gives
    /// 0.25 seconds.
    /// </summary>
    public void UpdateHPTweener()
    {
        if (TweenerHp.isActiveAndEnabled)
        {
            TweenerHp.duration = 0.5f / BattleManager.GetSingleton().GetTimeScaleRatio();
            Debug.Log("@@@@@@@@@@@@@@@@@@@duratioon:" + TweenerHp.duration);
        }
    }

	/// <summary>
	/// The HP bar's right anchor is set to hp divided by max HP. For example, 2 of 4 HP gives 0.5.
	/// At exactly 1 HP the bar blinks ping-pong; any other value plays the tween once in reverse
	/// from its end.
	/// </summary>
	public void RefreshHp(int hp)
	{
		mHp.rightAnchor.relative = (float)hp / BattleManager.GetSingleton().GetActorHp();
        if (hp == 1)
        {
            TweenerHp.style = UITweener.Style.PingPong;
            TweenerHp.ResetToBeginning();
            TweenerHp.duration = 0.5f / BattleManager.GetSingleton().GetTimeScaleRatio();
            TweenerHp.PlayForward();

        }
        else
        {
            TweenerHp.style = UITweener.Style.Once;
            TweenerHp.ResetToEnd();
            TweenerHp.PlayReverse();
        }
	}

    public bool IsShowGuide()
    {
        return GuideBg.activeInHierarchy;
    }

    /// <summary>
    /// Hides the guide panels and then, only on Normal difficulty, shows a guide for the listed
    /// cottage ids and pauses the battle. The battle stays paused until OnClickGuide resumes it.
    /// </summary>
    public void ShowCottageGuide()
    {
        int cottageID = ProxyManager.cottageGameDataProxy.CottageID;
        PanelGuideAttack.SetActive(false);
        PanelGuideDefence.SetActive(false);
        PanelGuideAttackNewRhythm.SetActive(false);
        PanelGuideDefneceNewRhythm.SetActive(false);
        PanelArrowHint.SetActive(false);
        GuideBg.SetActive(false);

        if (BattleManager.DifficultyMode == DIFFICULTY_MODE.Normal)
        {
            if (cottageID == 1001)
            {
                BattleManager.GetSingleton().PauseBattle();
                GuideBg.SetActive(true);
                PanelGuideAttack.SetActive(true);
                ArrowHintItem.Run(2f);
            }
            else if (cottageID == 1002)
            {
                BattleManager.GetSingleton().PauseBattle();
                GuideBg.SetActive(true);
                PanelGuideDefence.SetActive(true);
                PanelArrowHint.SetActive(true);
                ArrowHintItem.Run(2f);
            }
            else if (cottageID == 1004)
            {
                CottageGuideIndex = 0;
                BattleManager.GetSingleton().PauseBattle();
                GuideBg.SetActive(true);
                PanelGuideAttackNewRhythm.SetActive(true);
                LabelAttackNewRhythm.text = Utility.GetString(TEXT_DEFINES.ID.describe_12);
                PanelArrowHint.SetActive(true);
                ArrowHintItem.Run(2f);
            }
            else if (cottageID == 5002)
            {
                CottageGuideIndex = 0;
                BattleManager.GetSingleton().PauseBattle();
                GuideBg.SetActive(true);
                PanelGuideNoAttack.SetActive(true);
                LabelNoAttack.text = Utility.GetString(TEXT_DEFINES.ID.describe_50);
                PanelArrowHint.SetActive(true);
                ArrowHintItem.Run(2f);
            }
            else if (cottageID == 99992)
            {
                // PlayerPrefs.GetInt returns 0 when the key is missing, so this guide shows once
                // per device, and the flag is written before it is shown.
                int recordXmasHelp = PlayerPrefs.GetInt("XmasHelp");
                if (recordXmasHelp == 0)
                {
                    PlayerPrefs.SetInt("XmasHelp", 1);
                    CottageGuideIndex = 0;
                    BattleManager.GetSingleton().PauseBattle();
                    GuideBg.SetActive(true);
                    PanelGuideNoAttack.SetActive(true);
                    LabelNoAttack.text = Utility.GetString(TEXT_DEFINES.ID.describe_50);
                    PanelArrowHint.SetActive(true);
                    ArrowHintItem.Run(2f);
                }
            }
        }

    }

    /// <summary>
    /// Shows the arrow hint after the given number of scaled seconds.
    /// </summary>
    public IEnumerator ShowArrowHint(float duration)
    {
        yield return new WaitForSeconds(duration);
        PanelArrowHint.SetActive(true);
    }

    /// <summary>
    /// Uses the first talent item that is not active and enabled. When every item is in use, the
    /// talent is not shown.
    /// </summary>
    public void TalentActive(string name)
    {
        int index = -1;
        for (int i = 0; i < TalentActiveItems.Count; i++)
        {
            TalentActiveItem item = TalentActiveItems[i];
            if (!item.isActiveAndEnabled)
            {
                index = i;
                item.gameObject.SetActive(true);
                item.Show(name);
                break;
            }
        }
        if (index == -1)
        {
            return;
        }
    }
    /// <summary>
    /// Shows GoldCountInGame divided by 100.
    /// </summary>
    void UpdateGold()
    {
        mGold.text = (BattleManager.GetSingleton().GoldCountInGame / 100).ToString();
    }

    /// <summary>
    /// The HP background is one sprite width per HP point, so a 30 px sprite with 3 HP gives a 90
    /// px bar. RefreshHp then fills it to full.
    /// </summary>
    public void Reset()
    {
        int heroHP = BattleManager.GetSingleton().GetActorHp();
        mHpBottom.SetDimensions( hpData.width * heroHP , hpData.height);
        if (BattleManager.GetSingleton().CottageBattleState == BattleState.TD)
        {
            mHp.spriteName = "gramophone_life";
        }
        else
        {
            mHp.spriteName = "life";
        }

        RefreshHp(heroHP);
    }

    /// <summary>
    /// Refreshes gold, HP and the score, which is the hero's points divided by 100, for a restarted
    /// battle.
    /// </summary>
    public void ReStart(Hero hero)
    {
        UpdateGold();
        Reset();
        GetSingleton().score.text = (hero.GetBattleData().point /100).ToString();
    }

    public void CreateNewBeat(Monster monster, float time)
    {
        mBeatProgress.CreateBeatItem(monster, time);
    }

	#region 连击动画
    public void ShowComboAnimation(int combo)
    {
        PanelCombo.SetActive(true);
        LabelComboNumber.text = combo.ToString();
        TweenComboNumber.ResetToBeginning();
        TweenComboNumber.PlayForward();
    }

    public void HideComboAnimation()
    {
        PanelCombo.SetActive(false);
    }
	#endregion
	#region 开始播片
    //开始播片
    public void ShowBattleStartAnim()
    {
        mStartAnimation.gameObject.SetActive(true);
        EventDelegate.Add(ActiveAnimation.Play(mStartAnimation, AnimationOrTween.Direction.Forward).onFinished, OnStartAnimOnver);
    }

    public void ShowBattleBossAppearAnim()
    {
        mBossAppearAnimation.gameObject.SetActive(true);
        EventDelegate.Add(ActiveAnimation.Play(mBossAppearAnimation, AnimationOrTween.Direction.Forward).onFinished, OnBossAnimOnver);
    }

    public void OnStartAnimOnver()
    {
        mStartAnimation.gameObject.SetActive(false);
        BattleManager.GetSingleton().SetBattleState(BattleManager.GetSingleton().CottageBattleState);
        if(ProxyManager.cottageGameDataProxy.CottageID >0)
        {
        }
    }

    /// <summary>
    /// The skip button is shown only in TD battles whose cottage already has a high score above 0
    /// on the current difficulty.
    /// </summary>
    void ShowTDStorySkip()
    {
        ButtonSkip.gameObject.SetActive(false);
        if (BattleManager.GetSingleton().CottageBattleState == BattleState.TD)
        {
            CottageData cottageData = ProxyManager.cottageGameDataProxy.GetCottageData( BattleManager.DifficultyMode );
            if (cottageData.highScore > 0)
            {
                ButtonSkip.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Called when the boss animation finishes. It hides the animation and puts the battle into the
    /// Boss state.
    /// </summary>
    void OnBossAnimOnver()
    {
        mBossAppearAnimation.gameObject.SetActive(false);
        BattleManager.GetSingleton().SetBattleState(BattleState.Boss);
    }
	#endregion


    public void ClearBeat()
    {
        mBeatProgress.Clear();
    }

    /// <summary>
    /// Clicks are ignored while the arrow hint is inactive. For cottage 1004, the first click
    /// switches to the defence page and reruns the arrow. Any later click, or any click for another
    /// cottage, closes every guide panel and resumes the battle.
    /// </summary>
    public void OnClickGuide(GameObject obj)
    {
        if (!PanelArrowHint.activeInHierarchy)
            return;
        int cottageID = ProxyManager.cottageGameDataProxy.CottageID;
		if (cottageID == 1004 && CottageGuideIndex== 0)
        {
            PanelArrowHint.SetActive(false);
            PanelGuideDefneceNewRhythm.SetActive(true);
            PanelGuideAttackNewRhythm.SetActive(false);
            LabelDefneceNewRhytm.text = Utility.GetString(TEXT_DEFINES.ID.describe_12);
            CottageGuideIndex = 1;
            ArrowHintItem.Run(2f);
            return;
        }
        PanelArrowHint.SetActive(false);
        GuideBg.SetActive(false);
        PanelGuideAttack.SetActive(false);
        PanelGuideDefence.SetActive(false);
        PanelGuideDefneceNewRhythm.SetActive(false);
        PanelGuideAttackNewRhythm.SetActive(false);
        PanelGuideNoAttack.SetActive(false);
        BattleManager.GetSingleton().ResumeBattle();

    }

    /// <summary>
    /// On a guide level the pause button does nothing until the player's GuideCottageOnce flag is
    /// set.
    /// </summary>
    public void OnClickPause()
    {
        if (ProxyManager.cottageGameDataProxy.IsGuideLevel() && !PlayerDataPrefs.GetSingleton().GetPlayerData().GuideCottageOnce)
            return;
        BattleManager.GetSingleton().PauseAndShowUI();
    }

    public void HideCapture()
    {
        ButtonShare.gameObject.SetActive(false);
    }

    public void HidePauseButton()
    {
        btn_pause.gameObject.SetActive(false);
    }

    public void ShowPauseButton()
    {
        btn_pause.gameObject.SetActive(true);
    }

    void OnSkipTDStory()
    {
        ButtonSkip.gameObject.SetActive(false);
        TDActorManager.GetSingleton().TDStory.SkipTDActor();

   
    }

    /// <summary>
    /// Ignored while time is already stopped or the battle has ended. Otherwise it hides the pause
    /// and share buttons, pauses audio and time, and starts Capture. ShowElementForGame is
    /// registered to bring the buttons back when UICapture already exists.
    /// </summary>
    void OnClickShare()
    {
        if (Time.timeScale == 0)
        {
            return;
        }
        if (BattleManager.GetSingleton().GetBattleState() == BattleState.End)
        {
            return;
        }
        UIPanelManager.Instance.PreloadUI("UICapture");

        
        this.HideElementForCapture();
        if (UICapture.IsInitialized())
        {
            UICapture.GetSingleton().SetDelegate(CAPTURE_TYPE.InGame, null, ShowElementForGame);
        }
        FMODAudioPlayer.SharedInstance().PauseAllAudioEffect();
        FMODAudioPlayer.SharedInstance().PauseBackgroundMusic();
        Time.timeScale = 0;
        StartCoroutine(Capture());
    }
    private bool isFirst;
    //截图
    public IEnumerator Capture()
    {
        yield return StartCoroutine( DriverManager.GetSingleton().CaptureShareInfofScreenShotTexture() );
        UIPanelManager.Instance.OpenUI("UICapture");
        UICapture.GetSingleton().ShowShareInfoObj();
        UICapture.GetSingleton().SetShareInfofScreenShotTexture(DriverManager.GetSingleton().tex);
        if (isFirst )
        {
            yield return 0;
            yield return 0;
            isFirst = false;
        }
        yield return StartCoroutine( DriverManager.GetSingleton().CaptureDisplayPanelScreenShotTexture());
    }

    /// <summary>
    /// Waits frame by frame until the scaled deltaTime added up reaches the duration.
    /// </summary>
    IEnumerator Wait(float _duration)
    {
        float t = 0;
        while (t < _duration)
        {
            yield return 0;
            t += Time.deltaTime;
        }

    }
    //截图前隐藏 UI 元素
    public void HideElementForCapture()
    {
        btn_pause.gameObject.SetActive(false);
        ButtonShare.gameObject.SetActive(false);
    }

    /// <summary>
    /// Restores the pause and share buttons and starts the capture panel's countdown.
    /// </summary>
    public void ShowElementForGame()
    {
        btn_pause.gameObject.SetActive(true);
        UICapture.GetSingleton().PlayCountDown();
        btn_pause.gameObject.SetActive(true);
        ButtonShare.gameObject.SetActive(true);
    }
	#region 遮罩层

    /// <summary>
    /// Sets the mask sprite but leaves it hidden. ActivateMask shows it.
    /// </summary>
    public void SetMask(string name)
    { 
        if(mMask != null)
        {
            mMask.spriteName = name;
			ActivateMask(false);
        }
    }

    public void ActivateMask(bool activate)
    {
		mMask.gameObject.SetActive(activate);
    }

    public const float SCALE_INK = 14f;
    public const float SCALE_LEAF = 21f;
    public void ShowMaskType(MASK_TYPE type)
    {
        switch (type)
        {
            case MASK_TYPE.INK:
                FMODAudioPlayer.SharedInstance().PlaySoundEffect("event:/SFX/Monster/Boss_1/Boss_1_ink_screen");
                StartCoroutine(PlayLeafAnimaion(SpriteInk, TweenInk, SCALE_INK));
                break;
            case MASK_TYPE.LEAF:
                StartCoroutine(PlayLeafAnimaion(SpriteLeaf, TweenLeaf, SCALE_LEAF));
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Does nothing if the sprite is already showing. Otherwise it grows the tween object linearly
    /// to the given scale over 1 second, holds for 11 scaled seconds, and plays the tween for 1
    /// second. It then resets alpha to 1 and scale to 1 and deactivates the tween object.
    /// </summary>
    public IEnumerator PlayLeafAnimaion(UISprite sprite, UITweener tween, float scale)
    {
        if (sprite.isActiveAndEnabled)
            yield break;

        sprite.gameObject.SetActive(true);
        iTween.ScaleTo(tween.gameObject, iTween.Hash("scale", new Vector3(scale, scale, 1), "time", 1, "EaseType", "linear"));
        yield return new WaitForSeconds(11);
        tween.ResetToBeginning();
        tween.PlayForward();
        yield return new WaitForSeconds(1);
        sprite.alpha = 1.0f;
        tween.transform.localScale = new Vector3(1, 1, 1);
        tween.gameObject.SetActive(false);
        yield break;
    }

	#endregion
	/// <summary>
	/// On a guide level the share button is hidden, and the pause button shows only after
	/// GuideCottageOnce is set. The skip button check runs on every enable.
	/// </summary>
	void OnEnable()
	{
        if (ProxyManager.cottageGameDataProxy.IsGuideLevel())
        {
            ButtonShare.gameObject.SetActive(false);
            btn_pause.gameObject.SetActive(PlayerDataPrefs.GetSingleton().GetPlayerData().GuideCottageOnce);
        }
            ShowTDStorySkip();
    }

	/// <summary>
	/// The hurt overlay is restarted from the beginning each time a ShowHurtAnimation message
	/// arrives.
	/// </summary>
	public void ShowHurt()
	{
		hurt.gameObject.SetActive (true);
		hurt.ResetToBeginning ();
		hurt.PlayForward ();
	}

	void OnHurtOver(){
		hurt.gameObject.SetActive (false);
	}

	public void HideHurt()
	{
		hurt.gameObject.SetActive (false);
	}

    /// <summary>
    /// The message parameter must be a boxed bool, and the cast throws for anything else. True
    /// restarts the hint tween; false hides it.
    /// </summary>
    public void UpdateBossArrowHint(object param)
    {
        bool show = (bool)param;
        if (show)
        {
            TweenerBossArrowHint.gameObject.SetActive(true);
            TweenerBossArrowHint.ResetToBeginning();
            TweenerBossArrowHint.PlayForward();
        }
        else
        {
            TweenerBossArrowHint.gameObject.SetActive(false);
        }
    }

}
