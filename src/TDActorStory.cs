using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Opening story of a tower defence level: the commander appears, the hero walks in; the music and the taps start once it is over
/// </summary>
public class TDActorStory : MonoBehaviour
{
    public TD_STORY_STATE State;
    private Dictionary<string, TDActor> mActors = new Dictionary<string, TDActor>();

    public void AddActor(string name, TDActor actor)
    {
        mActors[name] = actor;
    }

    void Update()
    {
        if (State == TD_STORY_STATE.START)
        {
            State = TD_STORY_STATE.RUNNING;
            StartCoroutine(PlayStory());
        }
    }

    IEnumerator PlayStory()
    {
        mActors[GameDefine.TD_ACTOR_COMMANDER].SetState(EnumActorState.TD_TYPE_FLY);
        yield return StartCoroutine(HeroMove());
        SkipTDActor();
    }

    public IEnumerator HeroMove()
    {
        OperateManager.GetSingleton().GetHero().MoveInScreen(GameDefine.DURATION_NORMAL_HERO);
        yield return new WaitForSeconds(GameDefine.DURATION_NORMAL_HERO);
    }

    public bool IsActorStoryComplete()
    {
        return State == TD_STORY_STATE.END;
    }

    public void SkipTDActor()
    {
        StopAllCoroutines();
        Hero hero = OperateManager.GetSingleton().GetHero();
        iTween.Stop(hero.gameObject);
        hero.SetPosition(GameDefine.HERO_NORMAL_LEVEL_DEFAULT_POSITION_X, hero.GetPositionY(), hero.transform.position.z);
        State = TD_STORY_STATE.END;
        // the level music (and with it the beats) starts once the story is over: Ready leaves it out on TD levels
        BattleManager.GetSingleton().PlayLevelBgMusic();
    }
}
