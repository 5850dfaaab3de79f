/*
 * Keeps one scene-wide handle to the player's hero and spawns, repositions and time-scales it.
 * Awake registers the instance and OnDestroy clears it, so GetSingleton returns null outside that
 * lifetime. SetHero builds the hero from the main hero's saved data and its template, both read
 * through ProxyManager. LoadHero destroys any existing hero before calling SetHero. The position
 * and timeline methods act on the stored hero, so a hero must already be loaded before they are
 * called.
 */
using UnityEngine;
using System;
using UNetPkg;
using PBMessage;

public class OperateManager : MonoBehaviour
{
    /// <summary>
    /// X position for the TD and Jump battle states; every other state uses HEROPOSXFOLLOW.
    /// </summary>
    private const float HEROPOSX = -20f;

    private const float HEROPOSXFOLLOW = 15f;

    private static OperateManager _instance;

    private Hero mMainHero;

    public static OperateManager GetSingleton()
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
    }


    public void LoadHero()
    {
        // Destroys the current hero first so only one hero is held, then spawns a fresh one.
        if(mMainHero!=null)
        {
            DestroyCurHero();
            mMainHero = null;
        }
        SetHero();
    }

    public Hero GetHero()
    {
        return mMainHero;
    }

    public void SetHero()
    {
        var heroData = ProxyManager.heroGameDataProxy.GetMainHero();
        var heroTemplate = ProxyManager.heroDataProxy.GetTemplateById(heroData.templateid);

        // The prefab path is "Actor/Player/" plus the template's Resources name; the as-cast
        // yields null if the loaded asset is not a GameObject.
        GameObject prefabs = UnityEngine.Object.Instantiate(Resources.Load("Actor/Player/" + heroTemplate.Resources)) as GameObject;
        Debug.Log("SetHero:" + heroTemplate.Resources);
        mMainHero = prefabs.GetComponent<Hero>();
        prefabs.transform.position = ScenseManager.GetSingleton().mHeroStartPoint.position;
        // The town state uses the city idle state; every other game state starts the hero in the
        // Appear state.
        if(StateManager.GetSingleton().GetCurrentGAMESTATE()==GAMESTATE.GAME_STATE_TOWN)
        {
            mMainHero.SetState(EnumActorState.IdleCity, EnumActorSubState.None);
        }
        else
        {
            mMainHero.SetState(EnumActorState.Appear, EnumActorSubState.None);
        }
        
        mMainHero.ParseEventAfx(heroTemplate.EventAfx);
        mMainHero.SetHeroInfor(heroData);

        // Outside battle the MainHero component is added to the spawned object; in battle the pet
        // is turned to face left instead.
        if(StateManager.GetSingleton().GetCurrentGAMESTATE() !=GAMESTATE.GAME_STATE_BATTLE)
        {
            prefabs.AddComponent<MainHero>();
        }
        else
        {
            mMainHero.SetPetDirection(DIRECTION.LEFT);
        }

        if(UITitle.GetSingleton()!=null)
        {
            UITitle.GetSingleton().Reset();
        }
    }

    public void UpdateHeroPosition(BattleState battleState)
    {
        var hero = GetHero();

        // Only x depends on the state, while y and z always come from the scene's hero start
        // point; for example, Jump puts the hero at (-20, startY, startZ).
        switch (battleState)
        {
            case BattleState.TD:
            case BattleState.Jump:
                hero.SetPosition(HEROPOSX, ScenseManager.GetSingleton().mHeroStartPoint.position.y, ScenseManager.GetSingleton().mHeroStartPoint.position.z);
                break;
            default:
                hero.SetPosition(HEROPOSXFOLLOW, ScenseManager.GetSingleton().mHeroStartPoint.position.y, ScenseManager.GetSingleton().mHeroStartPoint.position.z);
                break;
        }
    }
    public void UpdateHeroTimeLine()
    {
         float ratio = BattleManager.GetSingleton().GetTimeScaleRatio();
        
         GetHero().UpdateTimeLine(ratio);
    }

    private void DestroyCurHero()
    {
        mMainHero.DestroyMeSelf();
    }

}
