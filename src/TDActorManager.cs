/*
 * Spawns and drives the tower-defence actors: LoadTDActor creates the main tower actor from a
 * template, and LoadTDCottageActor adds the grandpa, chick, commander and monster, registers all
 * five with the TDActorStory added in Awake and starts the story. The pause, time-scale and
 * reaction methods call these actors directly, so they need both loaders to have run. Commander
 * and partner reactions are ignored unless BattleManager reports the TD battle state.
 */
using UnityEngine;
using LitJson;

public class TDActorManager : MonoBehaviour
{
    /// <summary>
    /// Prefab names under Resources/Actor/TD used by LoadTDCottageActor.
    /// </summary>
    private const string ACTOR_GRANDPA = "td_cunzhang";
    private const string ACTOR_CHICK   = "td_jichunzhang";
    private const string ACTOR_COMMANDER = "td_commander";
    private const string ACTOR_MONSTER_SHILAIMU = "shilaimu_blue";
    private const string ACTOR_MONSTER_BAOZI = "xuebao";

    public TDActor MainTDActor;
    
    public TDActor ActorGrandPa;
    public TDActor ActorChick;
    public TDActor ActorCommander;

    public TDActor ActorShilaimu;

    private static TDActorManager _instance;

    public TDActorStory TDStory;

    public static TDActorManager GetSingleton()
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
        TDStory = gameObject.AddComponent<TDActorStory>();
        // The story component is created with the manager and waits in NONE until StartTDStory.
        TDStory.State = TD_STORY_STATE.NONE;
    }
    
    public void DestroyTDStory()
    {
        // Destroys the TDActor component, not its GameObject; TDStory is left in place.
        Destroy(MainTDActor);
    }

    void OnDestroy()
    {
        _instance = null;
        Destroy(MainTDActor);
        Destroy(TDStory);
    }

    //载入TDActor
    public void LoadTDActor(UNetPkg.TowerDefenceTemplate template)
    {
        //main td actor
       
		GameObject actor = Instantiate(Resources.Load("Actor/TD/" + template.Resources)) as GameObject;
		MainTDActor = actor.GetComponent<TDActor>();
        
		actor.SetActive(true);
        MainTDActor.Init(template);
    }
    
    public void Pause()
    {
    }

    public void Resume()
    {
    }

    public void ReStart()
    {
        // Restarts the story's HeroMove as a coroutine on this manager and refills the tower's HP.
        StartCoroutine(TDStory.HeroMove());
        MainTDActor.ResetHp();
    }

    public void StartTDStory()
    {
        TDStory.State = TD_STORY_STATE.START;
    }
    //载入其他npc
    public void LoadTDCottageActor()
    {
        // World position of the screen's bottom-right corner; the commander and monster spawn 20
        // units to the right of its x.
        Vector3 camPos = UnityEngine.Camera.main.ScreenToWorldPoint(new Vector3(Screen.width,0,0));
        //grandpa
        GameObject actor = Instantiate(Resources.Load("Actor/TD/" + ACTOR_GRANDPA)) as GameObject;
        ActorGrandPa = actor.GetComponent<TDActor>();
        actor.transform.position = new Vector3(15.9f, 26.2f, -1f);

        //chick
        actor = Instantiate(Resources.Load("Actor/TD/" + ACTOR_CHICK)) as GameObject;
        ActorChick = actor.GetComponent<TDActor>();
        actor.transform.position = new Vector3(30.4f, 20.6f, -1f);

        //commander angel
        actor = Instantiate(Resources.Load("Actor/TD/" + ACTOR_COMMANDER)) as GameObject;
        ActorCommander = actor.GetComponent<TDActor>();
        actor.transform.position = new Vector3(camPos.x + 20, 15, -1f);

        //monster shilaimu
        actor = Instantiate(Resources.Load("Actor/TD/" + GetMonsterNameBySceneType(BattleManager.GetSingleton().GetSceneType()))) as GameObject;
        ActorShilaimu = actor.GetComponent<TDActor>();
        actor.transform.position = new Vector3(camPos.x + 20, ScenseManager.GetSingleton().mHeroStartPoint.position.y, ScenseManager.GetSingleton().mHeroStartPoint.position.z);

        //main td actor
        TDStory.AddActor(GameDefine.TD_ACTOR_GRNADPA, ActorGrandPa);
        TDStory.AddActor(GameDefine.TD_ACTOR_CHICK, ActorChick);
        TDStory.AddActor(GameDefine.TD_ACTOR_COMMANDER, ActorCommander);
        TDStory.AddActor(GameDefine.TD_ACTOR_MONSTER, ActorShilaimu);
        // MainTDActor is registered as the tower, so LoadTDActor must run before this.
        TDStory.AddActor(GameDefine.TD_ACTOR_TOWER, MainTDActor);

        // Sets the story to START once every actor is registered.
        StartTDStory();
    }
    
    public void PauseTDActor()
    {
        ActorGrandPa.PauseAnimation();
        ActorChick.PauseAnimation();
        ActorCommander.PauseAnimation();
        ActorShilaimu.PauseAnimation();
        MainTDActor.PauseAnimation();
    }
    
    public void UpdateTimeLine()
    {
        // One ratio from BattleManager is applied to all five actors.
        float ratio = BattleManager.GetSingleton().GetTimeScaleRatio();
        ActorGrandPa.SetTimeScale(ratio);
        ActorChick.SetTimeScale(ratio);
        ActorCommander.SetTimeScale(ratio);
        ActorShilaimu.SetTimeScale(ratio);
        MainTDActor.SetTimeScale(ratio);
    }

    public string GetMonsterNameBySceneType(SCENE_TYPE type)
    {
        if(type == SCENE_TYPE.DESERT)
        {
            return ACTOR_MONSTER_SHILAIMU;
        }
        else if (type == SCENE_TYPE.SNOWSTORM)
        {
            return ACTOR_MONSTER_BAOZI;
        }
            
        // Any scene type other than desert or snowstorm gives an empty name.
        return string.Empty;
    }

    public void PlayTDCommanderAction(COMMANDER_ACTION action)
    {
        if(BattleManager.GetSingleton().CottageBattleState != BattleState.TD)
        {
            return;
        }
        // Actions without a case leave the commander unchanged.
        switch(action)
        {
            case COMMANDER_ACTION.FLY:
                ActorCommander.SetState(EnumActorState.TD_TYPE_FLY);
                break;

            case COMMANDER_ACTION.LAND:
                ActorCommander.SetState(EnumActorState.TD_TYPE_LAND);
                break;
            
            case COMMANDER_ACTION.INJURE:
                ActorCommander.SetState(EnumActorState.TD_TYPE_ANGRY);
                break;
        }
    }
    
    public void PlayTDPartnerAction(bool result)
    {
        if(BattleManager.GetSingleton().CottageBattleState != BattleState.TD)
        {
            return;
        }
        // true makes grandpa and chick happy, false makes them sad.
        ActorGrandPa.SetState(result ? EnumActorState.TD_TYPE_HAPPY : EnumActorState.TD_TYPE_SAD);
        ActorChick.SetState(result ? EnumActorState.TD_TYPE_HAPPY : EnumActorState.TD_TYPE_SAD);
    }

    public TDActor GetMainTDActor()
    {
        return MainTDActor;
    }
}
