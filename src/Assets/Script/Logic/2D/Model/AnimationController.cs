/*
 * Drives an actor's Spine skeleton on two tracks: track 0 holds looping background animations such
 * as walk or idle, while track 1 plays one-off actions layered above it. Awake captures the
 * skeleton tint. Start then finds the owning Actor, queues the default loop and subscribes to
 * Spine events, forwarding each event to EventAnalyzer with that Actor. A pending continuous
 * animation name is stored in mContinousAnim and consumed by SetContinousAnimation, while
 * SetAnimation discards it. IsAnimationPlaying and IsAnimationOver inspect only track 1.
 */
using System;

using UnityEngine;

/// <summary>
/// Chooses the loop SetUpDefaultContinuousAction queues: DEFAULT takes DefaultLayerAnim[0], IDLE
/// takes DefaultIdle.
/// </summary>
[Serializable]
public enum CONTINUOUS_ACTION
{
    DEFAULT = 0,
    IDLE = 1,
}
    
/// <summary>
/// Action Component, include moveup, down, left, right, attack ,etc
/// </summary>
public class AnimationController : MonoBehaviour {

    public Spine.Unity.SkeletonAnimation mAnimation;

    private string mCurrentAnimation;

    // belong someone 
    private Actor mBelong;

    public string[] DefaultLayerAnim = new string[]{"walk"};

    public string DefaultAttackAnim = "attack";

    public string DefaultDeadAnim = "dead";

    public string DefaultAppearAnim = "ruchang";

    public string DefaultIdle = "idle";

    public string DefaultIdleCity = "idle2";

    public string defaultDefence = "defence2";

    public string defaultDefenceSuccess = "defence";

    public string defaultFailAnim = "fail";

    public string[] DefaultAttackAnimStart = new string[]{"attack", "attack_2", "attack_3"};

    public string DefaultJumpAction = "jump";

    public string[] DefaultContinuousAnim = new string[] { "attack", "attack_2", "attack_3", "attack_5" };

    // default action LayerAnim is walk
    public CONTINUOUS_ACTION DefaultContinuousAction = CONTINUOUS_ACTION.IDLE;

    public bool ContinuousAction = true;

    /// <summary>
    /// Keeps the skeleton RGB with alpha 1; SetAlpha and UpdateAlpha change only its alpha, so the
    /// tint survives fades.
    /// </summary>
    private Color MainColor;

    private float R; // ani color
    private float G;
    private float B;

    /// <summary>
    /// Pending name for the next SetContinousAnimation call, cleared there, in SetAnimation and in
    /// CleanContinousAnim.
    /// </summary>
    public string mContinousAnim = null;

    public float CurrentTimeScale;
    public void Awake()
    {
        // If the skeleton is not built yet, MainColor keeps its default value.
        if (mAnimation.skeleton != null)
        {
            MainColor = new Color(mAnimation.skeleton.R, mAnimation.skeleton.G, mAnimation.skeleton.B, 1f);
        }
    }

    void Start() {

        mBelong = GetComponentInParent<Actor>();

        // The lines below use mAnimation.state without this check, so state must already exist
        // when Start runs.
        if (mAnimation.state != null && ContinuousAction)
        {
            SetUpDefaultContinuousAction();
        }
            
        AddEvent();

        // 连续动作播放完后播放默认动作
        mAnimation.state.End += ProessAnimationEnd;
    }


    // 设置默认连续动作
    public void SetUpDefaultContinuousAction() 
    {

        if (DefaultContinuousAction == CONTINUOUS_ACTION.DEFAULT) 
        {
            // Only the first array entry is used; an empty array throws IndexOutOfRangeException
            // here.
            if (DefaultLayerAnim[0] != string.Empty) 
            {
                mAnimation.state.AddAnimation(0, DefaultLayerAnim[0], true, 0f);
            }
        } 
        else if (DefaultContinuousAction == CONTINUOUS_ACTION.IDLE) 
        {
            if (DefaultIdle != string.Empty) 
            {
                mAnimation.state.AddAnimation(0, DefaultIdle, true, 0f);
            }
        }
        else 
        {

        }
    }

    // 设置连续动作类型
    public void SetContinuousAction(CONTINUOUS_ACTION action)
    {
        DefaultContinuousAction = action;
    }

    // 设置默认动画层
    public void SetDefaultAnimation(string animation, bool clear = true) 
    {

        // Clearing also removes any track 1 action; without clearing, the loop is queued behind
        // existing track 0 entries.
        if (clear)
            mAnimation.state.ClearTracks();

        mAnimation.state.AddAnimation(0, animation, true, 0f);
    }

    // 设置某个动作
    public void SetAnimation(string anim, bool loop = false, bool clear = false) {
        // Null or empty names leave the tracks and the pending continuous name untouched.
        if (string.IsNullOrEmpty(anim))
        {
            return;
        }
        // clear everything
        if (clear)
        mAnimation.state.ClearTracks();

        // Resetting the pose first keeps bones keyed only by the previous clip from holding its
        // values.
        mAnimation.skeleton.SetToSetupPose();
        mAnimation.state.SetAnimation(1, anim, loop);
        mContinousAnim = null;
    }

    // 判断动画是否在列表中
    public bool IsAnimationExist(string name) {
        return mAnimation.state.Data.SkeletonData.FindAnimation(name) == null ? false : true;
    }

    // 重置
    public void Reset() {

        // Only track 1 is cleared, so the track 0 loop shows again.
        mAnimation.state.ClearTrack(1);
    }

    // 获取某个动画长度
    public float GetAnimationDuration() {

        // GetCurrent returns null when no action is on track 1, and the next line would then
        // throw, so call this only while an action plays.
        Spine.TrackEntry entry = mAnimation.state.GetCurrent(1);

        return entry.AnimationEnd;
    }

    public void SetAlpha(float alpha)
    {
        MainColor.a = alpha;
        mAnimation.skeleton.SetColor(MainColor);
    }

    public void SetTimeScale(float timeScale)
    {
        mAnimation.timeScale = timeScale;
    }

    public float GetTimeScale()
    {
        return mAnimation.timeScale;
    }
    // call inner update color method;
    public void UpdateAlpha(object obj) {

        // The object must be a boxed float; a boxed double or int throws InvalidCastException.
        float alpha = (float)obj;

        MainColor.a = alpha;

        mAnimation.skeleton.SetColor(MainColor);
    }

    // 增加一个层动画
    public void AddAnimation(string ani, bool loop) {

        mAnimation.state.AddAnimation(0, ani, loop, 0);
    }

    // 设置连续播放动画
    public void SetContinousAnimation(bool loop) {
        
        mAnimation.skeleton.SetToSetupPose();
        // Set ContinousAnimation before each call, because the name is consumed here.
        mAnimation.state.SetAnimation(1, mContinousAnim, loop);
        mContinousAnim = null;
    }

    // 设置动画播放速度
    public void UpdateScale(object obj) {

        float timeScale = (float)obj;
        mAnimation.timeScale = timeScale;
    }

    // 设置连续动画状态
    public string ContinousAnimation {

        get {
            return mContinousAnim;    
        }
        set {
            mContinousAnim = value;
        }
    }

    // 清空连续动画状态
    public void CleanContinousAnim() {

        mContinousAnim = null;
    }

    // 判断某个动画是否正在执行
    public bool IsAnimationPlaying(string name) {

        if (mAnimation.state.GetCurrent(1) != null) {
            // Exact, case-sensitive name match against track 1 only; track 0 loops never count.
            return String.Compare(mAnimation.state.GetCurrent(1).Animation.Name, name) == 0 ? true : false;
        }
        return false;
    }

    // 判断动画是否结束
    public bool IsAnimationOver() {

        // True only when track 1 has no entry, for example before any action or after Reset.
        if (mAnimation.state.GetCurrent(1) == null)
            return true;

        return false;
    }

    public void PlayAnimation(string name) {
    }

    public void PauseAnimation() {
    }

    public void ResumeAnimation() {
    }

    #region Event
    // 增加事件
    public void AddEvent() {
        // Called once from Start; each extra call adds another handler, so every event would be
        // forwarded again.
        mAnimation.state.Event += ProessEvent;
    }

    // 处理动画事件
    public void ProessEvent(Spine.TrackEntry trackEntry, Spine.Event e) {
         // Events from both tracks are forwarded, always with the Actor found in Start.
         EventAnalyzer.ProcessSpineEvent(mBelong, e);
    }
    #endregion

    void ProessAnimationEnd(Spine.TrackEntry trackEntry)
    {
        // Runs whenever any entry on any track ends, resetting the pose so leftovers from the
        // finished clip do not linger.
        mAnimation.skeleton.SetToSetupPose();
    }
}
