/*
 * Daily login reward popup that maps each slot of the player's loginReward array onto a UIReward
 * widget and manages the ad button that doubles the reward. Every enable refreshes the slots,
 * re-checks the ad button and starts a delayed week-hero check. Update re-checks ad availability
 * every half second, and an Update7DaysReward message triggers a refresh.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UNetPkg;
public class UI7DayReward : UIPanelBase {
          public const string UIName = "UIPopup_dailybonus";
	public UIButton back;
	public UIButton PlayAd;
	public List<UIReward> loginreward;
	public GameObject BackDark;
	public UIGrid Grid;
	public GameObject AdPanel;
	public UIScrollView ScrollView;
	public AdButtonState FreeAdButtonState;
	public static UI7DayReward _instance = null;
	float timeDelta = 0.0f;
	public static UI7DayReward GetSingleton()
	{
		return _instance;
	}
	public static bool IsInitialized()
	{
		return _instance != null;
	}
	void Awake() {
		_instance = this;
	}
	public override string GetUIName() 
	{
		return UIName;
	}
	
	void OnDestroy() {
        MessageDispatcher.RemoveObserver(Refresh, RSMessageType.Update7DaysReward);
	}
	public void UpdateLoginReward(){
		Refresh();
		UpdateAdAvaliable();
	}
	void Start () {
		EventDelegate.Add(back.onClick, onClose);
		EventDelegate.Add(PlayAd.onClick, OnPlayAd);
		UIEventListener.Get(BackDark).onClick = onBack;
		MessageDispatcher.AddObserver(Refresh, RSMessageType.Update7DaysReward);
		UpdateAdAvaliable();
	}
	
	void onBack(GameObject obj)
	{
		Close();
	}
	void onClose()
	{
		Close();
	}
	void Close()
	{
		// Closing always clears the town's scroll-guide flag before the panel is closed.
		UITown.GetSingleton().CheckScrollGuideFlag = false;
		UIPanelManager.Instance.CloseUI(UIName);
	}
	void OnEnable()
	{
		Refresh();
		UpdateLoginReward();
		StartCoroutine(ShowWeekHero());
	}

    public IEnumerator ShowWeekHero()
    {
        // After a half-second delay, the sound plays only while DriverManager.ShowWeekHero is 0.
        // The flag becomes 1 only when ShowWeekHero(0) returns true, so a false result lets the
        // check run again on the next enable.
        yield return new WaitForSeconds(0.5f);
        if (0 == DriverManager.ShowWeekHero)
        {

			FMODAudioPlayer.SharedInstance().PlaySoundEffect("event:/SFX/UI/UI_Buy_Hero", false, false, false, 120f);
            if (ProxyManager.bagDataProxy.ShowWeekHero(0))
            {
                DriverManager.ShowWeekHero = 1;
            }
        }
    }

	void Update () 
	{
		// Time accumulates across frames, so at 60 fps about 30 frames pass between availability
		// checks.
		timeDelta += Time.deltaTime;
		if (timeDelta >= 0.5f)
		{
			timeDelta = 0;
			UpdateAdAvaliable();
		}
	}

	/// <summary>
	/// The button is disabled when no slot is FREE or no ad count is left. Otherwise it is enabled
	/// only when the DoubleDailyReward ad is available.
	/// </summary>
	public void UpdateAdAvaliable()
	{
		PlayerData pData = PlayerDataPrefs.GetSingleton().GetPlayerData();
		if(IsGetAllReward()){
			FreeAdButtonState.SetDisable();
			return;
		}

		if(!pData.IsAvaliableAdCount(WAY_OF_WATCH.None))
		{
			FreeAdButtonState.SetDisable();
			return;
		}
		else 
		{
    		if (pData.IsAdAvaliable(WAY_OF_WATCH.DoubleDailyReward, false))
    		{
				FreeAdButtonState.SetEnable();
    		}
    		else
    		{
				FreeAdButtonState.SetDisable();
    		}
		}
	}
	void Refresh()
	{
		// Login reward state is checked before it is read, so the slots reflect the latest values.
		ProxyManager.playerDataProxy.CheckStartLoginReward();
		
		PlayerData player = PlayerDataPrefs.GetSingleton().GetPlayerData();
		int[] playerreward = PlayerDataPrefs.GetSingleton().GetPlayerData().loginReward;
		for(int i = 0; i < loginreward.Count; i++)
		{
			// The player's loginReward array must have at least as many entries as there are slot
			// widgets. A FREE slot shows state 1 after the daily ad was watched and 0 otherwise.
			// Any state other than FREE or ALREADY_GOT leaves the widget as it is.
			int state = playerreward[i];
			if (state == (int)RewardStatus.FREE)
			{
				loginreward[i].SetState(player.WatchedDailyRewardAd == 1 ? 1 : 0);
			}
			else if(state == (int)RewardStatus.ALREADY_GOT)
			{
				loginreward[i].SetState((int)RewardStatus.ALREADY_GOT);
			}
		}
	}
	public bool IsGetAllReward(){
		PlayerData pData = PlayerDataPrefs.GetSingleton().GetPlayerData();
		bool isGetAll = true;
		for(int i=0;i<GameDefine.DAILY_REWARD_COUNT;i++){
			if(pData.loginReward[i]==(int)RewardStatus.FREE){
				isGetAll = false;
				break;
			}
		}
		return isGetAll;
	}
	public void OnPlayAd(){
		PlayerData pData = PlayerDataPrefs.GetSingleton().GetPlayerData();
		if(IsGetAllReward()){
			Utility.ShowPopMessage(TEXT_DEFINES.ID.UI_text_216);
			return;
		}
		pData.ShowAdWithIncentivized(WAY_OF_WATCH.DoubleDailyReward);

        // The editor shows no real ad, so finishing the DoubleDailyReward ad is simulated right
        // away.
        if (Application.isEditor)
        {
            AdNetworksManager.GetSingleton().AdFinish(WAY_OF_WATCH.DoubleDailyReward);
        }
	}
}
