/*
 * Battle game state: starting it asks the loading manager to load the battle, and ending it stops
 * audio, resets the scene manager, detaches battle event listeners and releases battle resources.
 */
using UnityEngine;

public class StateBattle : BasicState
{
    public StateBattle()
    {
    }

    public override GAMESTATE State
    {
        get
        {
            return GAMESTATE.GAME_STATE_BATTLE;
        }
    }

    public override void Create() 
    {
    }

    public override void Destroy() 
    {
    }

    public override void Update() 
    {
    }

    public override void StartState() 
    {
        // Load map scence
        LoadingManager.GetSingleton().LoadBattle(false);
    }

    public override void EndState() 
    {
        // The one-shot list may be null, so it is checked before every one-shot sound is stopped
        // immediately.
        if(null != FMODAudioPlayer.SharedInstance().OneShotList)
        {
            FMODAudioPlayer.SharedInstance().OneShotList.StopAll(FMOD.Studio.STOP_MODE.IMMEDIATE);
        }
        ScenseManager.GetSingleton().Reset();
        BattleController.GetSingleton().SetEventListener(false);

        BattleManager.GetSingleton().ReleasBattleReousrce();
    }
}
