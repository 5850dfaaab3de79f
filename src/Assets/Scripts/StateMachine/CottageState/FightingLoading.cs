/*
 * Coroutine that moves from the cottage into a battle. It clears all UI, additively loads the
 * "Battle" scene and waits for it, then creates the battle script. In Common mode only, it also
 * stops music and waits for the cottage to load. It then resets per-battle flags, opens the battle
 * UI, places the hero for the battle state and starts the battle. The start animation plays one
 * frame later.
 */
using UnityEngine;
using System.Collections;

public class FightingLoading : BasicLoading {

	public FightingLoading() {
	}

	void Start () {
	
	}

	public override IEnumerator LoadResource ()
	{
		UIPanelManager.Instance.RemoveAllUI();

		// An additive load keeps the current scene's objects alongside the battle scene.
		AsyncOperation scenseLoad = Application.LoadLevelAdditiveAsync("Battle");
		yield return scenseLoad;
		
		BattleManager.GetSingleton().CreateBattleScript();
		switch(BattleManager.GetSingleton().GetBattleMode())
		{
		case BattleMode.Common:
			FMODAudioPlayer.SharedInstance().StopBackgroundMusic();
			// Waiting on this nested coroutine holds back all later setup until the cottage for
			// the current CottageID is loaded. UnLimited and Activity skip it.
			yield return StartCoroutine(BattleManager.GetSingleton().LoadBattleCottage(ProxyManager.cottageGameDataProxy.CottageID));
			break;
		case BattleMode.UnLimited:
			break;
		case BattleMode.Activity:
			break;
		}

		//reset flags
		BattleManager.GetSingleton().ReviveHero = false;
		EventAnalyzer.GameOver = false;
		DriverManager.GetSingleton().RequestUnmengParamOnlineRuntime();
		DriverManager.RateUsCancel = false;
		DriverManager.BindFbCancel = false;

		UIPanelManager.Instance.PreloadUI("UIPopup_weekhero");

		if(!ProxyManager.playerDataProxy.IsDiamondVIP())
		{
			AdNetworksManager.GetSingleton().Fetch(AD_TYPE.Interstitial);
		}

		UIPanelManager.Instance.OpenUI("UIBattleControl");
		OperateManager.GetSingleton().LoadHero();
		PopCenter.GetSingleton().SetGround();

		switch(BattleManager.GetSingleton().GetBattleMode())
		{
		case BattleMode.Common:
			break;
		case BattleMode.UnLimited:
			break;
		case BattleMode.Activity:
			break;
		}

		ProxyManager.bagDataProxy.ClearCottageItem();
		ProxyManager.bagDataProxy.ProcessDelayUse();
		BattleManager.GetSingleton().InfiniteCottageEnd = false;

		OperateManager.GetSingleton().UpdateHeroPosition(BattleManager.GetSingleton().CottageBattleState);
		// TD actors load only in the TD state, after the hero is positioned for that state.
		if(BattleManager.GetSingleton().CottageBattleState == BattleState.TD)
		{
			TDActorManager.GetSingleton().LoadTDCottageActor();
		}

		CameraManager.GetSingleton().PauseCameraMove();
		UIPanelManager.Instance.OpenUI("UIBattle" );
		UIPanelManager.Instance.PreloadUI("UIShareInfo");
        UIPanelManager.Instance.PreloadUI("UICaptureMask");

		BattleController.GetSingleton().SetEventListener(true);

		UIBattleMain.GetSingleton().SetMask(ScenseManager.GetSingleton().mMask);

		BattleManager.GetSingleton().StartBattle();

		// A plain value makes Unity resume next frame, so the start animation follows StartBattle
		// by one frame.
		yield return 1;
		
		UIBattleMain.GetSingleton().ShowBattleStartAnim();
	}

	public override void FinishLoading ()
	{
		base.FinishLoading ();
	}
}
