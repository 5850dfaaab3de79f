/*
 * Cottage selection panel: each wired enter button stores a cottage ID in the shared cottage data
 * proxy and then asks the state manager to switch to the battle state. Any code that runs in that
 * state can read which cottage was picked from the proxy.
 */
using Common.Interface;
using FSM;
using UnityEngine;
using global::Common.Utils;

public class UICottageSelect : UIPanelBase
{
    public const string UIName = "UICottageSelect";

    public UIButton btn_EnterBattle;
    public UIButton btn_EnterBattle1;
    public UIButton btn_EnterBattle2;
    public UIButton btn_EnterBattle3;
    public UIButton btn_EnterBattle4;
    public UIButton btn_Lock;

    public override string GetUIName()
    {
        return UIName;
    }

    void Start()
    {
        // Handlers map btn_EnterBattle through btn_EnterBattle3 to cottage IDs 1 to 4, in that
        // order.
        EventDelegate.Add(btn_EnterBattle.onClick, OnClickEnter);

        EventDelegate.Add(btn_EnterBattle1.onClick, OnClickEnter1);

        EventDelegate.Add(btn_EnterBattle2.onClick, OnClickEnter2);

        EventDelegate.Add(btn_EnterBattle3.onClick, OnClickEnter3);

        EventDelegate.Add(btn_Lock.onClick, OnClickLock);
    }

    void OnClickEnter()
    {
        // The ID is written before the state change is requested, so the proxy already holds it by
        // the time the transition is queued.
        ProxyManager.cottageGameDataProxy.CottageID = 1;

        StateManager.GetSingleton().SetNextState(GAMESTATE.GAME_STATE_BATTLE);
    }

    void OnClickEnter1()
    {
        ProxyManager.cottageGameDataProxy.CottageID = 2;

        StateManager.GetSingleton().SetNextState(GAMESTATE.GAME_STATE_BATTLE);
    }

    void OnClickEnter2()
    {
        ProxyManager.cottageGameDataProxy.CottageID = 3;

        StateManager.GetSingleton().SetNextState(GAMESTATE.GAME_STATE_BATTLE);
    }

    void OnClickEnter3()
    {
        ProxyManager.cottageGameDataProxy.CottageID = 4;

        StateManager.GetSingleton().SetNextState(GAMESTATE.GAME_STATE_BATTLE);
    }

    void OnClickLock()
    {

    }
}
