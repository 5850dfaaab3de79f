/*
 * Handles Spine animation events for an Actor by splitting the event name into a type and a
 * parameter, then acting on the type. The three afx types ask the hero, the boss or the main TD
 * actor for the sound name that matches the parameter and play it through FMOD. Event_Break sets
 * the debug string and allows action breaks, and Event_Common with freeze puts the boss into
 * DeadFreeze. The static GameOver flag makes the hero's freeze2 event end the battle only once.
 */
using System;
using System.Collections.Generic;

using Spine;
using UnityEngine;

//Excel表格里面定义事件的格式：Event_Xxx:Param

public static class EventAnalyzer
{
    public const string EVENT_TYPE_HERO = "Event_Afx";
    public const string EVENT_TYPE_BOSS = "Event_Afx2";
    public const string EVENT_TYPE_TD = "Event_Afx3";
    public const string EVENT_TYPE_COMMON = "Event_Common";
    public const string EVENT_TYPE_COMMON2 = "Event_Common2";
    public const string EVENT_ATTACK_BREAK = "Event_Break";
    public const string PARAM_FREEZE = "freeze2";

    public static bool GameOver = false;

    public static void ProcessSpineEvent(this Actor act, Spine.Event evt)
    {
        string value = evt.Data.Name;
        // Splits at the first colon: "Event_Afx:freeze2" gives type Event_Afx and parameter
        // freeze2, while "A:b:c" gives A and b:c. A name with no colon is logged and ignored.
        int idx = value.IndexOf(":");
        if (idx < 0)
        {
            Debug.LogError("invaild format");
            return;
        }

        string evtType = value.Substring(0, idx);
        string evtParam = value.Substring(idx + 1);

        switch (evtType)//evt event type
        {
            case EVENT_TYPE_HERO:
                {
                    // This parameter leaves the switch without playing any sound.
                    if (evtParam == "xiaoguai_laohu_dead")
                    {
                        break;
                    }
                    else if (evtParam == PARAM_FREEZE && !GameOver)
                    {
                        // GameOver is set before the battle ends and is not cleared here, so later
                        // freeze2 events skip this block. Both the first and the later freeze2
                        // events still play the sound below.
                        GameOver = true;
                        OperateManager.GetSingleton().GetHero().PauseAnimation();
                        BattleManager.GetSingleton().EndBattle();
                    }

                    var hero =  OperateManager.GetSingleton().GetHero();

                    FMODAudioPlayer.SharedInstance().PlaySoundEffect(hero.GetEventAfxName(evtParam), true, false, false, 120);
                }
                break;
            case EVENT_TYPE_BOSS:
                {
                    Monster bossMonster = EnemyManager.GetSingleton().GetBoss();
                    if (bossMonster != null)
                    {
                        Debug.LogError("-------boss event---------------eventParam:" + evtParam + "," + bossMonster.GetEventAfxName(evtParam));
                        FMODAudioPlayer.SharedInstance().PlaySoundEffect(bossMonster.GetEventAfxName(evtParam), true, false, false, 120);
                    }
                }
                break;
            case EVENT_TYPE_TD:
                {
                    var player = TDActorManager.GetSingleton().GetMainTDActor();
                    if (player != null)
                    {
                        FMODAudioPlayer.SharedInstance().PlaySoundEffect(player.GetEventAfxName(evtParam), true, false, false, 120);
                    }
                }
                break;
            // Event_Combo and Event_Common2 are accepted and ignored; a type not listed here
            // matches no case and does nothing.
            case "Event_Combo":
                break;
            case EVENT_ATTACK_BREAK:
                // Needs a DebugInfoWindow that has run Awake, since GetInstance returns its static
                // Instance.
                DebugInfoWindow.GetInstance().DebugString = string.Empty;
                DebugInfoWindow.GetInstance().DebugString = evtParam;
                BattleController.GetSingleton().AllowActionBreak = true;

                break;
            case EVENT_TYPE_COMMON:
                if (evtParam == "freeze")
                {

                    // The boss is used without a null check, so a boss must exist whenever this
                    // event fires.
                    EnemyManager.GetSingleton().GetBoss().DeadFreeze();
                }
                break;
            case EVENT_TYPE_COMMON2:
                break;
        }
    }

    static Dictionary<string, int> aju;
}
