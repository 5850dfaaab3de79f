/*
 * Turns player input into hero attack and defence commands. Update reads the mouse buttons when
 * StateManager.useMouse is set, holding each press for a short delay. Otherwise it reads touches
 * by screen half. OnClickAttack and OnClickDefence pass guide-level checks, the IsAllowOperate
 * gate and ice-freeze tap counting. Only then do DoAttack or DoDefence try to set the hero state.
 * An accepted state change raises event_HeroOperate, which SetEventListener connects to
 * EnemyManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleController : UIPanelBase
{
    public delegate void OperateHandler(BeatType type, bool force);
    public event OperateHandler event_HeroOperate;

    public const string UIName = "UIBattleControl";
    static BattleController _instance = null;

    public UIButton btnAttack;
    public UIButton btnDefence;
	
	public UIButton btnBGM;
	public UIButton btnWAV;

    Vector3 point;

    /// <summary>
    /// The reload value for mDelayTime. At 60 fps (about 0.0167 s per frame), 0.02 counts down to
    /// zero on the second frame after a press.
    /// </summary>
    public float mDelayTimeCouter = 0.02f;
    /// <summary>
    /// Counts down only while a mouse press is pending; when it reaches zero the pending press
    /// fires.
    /// </summary>
    float mDelayTime = 0.02f;
    public bool HandOfGod = true;
    public bool GuideOfGod = false;

    /// <summary>
    /// Set by GetButtonDown in mouse mode and cleared by DoAttack, DoDefence or the timeout reset
    /// in Update.
    /// </summary>
    bool isAttackPressed;
    bool isDefencePressed;

    //////////////////////冰冻需求
    public int TouchScreenCount { get; set; }
    /// <summary>
    /// While true, IceFreezeRunning takes every press as a freeze-breaking tap.
    /// </summary>
    public bool IceFreezeVisible = false;
    /// <summary>
    /// Passed to the hero's SetState and cleared after each accepted attack or defence.
    /// </summary>
    public bool AllowActionBreak = false;
    /// <summary>
    /// Blocks only the single-tap path in touch mode; the hero's own DisableOperate is checked
    /// separately in IsAllowOperate.
    /// </summary>
    public bool DisableOperate = false;
    public int TouchScreenCountNeed = 10;

    public override string GetUIName()
    {
        return UIName;
    }

    public static BattleController GetSingleton()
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
    void OnDestroy()
    {
        _instance = null;

        event_HeroOperate = null;
    }
    void Start()
    {
        EventDelegate.Add(btnAttack.onClick, OnClickAttack);
        EventDelegate.Add(btnDefence.onClick, OnClickDefence);
        EventDelegate.Add(btnBGM.onClick, OnClickBGM);
        EventDelegate.Add(btnWAV.onClick, OnClickSFX);
    }

    // Update is called once per frame
    void Update()
    {
        // HandOfGod is forced back to true every frame while this debug flag is on.
        if (DebugInfoWindow.MoneyInBank)
        {
            HandOfGod = true;
        }

        if (ProxyManager.guideDataProxy == null)
        {
            return;
        }
       
        // While a guide runs, input is read only during the MonsterFirst guide.
        if (ProxyManager.guideDataProxy.running)
        {
            if (!ProxyManager.guideDataProxy.IsOnGuide(GuideBattle.MonsterFirst))
            {
                return;                
            }
        }

        if (StateManager.GetSingleton().useMouse)
        {
            // If OnClickAttack or OnClickDefence returned before DoAttack or DoDefence, mDelayTime
            // is still zero or less here. The inner block then reloads the timer and clears both
            // flags, so a blocked press does not fire again. Attack wins when both presses are
            // pending.
            if (mDelayTime > 0)
            {
                if (isAttackPressed || isDefencePressed)
                {
                    mDelayTime -= Time.deltaTime;
                    if (mDelayTime <= 0)
                    {
                        if (isAttackPressed)
                        {
                            OnClickAttack();
                        }
                        else if (isDefencePressed)
                        {
                            OnClickDefence();
                        }

                        if (mDelayTime <= 0)
                        {
                            mDelayTime = mDelayTimeCouter;
                            isAttackPressed = false;
                            isDefencePressed = false;
                        }
                    }
                }
            }

            // In mouse mode Fire2 is attack and Fire1 is defence; pressing one while the other is
            // pending calls OnClickAntiAttack.
            if (Input.GetButtonDown("Fire2"))
            {
                isAttackPressed = true;
                if (isDefencePressed) //同时按下
                {
                    OnClickAntiAttack();
                }
            }

            if (Input.GetButtonDown("Fire1"))
            {
                isDefencePressed = true;

                if (isAttackPressed) //同时按下
                {
                    OnClickAntiAttack();
                }
            }
        }
        else
        {
            if (Input.touchCount > 1)
            {
                // For example, on a 1080-pixel-wide screen, touches at x 200 and 900 sum to 1100,
                // which is at least 1080, so OnClickAntiAttack runs and the single-tap path is
                // skipped. Touches at 100 and 300 sum to 400 and fall through.
                if (Input.GetTouch(0).position.x + Input.GetTouch(1).position.x >= Screen.width)
                {
                    OnClickAntiAttack();
                    return;
                }
            }

            // Unity turns a touch into a simulated mouse press by default. On a 1080-pixel-wide
            // screen, a tap at x 540 defends and a tap at x 541 attacks.
            if (Input.GetButtonDown("Fire1"))
            {
                if (DisableOperate) return;
                else
                {
                    point = Input.mousePosition;

                    if (point.x <= Screen.width * 0.5)
                    {
                        OnClickDefence();
                    }
                    else
                    {
                        OnClickAttack();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Checks run in order and the first failing check returns false. Most failures write their
    /// reason to DebugInfoWindow.DebugString. In a guide level, input needs
    /// TriggerActionInGuideLevel to be set.
    /// </summary>
    public bool IsAllowOperate()
    {
        if (BattleManager.GetSingleton().Pause)
        {
            DebugInfoWindow.GetInstance().DebugString = "pause";                
            return false;
        }

        if (ProxyManager.cottageGameDataProxy.IsGuideLevel() && !UIGuideGamePlay.GetSingleton().TriggerActionInGuideLevel)
        {
            return false;
        }

        Hero hero = OperateManager.GetSingleton().GetHero();
        if (hero == null)
        {
            DebugInfoWindow.GetInstance().DebugString = "hero";
            return false;
        }

        if (hero.DisableOperate)
        {
            return false;
        }

        if (hero.IsAppearAction())
        {
            DebugInfoWindow.GetInstance().DebugString = "IsAppearAction";
            return false;
        }

        if (hero.mState.State == EnumActorState.LastOneHitEnd)
        {
            DebugInfoWindow.GetInstance().DebugString = "LastOneHitEnd";
            return false;
        }

        if (BattleManager.GetSingleton().GetBattleState() == BattleState.End)
        {
            DebugInfoWindow.GetInstance().DebugString = "End";
            return false;
        }
        if (BattleManager.GetSingleton().GetBattleState() == BattleState.Infinite)
        {
            if (BattleManager.GetSingleton().InfiniteCottageEnd)
            {
                DebugInfoWindow.GetInstance().DebugString = "InfiniteCottageEnd";
                return false;
            }
        }

        if (BattleManager.GetSingleton().CottageBattleState == BattleState.TD && 
            !TDActorManager.GetSingleton().TDStory.IsActorStoryComplete())
        {
            return false;
        }

        if (BattleManager.GetSingleton().LastOneHitSuccess)
        {
            DebugInfoWindow.GetInstance().DebugString = "LastOneHitSuccess";
            return false;
        }

        return true;              
    }

    /// <summary>
    /// Returns true for every press while the freeze is visible, so that press never becomes an
    /// attack or a defence. The first tap switches the default animation to freeze_break_idle. With
    /// TouchScreenCountNeed at 10, taps 1 to 10 play freeze_break. The 11th tap makes the count 11,
    /// which is greater than 10, so it plays freeze_broken and the sound, resets the count and
    /// hides the freeze.
    /// </summary>
    public bool IceFreezeRunning()
    {
        if(IceFreezeVisible)
        {
            this.TouchScreenCount++;
            if (TouchScreenCount == 1)
            {
                EffectManager.GetSingleton().FreezeEffect.mAnimation.SetDefaultAnimation("freeze_break_idle", true);
            }

            if (TouchScreenCount > TouchScreenCountNeed)
            {
                TouchScreenCount = 0;
                EffectManager.GetSingleton().FreezeEffect.SetState(EnumActorState.Action, EnumActorSubState.None, false, new object[] { "freeze_broken" });
                FMODAudioPlayer.SharedInstance().PlaySoundEffect(GameDefine.AUDIO_EVENT_ICE_DEFREEZE, false, false, false, 120);
                IceFreezeVisible = false;
            }
            else
            {
                EffectManager.GetSingleton().FreezeEffect.SetState(EnumActorState.Action, EnumActorSubState.None, false, new object[] { "freeze_break" });
            }

            return true;
        }

        return false;
    }

    public void OnClickAttack()
    {
        // 如果在按钮引导关卡中
        if (ProxyManager.cottageGameDataProxy.IsGuideLevel())
        {
            bool isAttackGuideTime = UIGuideGamePlay.GetSingleton().IsAttackGuide();

            if (UINpcTalking.GetSingleton().isActiveAndEnabled == true && isAttackGuideTime == false)
            {
                return;
            }

            if (isAttackGuideTime)
            {
                UIGuideGamePlay.GetSingleton().AttackGuide();
                return;
            }
        }

        if (!IsAllowOperate())
        {
            return;
        }       
        if (IceFreezeRunning())
        {
            return;
        }

        // An attack that gets past the checks ends the MonsterFirst guide; defence does not.
        if (ProxyManager.guideDataProxy.running)
        {
            if (ProxyManager.guideDataProxy.IsOnGuide(GuideBattle.MonsterFirst))
            {
                ProxyManager.guideDataProxy.EndGuide();
            }
        }

        DoAttack();
    }

    public void DoAttack()
    {
        // SetState reports whether the hero accepted the state, and the event is raised only when
        // it did.
        bool changeStateSuccess = OperateManager.GetSingleton().GetHero().SetState(EnumActorState.Attack, EnumActorSubState.None, AllowActionBreak, 0);
        if (changeStateSuccess)
        {
            event_HeroOperate(BeatType.Attack, false);
            AllowActionBreak = false;
        }

        // The timer and pending flag are reset whether or not the state change succeeded.
        mDelayTime = mDelayTimeCouter;
        isAttackPressed = false;
    }

    public void OnClickDefence()
    {
        // 如果在按钮引导关卡中
        if (ProxyManager.cottageGameDataProxy.IsGuideLevel())
        {
            bool isDefenceGuideTime = UIGuideGamePlay.GetSingleton().IsDefenceGuide();
            if (UINpcTalking.GetSingleton().isActiveAndEnabled == true && isDefenceGuideTime == false)
            {
                return;
            }
            //判断引导时机
            if (isDefenceGuideTime)
            {
                UIGuideGamePlay.GetSingleton().DefenceGuide();
                return;
            }
        }

        if (!IsAllowOperate())
        {
            return;
        }
        if (IceFreezeRunning())
        {
            return;
        }

        DoDefence();
    }

    /// <summary>
    /// Raises the event directly, without the permission checks or a hero state change.
    /// </summary>
    public void DoHeroOperate(BeatType type, bool force)
    {
        event_HeroOperate(type, force);
    }

    public void DoDefence()
    {
        bool changeStateSuccess = OperateManager.GetSingleton().GetHero().SetState(EnumActorState.Defence, EnumActorSubState.None, AllowActionBreak, 0);
        if (changeStateSuccess)
        {
            event_HeroOperate(BeatType.Defence, false);
            AllowActionBreak = false;
        }
        
        mDelayTime = mDelayTimeCouter;
        isDefencePressed = false;
    }

    void OnClickAntiAttack()
    {
    }

	void OnClickBGM()
	{
		AudioManager.GetSingleton().pauseBeat();
	}

	void OnClickSFX()
	{
		AudioManager.GetSingleton().SwitchBGM();
		AudioManager.GetSingleton().SwitchSFX();
	}

    /// <summary>
    /// Passing true twice adds the EnemyManager handler twice; passing false removes every
    /// subscriber, not only that handler.
    /// </summary>
    public void SetEventListener(bool set)
    {
        if (set)
        {
            event_HeroOperate += EnemyManager.GetSingleton().ProcessHeroOperate;
        }
        else
        {
            event_HeroOperate = null;
        }
    }
}
