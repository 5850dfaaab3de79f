/*
 * Keeps the battle's monster roster and the object pools that feed it. LoadMonsters caches a
 * template and audio list per monster id and pre-instantiates inactive copies.
 * CreateEnemyWithInterval later takes an inactive copy from that pool, configures it and appends
 * it to mMonsters. Hero input goes through ProcessHeroOperate, which injures matching monsters and
 * removes them, while MonsterAmount and RemovedMonsterAmount decide whether a hit counts as the
 * last one. The single instance is set in Awake and cleared in OnDestroy, and gold pickups are
 * pooled the same way once InitGoldPool has run.
 */
using UnityEngine;
using System.Collections.Generic;


public class EnemyManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake and nulled in OnDestroy, so GetSingleton returns null outside this
    /// component's lifetime; IsInitialized checks that.
    /// </summary>
    private static EnemyManager _instance;
    /// <summary>
    /// Monsters currently in play; entries are appended by CreateEnemyWithInterval or AddMonster
    /// and taken out by RemoveMonster, ReStart and Clear.
    /// </summary>
    public List<Monster> mMonsters;
    /// <summary>
    /// Set by LoadMonsters when a template has count 0; it is never placed in mEnemyObjectPool.
    /// </summary>
    public Monster MonsterBoss;
    public Monster MonsterTower;

    public Dictionary<int, List<GameObject>> mEnemyObjectPool;//怪物ID对应的对象池
    public Dictionary<int, List<int>> MonsterCategoryList;  //每个类别的怪物
    /// <summary>
    /// Backing counter for EnemyIndex.
    /// </summary>
    int mEnemyStart = 0;
    /// <summary>
    /// Templates cached by LoadMonsters; only ids present here can be spawned through the
    /// monsterIndex overload of CreateEnemyWithInterval.
    /// </summary>
    Dictionary<int, UNetPkg.MonsterTemplate> mMonsterTemplatePool;
    /// <summary>
    /// Per-monster audio names split from the template's audio string; ids below 100 may hold null.
    /// </summary>
    Dictionary<int, string[]> MonsterAudioPool;
    public List<Gold> GoldPool;
    public int MonsterAmount; //关卡怪物总数
    public int RemovedMonsterAmount; //关卡移除怪物的总数
    public int KilledMonsterCount; //本关卡被击杀的数量
    public static EnemyManager GetSingleton()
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
        mMonsters = new List<Monster>();
        mEnemyObjectPool = new Dictionary<int, List<GameObject>>();
        mMonsterTemplatePool = new Dictionary<int, UNetPkg.MonsterTemplate>();

        MonsterCategoryList = new Dictionary<int, List<int>>();
        MonsterAudioPool = new Dictionary<int, string[]>();
        GoldPool = new List<Gold>();
        // Any assignment to EnemyIndex resets the counter to 0, whatever value is given.
        EnemyIndex = 0;

        int category = 0;
        int MonsterId = 0;
       
        // Groups every monster type by category, skipping rows with category -1; rows (2,101) and
        // (2,105) give MonsterCategoryList[2] = [101,105].
        for (int i = 0; i < ProxyManager.monsterDataProxy.GetDataCount(); i++)
        {
            category = ProxyManager.monsterDataProxy.mData[i].category;
            MonsterId = ProxyManager.monsterDataProxy.mData[i].Type;
            if (category == -1) continue;

            if (MonsterCategoryList.ContainsKey(category))
            {
                List<int> tlist = MonsterCategoryList[category];
                tlist.Add(MonsterId);
            }
            else
            {
                List<int> tlist = new List<int>();
                tlist.Add(MonsterId);
                MonsterCategoryList.Add(category, tlist);
            }

        }
        Debug.Log("A");
    }


    /// <summary>
    /// Picks a random id from the category built in Awake. Range(0,count) excludes count, so with
    /// three ids the index is 0, 1 or 2. The category must exist in the dictionary, or the lookup
    /// throws.
    /// </summary>
    public int GetMonsterIdByCategoryList(int category)
    {
        var list = MonsterCategoryList[category];
        var count = list.Count;
        var index = UnityEngine.Random.Range(0,count);
        return list[index];    
    }
    void OnDestroy()
    {
        _instance = null;
        mMonsters.Clear();
        mEnemyObjectPool.Clear();
        mMonsterTemplatePool.Clear();
        MonsterAudioPool.Clear();
        MonsterCategoryList.Clear();
        GoldPool.Clear();
    }

    /// <summary>
    /// Each read increments first, so after a reset the reads return 1, 2, 3 and so on; the setter
    /// ignores its value and only resets.
    /// </summary>
    public int EnemyIndex
    {
        get
        {
            mEnemyStart++;
            return mEnemyStart;
        }
        set { mEnemyStart = 0; }
    }

    public int GetMonsterBeatType(int monsterId)
    {
        if (mMonsterTemplatePool.ContainsKey(monsterId))
        {
            // Falls back to -1 when the monster has not been loaded.
            return mMonsterTemplatePool[monsterId].beatType;
        }
        return -1;
    }

    public bool IsMonsterExist(int monsterId)
    {
        return mMonsterTemplatePool.ContainsKey(monsterId);
    }

    /// <summary>
    /// 加载并保存怪物数据
    /// </summary>
    /// <param name="monsters"></param>
    public void LoadMonsters(int monsterid, UNetPkg.MonsterTemplate monsters)
    {
 

        // A count of 0 marks the boss: it is instantiated directly and kept inactive, while other
        // templates are cached and pooled.
        if (monsters.count == 0)
        {
            //BOSS
            GameObject go = Instantiate(Resources.Load("Actor/Monster/" + monsters.Resources)) as GameObject;
            go.SetActive(false);
            MonsterBoss = go.GetComponent<Monster>();
            MonsterBoss.SetTimeScale(BattleManager.GetSingleton().GetTimeScaleRatio());
            MonsterBoss.Init(monsters);
            Debug.Log("BOSS DONE");
        }
        else
        {
            // Repeated loads of the same id keep the first template and audio list.
            if (!mMonsterTemplatePool.ContainsKey(monsterid))
            {
                mMonsterTemplatePool.Add(monsterid, monsters);
            }

            if (!MonsterAudioPool.ContainsKey(monsterid))
            {
                MonsterAudioPool.Add(monsterid, GetAudioList(monsters.audio));
            }

            // Pool size is 1 when the template count is 1 and 4 otherwise; PreLoadEnmey ignores
            // ids that already have a pool.
            PreLoadEnmey(monsterid, monsters, monsters.count == 1 ? 1 : 4);
        }
    }

    public void RemovedMonster()
    {
        RemovedMonsterAmount++;
    }

    public void ClearMonsterData()
    {
        MonsterAmount = 0;
        RemovedMonsterAmount = 0;
    }

    public bool IsAllowLastOneHit()
    {
        // True as soon as any monster in the list is in the Injure state.
        for (int i = 0; i < mMonsters.Count; i++)
        {
            var mt = mMonsters[i];
            if (mt.mState.State == EnumActorState.Injure)
            {
                return true;
            }
        }
        return false;
    }

    public void ResetQTEJumpUp()
    {
        for (int i = 0; i < mMonsters.Count; i++)
        {
            if (mMonsters[i].mMonsterType == MonsterType.QTE_JumpUp)
            {
                mMonsters[i].QteJumpup.SetState(EnumActorState.ReSet);
            }
        }
    }


    /// <summary>
    /// 最后一只怪
    /// </summary>
    /// <returns></returns>
    public bool IsLastOneMonster()
    {
        // Both counters at 0 also compare equal, so this is true before any monster is counted.
        return MonsterAmount == RemovedMonsterAmount;
    }

    /// <summary>
    /// 判定是否为最后一击
    /// </summary>
    /// <param name="invokeTarget"> 0: other, 1: CheckLinkHit at AttackEvent </param>
    /// <returns></returns>
    public bool IsLastOneHit(int invokeTarget = 0)
    {
        // Only the Normal, TD, Jump and Festival states can report a last hit; Infinite and every
        // other state return false, as does cottage 5005.
        if (BattleManager.GetSingleton().CottageBattleState == BattleState.Infinite)
        {
            return false;
        }

        //防止最后一击判定有多次
        if(ProxyManager.cottageGameDataProxy.CottageID==5005)
        {
            return false;
        }

        //PS必须防止在动态生成监听期间被误判断
        if (BattleManager.GetSingleton().CottageBattleState == BattleState.Normal
            || BattleManager.GetSingleton().CottageBattleState == BattleState.TD
            || BattleManager.GetSingleton().CottageBattleState == BattleState.Jump
            || BattleManager.GetSingleton().CottageBattleState == BattleState.Festival)
        {
            // Both counters must be non-zero, so nothing counts as last before a monster has been
            // counted and removed.
            if (MonsterAmount == 0 || RemovedMonsterAmount == 0) return false;

            if (invokeTarget == 0)
            {
                // invokeTarget 0 asks whether every monster is gone: 10 counted and 10 removed
                // gives true.
                return MonsterAmount == RemovedMonsterAmount;
            }
            else if (invokeTarget == 1)
            {
                // invokeTarget 1 asks whether exactly one remains: 10 counted and 9 removed gives
                // true.
                return MonsterAmount - RemovedMonsterAmount == 1;
            }
            else
            {
                // Any other invokeTarget only logs the counters and falls through to false.
                Debug.Log("monser:" + MonsterAmount + ",re:" + RemovedMonsterAmount);
            }
        }
        else
        {
            return false;
        }

        return false;

    }

    public Monster GetBoss()
    {
        return MonsterBoss;
    }

    public void StopMonsterUpdate()
    {
        for (int i = 0; i < mMonsters.Count; i++)
        {
            mMonsters[i].StopUpdate();
        }
        // The main TD actor is stopped along with the monsters when one exists.
        var actor = TDActorManager.GetSingleton().GetMainTDActor();
        if (actor != null)
        {
            actor.StopUpdate();
        }

    }

    public void PauseMonsterAnimation()
    {
        for (int i = 0; i < mMonsters.Count; i++)
        {
            mMonsters[i].SetTimeScale(0);
        }
    }

    public void SetiTweenPause(bool pause)
    {
        {
            for (int i = 0; i < mMonsters.Count; i++)
            {
                if (pause)
                {
                    iTween.Pause(mMonsters[i].gameObject);
                }
                else
                {
                    iTween.Resume(mMonsters[i].gameObject);
                }

            }
        }
    }

    public void ResumeMonsterAnimation()
    {
        for (int i = 0; i < mMonsters.Count; i++)
        {
            mMonsters[i].SetTimeScale(1);
        }
    }

    public void RemoveMonsterByLastOneHit()
    {
        // Walks backwards because RemoveMonster deletes from mMonsters during the loop, and a
        // forward walk would skip the entry after each removal.
        for (int i = mMonsters.Count - 1; i >= 0; i--)
        {
            // Every entry is treated as a Soldier here; only active monsters still in Injure are
            // killed and force-removed.
            var s = mMonsters[i] as Soldier;

            if (s.gameObject.activeInHierarchy && s.mState.State == EnumActorState.Injure)
            {
                s.SetMonsterDead();
                RemoveMonster(s, true);
            }
        }  
    }

    public void PlayMonsterHurtByLastOneHit()
    {
        for (int i = 0; i < mMonsters.Count; i++)
        {
            var s = mMonsters[i] as Soldier;

            if (s.gameObject.activeInHierarchy && s.mState.State == EnumActorState.Injure)
            {
                s.PlayHurtEffect(s.TalentActive);
            }
        }    
    }


    public string GetMonsterAudioName(int monsterId, int audioId)
    {
        if (monsterId == 225)
        {

            Debug.Log("A");
        }
        // monster is not in monsters.xml
        if (!MonsterAudioPool.ContainsKey(monsterId))
        {
            // temporary solution for hero's audio, for it may just not appear in scenarios.xml
            if (monsterId < 100)
            {
                MonsterAudioPool.Add(monsterId, null);
                return audioId.ToString();
            }

            // Other unknown ids load their template's audio on demand.
            AddMonsterAudioPool(monsterId);
        }

        if (monsterId < 100)
        {
            return audioId.ToString();
        }

        if (audioId == 5)
        {
            Debug.Log(audioId + string.Empty);
        }

        // Indexes the split audio list: with audio "a|b|c", audioId 1 returns "b".
        return MonsterAudioPool[monsterId][audioId];
    }

    //动态怪物加载
    public void AddMonsterAudioPool(int monsterid)
    {
        // Reads the template from the monster data proxy rather than from mMonsterTemplatePool, so
        // it works for monsters never passed to LoadMonsters, and it overwrites any existing
        // entry.
        UNetPkg.MonsterTemplate template = ProxyManager.monsterDataProxy.GetTemplateById(monsterid);
        string[] AudioIndex = GetAudioList(template.audio);

        if (!MonsterAudioPool.ContainsKey(monsterid))
        {
            MonsterAudioPool.Add(monsterid, AudioIndex);
        }
        else
        {
            MonsterAudioPool[monsterid] = AudioIndex;
        }

    }


    public string GetAudioHitName(int monsterId)
    {
        // Returns the last entry of the split list; "a|b|c" gives "c". The id must already be in
        // MonsterAudioPool.
        int len = MonsterAudioPool[monsterId].Length;
        return MonsterAudioPool[monsterId][(len - 1)];
    }

    public string[] GetAudioList(string audioList)
    {
        return audioList.Split('|');
    }

    public UNetPkg.MonsterTemplate GetMonsterTemplate(int monsterIndex)
    {
        if (!mMonsterTemplatePool.ContainsKey(monsterIndex)) return null;

        return mMonsterTemplatePool[monsterIndex];
    }

    public Monster CreateEnemyWithInterval(ActorType type, int monsterIndex, BeatType btype, Transform createParent, float interval, float attackTime, float oneBeatTime, int skillId, string parent, float createZoomFactor, int udid)
    {
        // An index of -1 spawns nothing; it activates the scene skill and returns null.
        if (monsterIndex == -1)
        {
            ScenseManager.GetSingleton().ActivateScenseSkill(skillId);
            return null;
        }
        if (!mMonsterTemplatePool.ContainsKey(monsterIndex))
        {
            Debug.Log("monsterIndex:" + monsterIndex);
        }
        UNetPkg.MonsterTemplate monstertemplate = mMonsterTemplatePool[monsterIndex];
        return CreateEnemyWithInterval(type, monsterIndex, monstertemplate, createParent, interval, attackTime, oneBeatTime, skillId, parent, createZoomFactor, udid);
    }

    /// <summary>
    /// 预加载怪物，加入对象池，根据对象池的数量创建出相应的怪物放置到场景中
    /// </summary>
    public void PreLoadEnmey(int monsterId, UNetPkg.MonsterTemplate monstertemp, int count = 4)
    {
        // A pool is built once per monster id; later calls for the same id do nothing, whatever
        // count they pass.
        if (mEnemyObjectPool.ContainsKey(monsterId)) return;

        List<GameObject> monsterList = new List<GameObject>();
        var obj = Resources.Load("Actor/Monster/" + monstertemp.Resources);
        if (obj == null)
        {
            Debug.Log("monster:" + monstertemp.Resources);
        }
        // Each copy is initialised with the template and then deactivated, so SpawnEnemy can tell
        // free copies by their inactive state.
        for (int i = 0; i < count; i++)
        {
            GameObject go = Instantiate(obj) as GameObject;
            Monster m = go.GetComponent<Monster>();
            m.Init(monstertemp);
            if (BeatManager.GetSingleton().ShowGuideReminder())
            {
                m.LoadGuideReminder();
            }

            go.SetActive(false);
            monsterList.Add(go);
        }

        mEnemyObjectPool.Add(monsterId, monsterList);

    }

    public void InitGoldPool()
    {
        // Fills GoldPool with MAX_GOLD_POOL_COUNT inactive gold objects; the other gold methods
        // index up to that count and need this to have run first.
        for (int i = 0; i < GameDefine.MAX_GOLD_POOL_COUNT; i++)
        {

            GameObject go = Instantiate(Resources.Load("Actor/Other/Gold")) as GameObject;
            Gold g = go.GetComponent<Gold>();

            GoldPool.Add(g);
            g.gameObject.SetActive(false);

        }
    }

    public void CalcLeftGoldImmediatly()
    {
        for (int i = 0; i < GameDefine.MAX_GOLD_POOL_COUNT; i++)
        {
            var gold = GoldPool[i];
            // Only active gold still flagged pays out, and the flag is cleared before the hero is
            // messaged, so each coin's value is granted once.
            if (gold.isActiveAndEnabled && gold.goldFlag)
            {
                gold.goldFlag = false;
                OperateManager.GetSingleton().GetHero().SendMessage(ActorMsg.ActorMsg_GoldGet, new object[] { gold.val });
            }
        }
    }

    public Gold GetGoldFromPool()
    {
        for (int i = 0; i < GameDefine.MAX_GOLD_POOL_COUNT; i++)
        {
            var gold = GoldPool[i];
            // Returns the first inactive gold, reset and at zero scale but not activated; null
            // when every coin is active.
            if (gold != null && !gold.isActiveAndEnabled)
            {
                gold.transform.localScale = Vector3.zero;
                gold.Reset();
                return gold;
            }

        }

        return null;
    }


    GameObject CreateNewEnemy(string resName)
    {
        var effectObj = Instantiate(Resources.Load("Actor/Monster/" + resName)) as GameObject;
        return effectObj;
    }

    public GameObject SpawnEnemy(int monsterId)
    {
        // Returns the first inactive pooled copy without activating it; the pool never grows, so
        // when every copy is active it logs an error and returns null.
        int count = mEnemyObjectPool[monsterId].Count;
        for (int i = 0; i < count; i++)
        {
            if (!mEnemyObjectPool[monsterId][i].activeInHierarchy)
            {
                // Stops any iTween animation left on the reused object before it is handed out.
                iTween.Stop(mEnemyObjectPool[monsterId][i].gameObject);
                return mEnemyObjectPool[monsterId][i];
            }
        }

        Debug.LogError("!!!!!!!!!!!!!!!!!!! pool is not enough !!!!!!!!!!!!!!!!!!!!!!!!!");
        return null;
    }
    /// <summary>
    /// 获得飞行类型的索引编号
    /// 默认是0
    /// </summary>
    /// <returns></returns>
    public int GetFlyTypeSlotIndex()
    {
        // Counts active air monsters whose FlyMoveStep is 0; two such monsters give 2, which
        // CreateEnemyWithInterval uses as the new air monster's slot.
        int curCount = 0;
        for (int i = 0; i < mMonsters.Count; i++)
        {
            if (mMonsters[i].isActiveAndEnabled && mMonsters[i].mMonsterType == MonsterType.Air)
            {
                if (mMonsters[i].FlyMoveStep == 0)
                    curCount++;
            }
        }

        return curCount;
    }

    public Monster FindMonsterByUDID(int udid)
    {
        for (int i = 0; i < mMonsters.Count; i++)
        {
            // Only active monsters match; the first with the given UDID is returned.
            if (mMonsters[i].isActiveAndEnabled && mMonsters[i].UDID == udid)
                return mMonsters[i];
        }

        return null;
    }

    public void SetMonsterRunAway()
    {
        for (int i = 0; i < mMonsters.Count; i++)
        {
            if (mMonsters[i].isActiveAndEnabled)
                mMonsters[i].SetState(EnumActorState.RunAway, EnumActorSubState.None);
        }
    }

    /// <summary>
    /// 创建敌人
    /// </summary>
    /// <param name="parent"> createParent会覆盖掉get值 </param>
    /// <param name="createParent"> 移动的基础需要依靠该值 </param>
    public Monster CreateEnemyWithInterval(ActorType type, int monsterIndex, UNetPkg.MonsterTemplate monsterResource, Transform createParent, float interval, float attackTime, float oneBeatTime, int skillId, string parent, float createZoomFactor, int udid)
    {
        Monster monster = null;
        // A null from SpawnEnemy means the pool for this id is exhausted, and no monster is
        // created.
        GameObject go = SpawnEnemy(monsterIndex);
        if (go == null)
        {
            return monster;
        }

        monster = go.GetComponent<Monster>();
        monster.Reset();

        go.transform.localScale = Vector3.one;
        go.SetActive(true);

        // monster type
        if (monsterResource.MonsterType != (int)MonsterType.QTE_JumpUp)
        {
            monster.SetAlpha(1.0f);
            monster.SetScale(createZoomFactor);

            var timeScaleRatio = BattleManager.GetSingleton().GetTimeScaleRatio();
            monster.SetTimeScale(timeScaleRatio);
        }

        switch (type)
        {
            // Boss-type creation gets no index, position or target and is not added to mMonsters.
            case ActorType.Boss:
                break;
            default:
                {
                    monster.mMonsterIndex = EnemyIndex;
                    // other monster try to moveout of sync of last one
                    monster.FlyMoveStep = 0;

                    // there just need 2 slot
                    int slotIndex = 0;
                    // The new monster is not in mMonsters yet, so GetFlyTypeSlotIndex counts only
                    // the air monsters already present.
                    if (monster.mMonsterType == MonsterType.Air)
                    {
                        slotIndex = GetFlyTypeSlotIndex();
                    }

                    if (createParent == null)
                    {
                        //强制设置位置
                        monster.SetCreatePostion(parent, slotIndex);
                    }
                    else
                    {
                        go.transform.position = createParent.position;
                    }

                    monster.FlyMoveStep = 0;
                    monster.SetAtkTarget(OperateManager.GetSingleton().GetHero());
                    monster.AttackTime = attackTime;
                    monster.OneBeatTime = oneBeatTime;

                    // The move interval adds the monster's average beat time to the given
                    // interval.
                    monster.MoveInterval = interval + monster.GetAverageBeatTime();

                    // note this udid is not guarantee, just give a beter balance, when both heros are dead, we still ungurantee two heros are dead at the same beat
                    monster.UDID = udid;
                    // Requires a MonsterAudioPool entry for this id, which LoadMonsters creates.
                    monster.AudioHitName = GetAudioHitName(monsterIndex);
                    // Added before entering Prepare so it is already in the roster when its state
                    // changes.
                    mMonsters.Add(monster);

                    monster.SetState(EnumActorState.Prepare, EnumActorSubState.None, false, skillId);
                    break;
                }
        }

        if (monster != null)
        {
            monster.SetMonsterInfor(monsterResource);
        }

        return monster;
    }

    /// <summary>
    ///  重新初始化屏幕上所有的monster状态
    /// </summary>
    public void ReStart()
    {
        // Backwards because RemoveMonster deletes entries; inactive monsters are set to None but
        // stay in the list.
        for (int i = mMonsters.Count - 1; i >= 0; i--)
        {
            mMonsters[i].SetState(EnumActorState.None);
            if (mMonsters[i].isActiveAndEnabled)
            {

                var soldier = mMonsters[i] as Soldier;
                soldier.Reset();

                mMonsters[i].gameObject.SetActive(false);
                GetSingleton().RemoveMonster(mMonsters[i], true);
            }
        }
    }

    public void RemoveMonster(Monster monster, bool force = false)
    {
        if (force)
        {
            // Forced removal always deletes the monster.
            mMonsters.Remove(monster);
        }
        else if (!GetSingleton().IsLastOneHit())
        {
            mMonsters.Remove(monster);
        }
    }

    public void AddMonster(Monster monster)
    {
        mMonsters.Add(monster);
    }

    public void Clear()
    {
        // Monsters not already dead are set to Dead before the list is emptied.
        for (int i = 0; i < mMonsters.Count; i++)
        {
            if (!mMonsters[i].IsDeath())
            {
                mMonsters[i].SetState(EnumActorState.Dead, EnumActorSubState.None);
            }
        }

        mMonsters.Clear();
    }

    public int GetEnemyCount()
    {
        return mMonsters.Count;
    }

    public void ResetEnemyCreatePoint()
    {
        var heroStart = ScenseManager.GetSingleton().mHeroStartPoint;
        var rightPos = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0));
    }

    public BeatType GetWarnningBeat()
    {
        // Only the first monster in the list is checked.
        if (mMonsters.Count > 0 && mMonsters[0].CanBeAttacked())
        {
            return mMonsters[0].BeatType;
        }
        else
        {
            return BeatType.None;
        }
    }

    public void MakeFirstWarnning()
    {
        if (mMonsters.Count <= 0) return;

        
        mMonsters[0].Attack();
    }

    /// <summary>
    /// 判断敌人生出的Bettype和节奏点节拍是否相同
    ///  删除该怪兽，计分
    /// </summary>
    public void ProcessHeroOperate(BeatType bt, bool force = false)
    {
        BattleState battleType = BattleManager.GetSingleton().GetBattleState();

        // With no monsters the call exits early, except in a boss battle, where AttackBoss still
        // runs.
        if (mMonsters.Count <= 0 && battleType != BattleState.Boss)
        {
            return;
        }

        bool operateEffect = false;
        // Backwards because RemoveMonster may delete the current entry. Several monsters can be
        // hit by one input when they share the beat type.
        for (int index = mMonsters.Count - 1; index >= 0; index--)
        {
            // A hit needs a matching beat (or force), an attackable monster and the detection
            // window.
            if (CompareBeatType(bt, index, force) && mMonsters[index].CanBeAttacked() && mMonsters[index].IsInDetectionTime())
            {
                var hero = OperateManager.GetSingleton().GetHero();
                hero.SendMessage(ActorMsg.ActorMsg_OperateSuccess, new object[1] { mMonsters[index].BeatType });
                BattleManager.GetSingleton().AddCombo();
                mMonsters[index].SetState(EnumActorState.Injure, EnumActorSubState.None);

                // The last hit resets the hero timeline, zooms the camera, plays the highlight
                // sound and records LastOneHitSuccess.
                if (IsLastOneHit())
                {
                    hero.ResetTimeLine();
                    CameraManager.GetSingleton().ZoomInCamera();
                    FMODAudioPlayer.SharedInstance().PlaySoundEffect(hero.GetEventAfxName("highlight"), false, false, false, 120f);
                    BattleManager.GetSingleton().LastOneHitSuccess = true;
                }
                RemoveMonster(mMonsters[index]);

                operateEffect = true;
            }
        }

        if (battleType == BattleState.Boss)
        {
            AttackBoss(bt);
        }
    }

    public bool CompareBeatType(BeatType bt, int index, bool force)
    {
        BeatType beatType = mMonsters[index].BeatType;

        // Force makes any beat type match.
        return bt == beatType || force ? true : false;
    }

    public void PauseMonsterState()
    {
        for (int i = 0; i < mMonsters.Count; i++)
        {
            Monster m = mMonsters[i];
            m.SetState(EnumActorState.None, EnumActorSubState.None);
        }
    }


    /// <summary>
    /// boss 受伤后反应，攻击强制成功
    /// </summary>
    /// <param name="boss"></param>
    public void BossInjure(Monster boss, bool NoCheckAttackResult = true)
    {
        Debug.Log("############BossInjure");
        // Each boss injury advances the section loop and counts as a successful operation for the
        // hero.
        BeatManager.GetSingleton().AddSectionLoop();

        var hero = OperateManager.GetSingleton().GetHero();
        hero.SendMessage(ActorMsg.ActorMsg_OperateSuccess, new object[] { boss.BeatType });

        GetBoss().SetState(EnumActorState.Injure, EnumActorSubState.None, false, NoCheckAttackResult);
    }

    public void NextSectionWithBoss()
    {

        BeatManager.GetSingleton().AddSectionLoop();
        // Each call lowers the boss's hp by one.
        GetBoss().mActorInfor.mHp--;
        Debug.Log("hp:" + GetBoss().mActorInfor.mHp);
    }

    /// <summary>
    /// boss 静止情况下 判定攻击销毁boss
    /// </summary>
    /// <param name="beatType"></param>
    public void AttackBoss(BeatType beatType)
    {
        Monster npc = EnemyManager.GetSingleton().GetBoss();
       

        // Same three conditions as for normal monsters: matching beat, attackable and within the
        // detection window.
        if (beatType == npc.BeatType && npc.CanBeAttacked() && npc.IsInDetectionTime())
        {

            BattleManager.GetSingleton().AddCombo();
            BossInjure(npc);
        }
    }

    public void AttackNormalMonster()
    {

    }
}
