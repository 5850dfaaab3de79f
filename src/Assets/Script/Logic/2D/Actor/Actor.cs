/*
 * Serves as the base component for 2D battle characters: it caches the transform, state and info
 * objects, parses config strings into lookup tables, tracks HP, collider-based bounds, bit flags
 * and a blinking invulnerability period. Awake builds the state objects and tables and subscribes
 * CustomUpdate to the static On_Message event, and OnDestroy unsubscribes it. BrocastMessage
 * therefore reaches each actor that has run Awake and is not yet destroyed, until
 * CleanMessageHandler empties the event. State hooks such as SetState, CustomUpdate, Death and
 * mActorType do nothing in this base and are meant to be overridden. CreateActor loads a prefab
 * from a folder chosen by actor type and returns its Actor component.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Actor : MonoBehaviour {

    /// <summary>
    /// Shared by the static On_Message event and CustomUpdate; param carries whatever arguments a
    /// given message needs.
    /// </summary>
    public delegate bool MessageHandler(ActorMsg message, params object[] param);

    /// <summary>
    /// The value -1 leaves the renderer's sorting order as authored; any other value is written to
    /// Render.sortingOrder in Awake.
    /// </summary>
    [HeaderAttribute("渲染深度,用于地图层")]
    [SpaceAttribute(10)]
    public int OrderInLayer = -1;

    // 位置相关
    [HideInInspector]
    public Transform mCachedTransform;      // 角色transform

    // 动画模块
    public AnimationController mAnimation;      // 动画控制模块
    public ActorState mState;                   // 当前状态
    /// <summary>
    /// Overriding SetState implementations copy mState into this before switching, as
    /// BossCorpseFlower does.
    /// </summary>
    public ActorState mStatePrev;               // 上一状态
    public ActorInfor mActorInfor;              // 属性信息

    protected SoundDevice mSoundDevice;         // 音频

    public Spine.Unity.SkeletonUtility mSkeletonUtility;


    [HideInInspector]
    public bool mFaceRight = false;             // 面向 true-right false-left

    public BoxCollider mCollider;               // 碰撞盒

    public AICommpnent mAICommponent;           // ai组件... 

    public MeshRenderer Render;          // 主要渲染物 模型或者精灵
    public Spine.Unity.SkeletonAnimation Skeleton;      // 骨骼动画

    public bool TalentActive;                   // 专属技能
    public SimpleEffect TalentMissEffect;       // 专属技能miss时出的提示UI

    // 战斗相关
    [SpaceAttribute(10)]
    public ATTACK_BACK_TYPE AttackBackType = ATTACK_BACK_TYPE.NONE;

    /// <summary>
    /// Maps a key to a 2D offset, filled by ParseParentPos.
    /// </summary>
    public Dictionary<string, Vector2> RelativeParentPos;

    /// <summary>
    /// Filled by ParseAction from "key:value" pairs.
    /// </summary>
    public Dictionary<string, string> ActionTable;

    // 动画列表
    private Dictionary<string, string> EventAfx;

    /// <summary>
    /// Position in this list is the actionId that GetAnimationName resolves.
    /// </summary>
    public List<string> AnimationsList;

    /// <summary>
    /// Set together with IsRunWayContinue by ParseRunAwayContinueAction.
    /// </summary>
    public string RunAwayContinueActionName = string.Empty;

    public bool IsRunWayContinue;

    public string AudioHitName;

    // 唯一标识符
    public int UDID;

    // 无敌
    public bool NoDamageStatus = false;
    /// <summary>
    /// Ticks of ShowNoDamageAnimation; it goes back to 0 only when it reaches the duration.
    /// </summary>
    private int AnimationCounter = 0;

    // 变速
    public float ZoomFactor = 1.0f;

    // 闪烁
    private bool AnimationVisible = true;

    // 移动参数
    private Vector2 mSpeed = new Vector2(0, 0);
    private Vector2 mAcc = new Vector2(0, 0);
    private Vector2 mDistance = new Vector2(0, 0);

    /// <summary>
    /// Bit set combined from ActorFlag masks through SetFlag, RemoveFlag and HasFlag.
    /// </summary>
    private int mFlag = 0;                          // 各种附加标记

    /// <summary>
    /// Subclasses call base.Awake() first, since their code relies on the objects created here.
    /// </summary>
    public virtual void Awake() {
        
        // cached position component
        mCachedTransform = base.transform;
        // cached property component
        mActorInfor = new ActorInfor();

        // OnDestroy removes an equal delegate (same target and method), so the static event does
        // not keep destroyed actors.
        On_Message += new MessageHandler(CustomUpdate);

        mState = new ActorState();
        mStatePrev = new ActorState();

        // ParseAnimations and ParseAction add to these without a null check, so they must run
        // after Awake.
        RelativeParentPos = new Dictionary<string, Vector2>();
        ActionTable = new Dictionary<string, string>();
        EventAfx = new Dictionary<string, string>();
        AnimationsList = new List<string>();
        IsRunWayContinue = true;

        if (OrderInLayer != -1)
        {
            Render.sortingOrder = OrderInLayer;
        }
    }

    /// <summary>
    /// EventAfx is not cleared here; ParseEventAfx clears it on its next call instead.
    /// </summary>
    void OnDestroy() {

        // clean event handler
        On_Message -= new MessageHandler(CustomUpdate);

        ActionTable.Clear();
        RelativeParentPos.Clear();

        AnimationsList.Clear();
    }

    public static event MessageHandler On_Message;

    /// <summary>
    /// Adds and clamps to OriginalHp: mHp 8, OriginalHp 10, hp 5 gives 13 &gt; 10, so mHp becomes
    /// 10. There is no lower bound, so mHp 3 with hp -5 gives -2.
    /// </summary>
    public void AddHp(int hp) {
        if (mActorInfor.mHp + hp <= mActorInfor.OriginalHp) {
            mActorInfor.mHp += hp;
        }
        else {
            mActorInfor.mHp = mActorInfor.OriginalHp;
        }
    }

    public void ResetHp() {
        mActorInfor.mHp = mActorInfor.OriginalHp;
        // Passes the restored HP to the background music's health parameter.
        FMODAudioPlayer.SharedInstance().SetParamBgMusicHealth(mActorInfor.mHp);
    }

    // 设置shader
    public void SetShader(string name)
    {
        Render.material.shader = Shader.Find(name);
    }
    /// <summary>
    /// SetState here is the subclass override when one exists; the base version changes nothing.
    /// </summary>
    public void StopUpdate()
    {
        PauseAnimation();
        StopMove();
        SetState(EnumActorState.None);
    }

    // 停止移动
    public void StopMove()
    {
        // Stops every iTween running on this GameObject, including MoveTo tweens started by
        // subclasses.
        iTween.Stop(gameObject);
    }

    // 播放专属技能Miss提示
    public void PlayTalentMissEffect()
    {
        TalentMissEffect.gameObject.SetActive(true);
        FMODAudioPlayer.SharedInstance().PlaySoundEffect("event:/SFX/Shield Break");
        // Activates the hint object first, then has it play its "animation" clip through its own
        // SetState.
        TalentMissEffect.SetState(EnumActorState.DefaultAction, EnumActorSubState.None, false, "animation", false, true);
    }

    // 暂停动画
    public void PauseAnimation()
    {
        // Disabling the SkeletonAnimation stops it updating; with no skeleton assigned this is a
        // no-op.
        if (Skeleton == null)
        {
            return;
        }
        if (Skeleton.enabled)
        {
            Skeleton.enabled = false;
        }
    }

    // 恢复动画
    public void ResumeAnimation()
    {
        if (Skeleton == null)
        {
            return;
        }
        if (!Skeleton.enabled)
        {
            Skeleton.enabled = true;
        }
    }

    #region configuration

    /// <summary>
    /// Expects "key,x,y|key,x,y", parsed with the invariant culture so "." is the decimal mark on
    /// any locale: "head,0.5,1.2" stores head as (0.5, 1.2). A repeated key makes Dictionary.Add
    /// throw.
    /// </summary>
    public void ParseParentPos(string str) {

        if (null == RelativeParentPos) {
            RelativeParentPos = new Dictionary<string, Vector2>();
        }

        string[] list = str.Split('|');
        for (int T = 0; T < list.Length; T ++) {

            string[] item = list[T].Split(',');
            RelativeParentPos.Add(item[0], new Vector2(float.Parse(item[1], System.Globalization.CultureInfo.InvariantCulture), float.Parse(item[2], System.Globalization.CultureInfo.InvariantCulture)));
        }
    }

    /// <summary>
    /// Appends rather than replaces: "idle|walk|attack" adds indexes 0, 1 and 2 after whatever is
    /// already in the list.
    /// </summary>
    public void ParseAnimations(string str) {
        
        string[] list = str.Split('|');
        for (int T = 0; T < list.Length; T ++) {

            AnimationsList.Add(list[T]);
        }
    }

    /// <summary>
    /// Expects "name,flag"; only a flag of exactly "1" gives true, and a string with no comma
    /// throws on items[1].
    /// </summary>
    public void ParseRunAwayContinueAction(string str) {

        string[] items = str.Split(',');

        RunAwayContinueActionName = items[0];
        IsRunWayContinue = items[1] == "1" ? true : false;
    }

    public void SetAttackBackType(int type) {
        AttackBackType = (ATTACK_BACK_TYPE)type;
    }

    /// <summary>
    /// Any type other than NONE allows an attack back.
    /// </summary>
    public bool IsAllowAttackBack() {
        return AttackBackType == ATTACK_BACK_TYPE.NONE ? false : true;
    }

    public void SetTimeScale(float time) {
        mAnimation.SetTimeScale(time);
    }

    public float GetTimeLine() {
        return mAnimation.GetTimeScale();
    }

    /// <summary>
    /// "0" means no actions; otherwise "key:value|key:value", and a repeated key makes Add throw.
    /// </summary>
    public void ParseAction(string str) {

        if (str == "0") {
            return;
        }

        string[] list = str.Split('|');
        for (int T = 0; T < list.Length; T ++) {

            string[] item = list[T].Split(':');
            ActionTable.Add(item[0], item[1]);
        }
    }
    #endregion 

    #region AFX

    /// <summary>
    /// Specialeffect
    /// </summary>
    /// <param name="eventAfx"></param>
    public void ParseEventAfx(string eventAfx) {

        if (null == EventAfx) {
            EventAfx = new Dictionary<string, string>();
        }

        // Cleared first so each call replaces the previous table.
        EventAfx.Clear();

        // "0" or "none" leaves the table empty.
        if (eventAfx == "0" || String.Compare(eventAfx, "none") == 0) {

            return;
        }

        // Expects "type#name|type#name"; entries whose name is "null" are skipped, so
        // "hit#spark|die#null" stores only hit to spark.
        string[] list = eventAfx.Split('|');

        string type = string.Empty;
        string name = string.Empty;

        for (int T = 0; T < list.Length; T ++) {

            string[] item = list[T].Split('#');
            
            type = item[0];
            name = item[1];

            if (name != "null") {
                EventAfx.Add(type, name);
            }
        }
    }

    // 无敌
    public void SetNoDamageStatus(bool status, bool showBlink = true, int duration = GameDefine.NO_DAMAGE_BLINK_COUNT) {

        // Passing false only clears the flag; a coroutine already running keeps going and clears
        // the flag itself when it finishes.
        NoDamageStatus = status;

        if (NoDamageStatus)
            StartCoroutine(ShowNoDamageAnimation(showBlink, duration));
    }

    /// <summary>
    /// Every 0.05 s it toggles visibility and counts one tick, so a duration of 20 lasts about one
    /// second. It stops when the battle ends or the count reaches duration, and both exits make the
    /// renderer visible and stop the loop sound.
    /// </summary>
    public IEnumerator ShowNoDamageAnimation(bool showBlink, int duration) {

        FMODAudioPlayer.SharedInstance().PlaySoundEffect("event:/SFX/immortality", true);

        while (true) {

            // This exit leaves AnimationCounter and NoDamageStatus unchanged.
            if (BattleManager.GetSingleton().GetBattleState() == BattleState.End) {

                ShowAnimation();

                FMODAudioPlayer.SharedInstance().StopAudioEffect("event:/SFX/immortality");
                yield break;
            }

            yield return new WaitForSeconds(0.05f);
            // The toggle and the count still run when showBlink is false; only the renderer change
            // is skipped.
            AnimationVisible = !AnimationVisible;

            if (showBlink) 
            {

                if (AnimationVisible) {
                    ShowAnimation();
                }
                else {

                    HideAnimation();
                }
            }

            AnimationCounter ++;
            if (AnimationCounter >= duration) 
            {
                // Reset so the next invulnerability period counts from zero.
                AnimationCounter = 0;
                NoDamageStatus = false;
                ShowAnimation();
                FMODAudioPlayer.SharedInstance().StopAudioEffect("event:/SFX/immortality");
                yield break;
            }
        }
    }

    // 停止闪烁
    public void StopNoDamageAnimation()
    {
        if (!NoDamageStatus)
        {
            return;
        }
        // The running coroutine then increments past this value, so with the default duration it
        // ends on its next tick.
        AnimationCounter = GameDefine.NO_DAMAGE_BLINK_COUNT;
    }

    public void HideAnimation() {
        Render.enabled = false;
    }

    public void ShowAnimation() {
        Render.enabled = true;
    }

    // 变速
    public void SetScale(float zoomFactor)
    {
        // Sets z scale to 0; ZoomFactor is not updated here.
        transform.localScale = new Vector3(zoomFactor, zoomFactor, 0.0f);
    }

    // 设置透明度
    public void SetAlpha(float alpha)
    {
        mAnimation.SetAlpha(alpha);
    }

    /// <summary>
    /// Only -1 and indexes past the end map to empty: with three names, actionId 3 fails 3 &gt; 2
    /// and returns empty.
    /// </summary>
    public string GetAnimationName(int actionId) {

        int total = AnimationsList.Count;

        if (actionId == -1 || actionId > total - 1) {
            return string.Empty;
        }

        return AnimationsList[actionId];
    }

    /// <summary>
    /// Unknown names and a missing table both give an empty string, so callers test for empty
    /// rather than null.
    /// </summary>
    public string GetEventAfxName(string name) {

        if (EventAfx == null) {
            return string.Empty;
        }

        if (!EventAfx.ContainsKey(name)) {
            return string.Empty;
        }

        return EventAfx[name];
    }
    #endregion

    #region player method
    public int GetHP() {

        return mActorInfor.mHp;
    }

    public void PlayAudioHit() {

        FMODAudioPlayer.SharedInstance().PlaySoundEffect(AudioHitName);
    }

    #endregion

    #region virtual method
    // ActorState inited
    public virtual void InitActor() {
    }

    /// <summary>
    /// The base state hooks accept every request without changing anything.
    /// </summary>
    public virtual bool EnterState(EnumActorState _state, EnumActorSubState _subState = EnumActorSubState.None) {
        return true;
    }

    public virtual bool EndState(EnumActorState _state, EnumActorSubState _subState = EnumActorSubState.None) {
        return true;
    }

    public virtual bool SetState(EnumActorState _state, EnumActorSubState _subState = EnumActorSubState.None, bool forceSet = false, params object[] param) {
        return true;
    }

    /// <summary>
    /// Changes only the substate; mStatePrev is left as it is.
    /// </summary>
    public void SetSubState(EnumActorSubState _substate) {
        mState.SubState = _substate;
    }

    public bool CheckState(EnumActorState _state) {
        return mState.State == _state;
    }

    public void PlayAfx(string name) {

        if (name == "LV_HINT_1_1_1") {
            Debug.Log("DFF");
        }
    }

    // 设置输入速度
    public void SetSpeedX(float speedx) {

        if (mActorType == ActorType.Hero) {
            Debug.Log(string.Empty);
        }
        // Only stores the value; GetSpeed reads it back.
        mSpeed.x = speedx;
    }

    public void SetSpeedY(float speedy) {

        mSpeed.y = speedy;
    }

    #endregion

    #region protected method
    protected void UpdateMove() {
    }

    // 角色移动
    protected void MoveDistance(Vector3 _dis) {

        // Transform.Translate defaults to local space, so the offset follows the actor's rotation.
        mCachedTransform.Translate(_dis);
    }

    #endregion

    #region public method get /set
    public Vector2 GetSpeed() {
        return mSpeed;
    }

    /// <summary>
    /// Returns the controller's skeleton, which may differ from the Skeleton field.
    /// </summary>
    public Spine.Unity.SkeletonAnimation GetSkeletonAnimation() {

        return mAnimation.mAnimation;
    }
    #endregion

    #region Message
    /// <summary>
    /// Invokes every subscribed handler in turn; the multicast call returns only the last handler's
    /// result, and this method discards it.
    /// </summary>
    public static void BrocastMessage(ActorMsg message, params object[] param) {

        if (On_Message != null) {
            On_Message(message, param);
        }
    }

    /// <summary>
    /// Removes all subscribers, including live actors; since subscription happens only in Awake,
    /// they receive no further broadcasts.
    /// </summary>
    public static void CleanMessageHandler() {
        On_Message = null;
    }

    // 发送无限制回调
    public bool SendMessage(ActorMsg message, params object[] param) {

        // Calls this actor's own handler directly, bypassing the static event.
        return CustomUpdate(message, param);
    }

    // 发送到特定的物体回调
    public bool SendMessage(ActorMsg message, Actor reciever, params object[] param) {

        // reciever must be non-null.
        return reciever.CustomUpdate(message, param);
    }

    // Receive And dealt
    public virtual bool CustomUpdate(ActorMsg message, params object[] param) {
        return true;
    }
    #endregion

    #region virtual method
    /// <summary>
    /// Subclasses return their own type; SetSpeedX and SetContinousAnim branch on it.
    /// </summary>
    public virtual ActorType mActorType {
        get {
            return ActorType.None;
        }
    }

    // 死亡处理函数
    public virtual void Death() {
    }

    public bool IsDeath() {

        // Only Dead counts; an actor in Dying still returns false.
        return mState.State == EnumActorState.Dead ? true : false;
    }

    // 受伤动作
    public void PlayInjureAction(bool loop, bool clear = false) {

        if (mAnimation != null) {

            // Uses the controller's DefaultDeadAnim as the injure clip.
            mAnimation.SetAnimation(mAnimation.DefaultDeadAnim, loop, clear);
        }
    }

    public float GetPositionX() {
        return mCachedTransform.position.x;
    }

    public float GetPositionY() {
        return mCachedTransform.position.y;
    }

    // 获取左边位置
    public float GetLeft() {
        // Bounds come from collider size centred on the transform's x, with the collider centre
        // offset ignored: x 5 and width 2 give left 4 and right 6.
        return GetPositionX() - GetWidth() * 0.5f;
    }

    public float GetRight() {
        return GetPositionX() + GetWidth() * 0.5f;
    }

    public float GetWidth() {
        return mCollider.size.x;
    }

    public float GetHeight() {
        return mCollider.size.y;
    }

    /// <summary>
    /// 获取和某个物体的距离 和我的右侧距离
    /// </summary>
    /// <param name="act"></param>
    /// <returns></returns>
    public float GetDistanceWithActor(Actor act) {
        // Positive when act lies entirely to the left: my left 4 minus its right 1 gives 3;
        // overlap gives a negative value.
        return GetLeft() - act.GetRight();
    }

    // 攻击
    public virtual void Attack() { }

    // 受击
    public virtual void Injure() 
    {
    }

    #endregion

    #region flag operation
    public void SetFlag(int flag) {
        // SetFlag(HitBack | FirstAttack) on 0 gives 0x09; RemoveFlag(FirstAttack) then leaves
        // 0x01.
        mFlag |= flag;
    }

    public void RemoveFlag(int flag) {
        mFlag &= ~flag;
    }

    public void ResetFlag() {
        mFlag = 0;
    }

    public bool HasFlag(int flag) {
        // True if any bit of the mask is set, not necessarily all of them.
        return (mFlag & flag) != 0 ? true : false;
    }
    #endregion

    public void SetContinousAnim(string anim) {

        // A hero still holding FirstAttack queues its default attack clip instead of anim.
        if (mActorType == ActorType.Hero && 
            HasFlag(ActorFlag.FirstAttack)) {
            mAnimation.ContinousAnimation = mAnimation.DefaultAttackAnim;
        }
        else {
            mAnimation.ContinousAnimation = anim;
        }

        // Every call marks the actor Stiff, whichever clip was queued.
        SetSubState(EnumActorSubState.Stiff);
    }

    public bool CheckContinousAttack() {

        // Playing the queued clip also clears FirstAttack, so the next SetContinousAnim uses the
        // clip it is given.
        if (mAnimation.ContinousAnimation != null) {

            mAnimation.SetContinousAnimation(false);
            RemoveFlag(ActorFlag.FirstAttack);
            return true;
        }
        return false;
    }

    public void CleanContiousAnim() {
        mAnimation.CleanContinousAnim();
    }

    /// <summary>
    /// Soldier and Boss share the Monster folder; any other type gives an empty path.
    /// </summary>
    public static string GetActorResPath(ActorType _type) {

        switch (_type) {

            case ActorType.Hero:
                return "Actor/Player/";

            case ActorType.Soldier:
                return "Actor/Monster/";

            case ActorType.Boss:
                return "Actor/Monster/";

            case ActorType.Pet:
                return "Actor/Pet/";

            case ActorType.NPC:
                return "Actor/Other/";
        }

        return string.Empty;
    }

    public static Actor CreateActor(ActorType actorType, string actorModel, Transform parent)
    {
        // For example, Hero with model "Knight" loads "Actor/Player/Knight".
        string resName = GetActorResPath(actorType) + actorModel;
        GameObject target = Instantiate(Resources.Load(resName)) as GameObject;
        target.transform.SetParent(parent);
        // Local position and scale are reset after parenting, so the instance sits at the parent's
        // origin with unit scale.
        target.transform.localPosition = Vector3.zero;
        target.transform.localScale = Vector3.one;

        // Returns null if the prefab has no Actor-derived component.
        Actor actor = target.GetComponent<Actor>();
        return actor;
    }
}

/// <summary>
/// Each mask uses a separate bit, so the masks can be combined with |.
/// </summary>
public class ActorFlag {

    public static int HitBack           = 0x01;         // 沿受击方向
    public static int DestroyOnAtk      = 0x02;         
    public static int GoToHeroWhenNear  = 0x04;
    public static int FirstAttack       = 0x08;         // 要播放第一个攻击动画
}
