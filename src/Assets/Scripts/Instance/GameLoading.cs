/*
 * Coroutine that moves the game into the home town. It clears the UI, additively loads the Battle
 * scene, waits for the HomeTown scene, preloads and opens the town panels, and sets up the camera,
 * hero and NPCs. After a return from a level it reopens the map or a popup chosen by
 * BattleManager.BackType. Depending on the saved guide step, it then either restarts the tutorial
 * or runs the normal session checks: daily ad fetch, trial hero expiry, VIP request, new-version
 * prompt and the login event. Panels such as UIMap are opened or preloaded before their singletons
 * are used further down.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using PBMessage;

public class GameLoading : BasicLoading
{
	public GameLoading() {
	}

	public override IEnumerator LoadResource () {


		// Every panel is removed first, so the panels opened below start fresh.
		UIPanelManager.Instance.RemoveAllUI();
			
        if (BeatManager.IsInitialized())
        {
            BeatManager.GetSingleton().StartBeatMusic(false);
        }

		// Yielding the AsyncOperation suspends the coroutine until the additive load completes.
		AsyncOperation scenseLoad = Application.LoadLevelAdditiveAsync("Battle");
		yield return scenseLoad;

        // Waits for the nested HomeTown loading coroutine to finish before continuing.
        yield return StartCoroutine(ScenseManager.GetSingleton().LoadScense("HomeTown"));
        if(ScenseManager.GetSingleton().BackToHomeTownFlag)
        {
            FMODAudioPlayer.SharedInstance().PlayBackgroundMusic("event:/Music/hometown");
        }

		BuildingManager.GetSingleton().Clear();

		UIPanelManager.Instance.PreloadUI("UIMap");
		UIPanelManager.Instance.PreloadUI("UIPopup_advertisement");
		UIPanelManager.Instance.PreloadUI("UIPopup_vip");
        UIPanelManager.Instance.PreloadUI("UIShop");
		UIPanelManager.Instance.PreloadUI("UIHeroConfirm");
		UIPanelManager.Instance.PreloadUI("UIPopup_weekhero");

		// An empty PlayerId means the device has no account yet, so a sign-up message is sent with
		// no arguments.
		if(DriverManager.PlayerId == string.Empty)
		{
			HttpNetManager.Instance.GetHttpMessage<SignUp>(PBMessage.MsgType.MsgC2SSignUp).SendMessage(false, new string[0]);
		}

		CameraManager.GetSingleton().SetTownCamera();
		UIPanelManager.Instance.OpenUI("UITitle");
		UIPanelManager.Instance.OpenUI("UITown");
		OperateManager.GetSingleton().LoadHero();


        // The main camera is parented under the fore camera's mCameraA before CameraManager.Start
        // runs.
        Camera.main.transform.SetParent(CameraManager.GetSingleton().mForeCamera.mCameraA.transform);

		CameraManager.GetSingleton().Start();
		NPCManager.GetSingleton().LoadNPC();

		// Only runs when coming back from a level; data is saved before the map or popup is
		// chosen.
		if(ScenseManager.IsInitialized() && ScenseManager.GetSingleton().BackToHomeTownFlag)
		{
			Utility.SaveData();
			switch(BattleManager.GetSingleton().BackType)
			{
			case BACK_TYPE.TOWN:
				break;
			case BACK_TYPE.MAP_COTTAGE:
				// In this case the unlock flag is set only after a Common-mode battle.
				if(BattleManager.GetSingleton().GetBattleMode() == BattleMode.Common)
				{
					UIUtility.OpenUIMap();
					UIMap.GetSingleton().UnlockCottageFlag = true;
				}
				break;
			case BACK_TYPE.MAP_COTTAGE_RESTART:
				UIUtility.OpenUIMap();
				UIMap.GetSingleton().StartPopupCottageWithDelay(1.0f,ProxyManager.cottageGameDataProxy.CottageID);
                break;
            case BACK_TYPE.MAP_COTTAGE_NEXT:
                UIUtility.OpenUIMap();
                // The next cottage is advanced to and popped up only when unlockcottage is 0 or
                // less.
                if (ProxyManager.cottageGameDataProxy.unlockcottage <= 0)
                {
                    ProxyManager.cottageGameDataProxy.NextCottage();
                    UIMap.GetSingleton().PopupCottage(1.0f, ProxyManager.cottageGameDataProxy.CottageID);
                }
                break;
			case BACK_TYPE.NEXT_COTTAGE_GUIDE:
				UIUtility.OpenUIMap();
				PlayerGuideManager.GetSingleton().LockEventMap();
				if (PlayerDataPrefs.GetSingleton().GetPlayerData().GuideNewGiftBagStep == 1)
				{
					UIMap.GetSingleton().PopupChapter(0.6f, 0);
				}
				break;
			case BACK_TYPE.INFINITE:
				// OpenUI returns whether the panel opened; the popup's cottage is set only in that
				// case.
				if(UIPanelManager.Instance.OpenUI("UIPlot_popup"))
				{
					UIUnlimitedPop.GetSingleton().SetCottageID(GameDefine.INFINITE_COTTAGE_ID);
				}
				break;
            case BACK_TYPE.EVENT_ACTIVITY:
                if (UIPanelManager.Instance.OpenUI("UIPlot_popup"))
                {
                    UIUnlimitedPop.GetSingleton().SetCottageID(GameDefine.CURRENT_EVENT_ACTIVITY);
                }
                break;
			case BACK_TYPE.EVENT_TV_ACTIVITIES:
				UIPanelManager.Instance.OpenUI("UIEvent");
				break;
			}
		}

		// An empty task list means no daily missions exist, so completed tasks are reset and
		// missions are regenerated.
		if (PlayerDataPrefs.GetSingleton().GetPlayerData().tasks.Count == 0)
		{
			PlayerDataPrefs.GetSingleton().GetPlayerData().ResetCompletedDailyTask();
			ProxyManager.taskGameDataProxy.RefreshDailyMission();
		}

		GUIDE_STEP step = PlayerDataPrefs.GetSingleton().GetPlayerData ().GuideFlowStep;
		// Any step below STEP_4 restarts the guide at STEP_1, locks the maps, camera and events,
		// and sends the create-user event again. For example, a player saved at STEP_3 sees the
		// welcome alert again.
		if(step < GUIDE_STEP.STEP_4)
		{
			AnalyticsManager.GetSingleton().OnEventCreateUser(DriverManager.MobileDeviceId);
			PlayerDataPrefs.GetSingleton().GetPlayerData ().GuideFlowStep = GUIDE_STEP.STEP_1;
			UIPanelManager.Instance.PreloadUI("UIWelcome_popup");
			UIPanelManager.Instance.PreloadUI("UIText_popup");
			UIPanelManager.Instance.OpenUI("UIGuideGameFlow");

			UIMap.GetSingleton().LockMaps();
			PlayerGuideManager plg = PlayerGuideManager.GetSingleton();
			UIUtility.ShowWelcomeAlert(TEXT_DEFINES.ID.IDC_tutorial_flow_1, UIGuideGameFlow.GetSingleton().OnClickNPCTalk);
			PlayerGuideManager.GetSingleton().SetGuideFlowState(GUIDE_STATE.Running);
			CameraManager.GetSingleton().SetCameraMoveable(false);
			PlayerGuideManager.GetSingleton().LockEventAll();
		}
		else
		{
			// Past the guide, the step is forced to STEP_5 and the new-game guide is marked
			// complete.
			PlayerDataPrefs.GetSingleton().GetPlayerData().GuideFlowStep = GUIDE_STEP.STEP_5;
			
			PlayerData data = PlayerDataPrefs.GetSingleton().GetPlayerData();
			data.CompleteNewGameGuide = true;
			// The incentivized ad is fetched with the "dailybonus" tag on a new day and with
			// "rotarytable" otherwise.
			if(data.NewDay == 1)
			{
				if(!UIPanelManager.Instance.IsUIOpened("UIMap"))
				{
					UITown.GetSingleton().CheckScrollGuideFlag = true;
				}
				HeroAdManager.GetSingleton().ShowHeroAd();
				AdNetworksManager.GetSingleton().Fetch(AD_TYPE.Incentivized, "dailybonus");
			}
			else
			{
				AdNetworksManager.GetSingleton().Fetch(AD_TYPE.Incentivized, "rotarytable");
			}

			if (PlayerDataPrefs.GetSingleton().GetPlayerData().TrailHero == true)
			{
				// TrailHeroDuration holds an end time compared against the local clock. For
				// example, an end of 1000 and a current time of 1200 gives -200, so the trial ends
				// if a trial hero is still held.
				var duration = PlayerDataPrefs.GetSingleton().GetPlayerData().TrailHeroDuration - Utility.GetCurrentLocalTime();
				if(duration <= 0 && ProxyManager.heroGameDataProxy.GetTrailHero() != null)
				{
					ProxyManager.heroGameDataProxy.TrailOver();
				}
			}
			ProxyManager.playerDataProxy.RequestCheckVIPMsg(false);
			// When this is true, every map is locked and then map 1 is unlocked with a guide
			// arrow; otherwise all maps and event lockers are opened.
			if(PlayerDataPrefs.GetSingleton().GetPlayerData().GuidePlayComplete == true)
			{
				UIMap.GetSingleton().LockMaps();
				UIMap.GetSingleton().UnLockMaps(1);

				UIMap.GetSingleton().ShowGuideArrow(1.1f);
			}
			else
			{
				UIMap.GetSingleton().UnLockMaps(true);
				EventLockerManager.GetSingleton().OpenAll();
				PlayerDataPrefs.GetSingleton().GetPlayerData().GuidePlayComplete = false;

				// The update prompt appears only when the server reports a newer version code than
				// the build's.
				if(ProxyManager.dataConfigDataProxy.LatestVersion > GameDefine.VERSION_CODE)
				{
                    FMODAudioPlayer.SharedInstance().PlaySoundEffect("event:/SFX/UI/UI_Click");
					if(UIPanelManager.Instance.OpenUI("UISecondConfirm"))
					{
                        FMODAudioPlayer.SharedInstance().PlaySoundEffect("event:/SFX/UI/UI_Click");

						UISecondConfirm.GetSingleton().Show(
							TEXT_DEFINES.ID.GUI_text_272,
                            UpdateNewClientVersion,
                            CancelUpdateNewClientVersion);
					}
				}
			}

			ProxyManager.cottageGameDataProxy.CheckSpecialCottage();
			ProxyManager.cottageGameDataProxy.UpdateCheckNewVersion();

			if(DriverManager.LoginState == false)
			{
				DriverManager.LoginState = true;
				AnalyticsManager.GetSingleton().OnEventLogin();
				Debug.Log("登录");
			}
		}
	}

	/// <summary>
	/// Opens the download page and then quits the application.
	/// </summary>
	public void UpdateNewClientVersion()
	{
		Utility.OpenDownloadURL();
		Utility.Quit();
	}

	/// <summary>
	/// Cancelling leaves the game running with no further action.
	/// </summary>
	public void CancelUpdateNewClientVersion()
	{

	}

	public override void FinishLoading ()
	{
		base.FinishLoading ();
	}
}
