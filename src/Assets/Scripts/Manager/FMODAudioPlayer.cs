/*
 * Wraps FMOD Studio playback for a Unity scene behind one static instance that is set in Awake.
 * Sound effects either play once and are released at once, or are cached by event path in
 * OneShotList so they can later be stopped, paused or checked. Background music and the music
 * library each keep one long-lived EventInstance, which is stopped, released and rebuilt through
 * CreateEvent whenever a new track is requested. CreateEvent writes the shared ParameterInstance
 * fields, so the health and phonograph setters act on whichever instance was created last.
 * Timeline markers from the background music reach the static EventStateCallBack and are passed on
 * to the single static MarkerDelegate.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using AOT;

/// <summary>
/// FMOD音效管理器
/// SoundEffect：1对1，使用PlayOneShot，可直接播放。使用实例进行播放，一直后直接释放实例
/// MusicEvent：1对多，实例播放时多个实例进行切换，只用新建一个实例，循环引用
/// Control Volume：控制音量
/// </summary>
public class FMODAudioPlayer : MonoBehaviour
{
    //音量控制参数
    public const string PARAM_HEALTH = "Health";      //参数生命值
    /// <summary>
    /// These names are passed to getParameter on each new instance; when an event lacks one, the
    /// null check after the lookup skips setting it.
    /// </summary>
    public const string PARAM_INTENSITY = "intensity";                  //音乐强度
    public const string PARAM_PLAIN = "plain";                          //是否为引导关参数(0) 是(1)
    public const string PARAM_PHONOGRAPH = "Phonograph";                //留声机
    public const string PARAM_LANGUAGE = "language";                    //语言
    public const string PARAM_BPM = "BPM";                              //BPM

    /// <summary>
    /// The last component to run Awake wins; SharedInstance returns null until one has run.
    /// </summary>
    private static FMODAudioPlayer Instance;

    public FMOD.Studio.EventInstance BackgroundMusicEvent;              //背景音乐
    public FMOD.Studio.EventInstance SfxVoumeEvent;                     //音量调试事件
    public FMOD.Studio.EventInstance MusicLibEvent;                     //音乐库

    public FMOD.Studio.ParameterInstance BackgroundMusicHealthParameter;//背景音乐生命值
    public FMOD.Studio.ParameterInstance BackgroundMusicIntensityParameter;//背景音乐强度
    public FMOD.Studio.ParameterInstance GuideSectionParameter;         //引导关参数
    public FMOD.Studio.ParameterInstance HomeTownMusicEffectParameter;  //留声机参数
    public FMOD.Studio.ParameterInstance LanguageSeParameter;           //音效语言参数
    public FMOD.Studio.ParameterInstance LanguageSfxSeParameter;        //音乐语言参数
    public FMOD.Studio.ParameterInstance SfxBPMParameter;               //音效事件bpm

    /// <summary>
    /// Held in a field so the delegate handed to native FMOD stays reachable and is not
    /// garbage-collected while registered; it is cleared whenever the background instance is
    /// released.
    /// </summary>
    public FMOD.Studio.EVENT_CALLBACK EventCallBack;                    //背景音乐回调

    /// <summary>
    /// Keyed by event path; PreLoadSoundEffect and PlaySoundEffect with addList fill it, and the
    /// stop, pause, resume and AudioFinish calls read it.
    /// </summary>
    public OneShotListExtend OneShotList;                               //保存单次播放的实例

    public delegate void EventMarkerDelegate(string name, int position);//事件Marker回调
    /// <summary>
    /// Static because EventStateCallBack is static; it holds one listener, which each
    /// RegisterMarkerDelegate replaces.
    /// </summary>
    static public EventMarkerDelegate MarkerDelegate;

    /// <summary>
    /// Must be true for PlaySoundEffect, PlayBackgroundMusic, PlayBackgroundMusicWithReduceVolume
    /// and PlayMusicLib to do anything; PlayOneShot and PlaySfxVolume do not check it.
    /// </summary>
    public bool AudioFlag;                                              //音效开关

    public FMOD.Studio.EventInstance PerfectSoundEvent;

    /// <summary>
    /// -1 means no reduced volume is waiting to be restored; ReduceBgMusicVolumeShortTime sets it
    /// and ResumeBgMusicVolume consumes it.
    /// </summary>
    private float PreviousMusicVolume = -1f;

    /// <summary>
    /// Written by PauseBackgroundMusic and read by ResumeBackgroundMusic to seek back to the paused
    /// position.
    /// </summary>
    public int timePos;  //时间线位置

    void Awake()
    {
        FMODAudioPlayer.Instance = this;

        // Created here so OneShotList calls made after Awake have a list to work on; OnDestroy
        // sets it back to null.
        OneShotList = new OneShotListExtend();
    }

    public static bool IsInitialized()
    {
        return Instance != null;
    }

    //注册Marker回调
    public void RegisterMarkerDelegate(EventMarkerDelegate del)
    {
        // Replaces any earlier listener rather than adding to it.
        FMODAudioPlayer.MarkerDelegate = new EventMarkerDelegate(del);
    }

    public static FMODAudioPlayer SharedInstance()
    {
        if (Instance != null)
        {
            return Instance;
        }
        return null;
    }

    //播放战斗胜利音效
    public void PlayPerfectSound()
    {

    }

    public void PreLoadSoundEffect(string name)
    {
        // The instance is created but not started; a later PlaySoundEffect with addList true finds
        // it under the same name and starts it.
        var ins = FMODUnity.RuntimeManager.CreateInstance(name);
        OneShotList.Add(name, ins);
    }

    /// <summary>
    /// 直接播放音效
    /// </summary>
    /// <param name="name"></param>
    public void PlayOneShot(string name)
    {
        FMODUnity.RuntimeManager.PlayOneShot(name);
    }

    /// <summary>
    /// 播放音效
    /// </summary>
    /// <param name="name"></param>
    /// <param name="addList">保存进单次播放列表</param>
    /// <param name="Language">语音参数</param>
    /// <param name="BPM">bpm</param>
    /// <param name="BPMVal">bpm 值</param>
    public void PlaySoundEffect(string name, bool addList = false, bool Language = false, bool BPM = false, float BPMVal = 120f)
    {
        // Logged before the AudioFlag check, so suppressed requests still show up in the log.
        Debug.Log("sound name :" + name);
        if (!AudioFlag)
        {
            return;
        }

        if (name == null || name == string.Empty)
        {
            return;
        }

        // The cached path keeps the instance in OneShotList so it can be restarted, stopped or
        // paused later; the other path releases it right after start.
        if (addList)
        {
            FMOD.Studio.EventInstance ins = OneShotList.Get(name);
            // Falls back to full volume 1 when no player data exists yet.
            float vol = ProxyManager.playerDataProxy == null ? 1f : ProxyManager.playerDataProxy.SoundEffectVolume;
            if (ins != null)
            {
                SetParam(ins, Language, BPM, BPMVal);
                ins.setVolume(vol);
                ins.start();
            }
            else
            {
                ins = FMODUnity.RuntimeManager.CreateInstance(name);
                SetParam(ins, Language, BPM, BPMVal);
                ins.setVolume(vol);
                ins.start();
                OneShotList.Add(name, ins);
            }
        }
        else
        {
            FMOD.Studio.EventInstance ins = FMODUnity.RuntimeManager.CreateInstance(name);
            // Without player data, this path leaves the instance at its default volume, while the
            // cached path sets 1.
            if (ProxyManager.playerDataProxy != null)
            {
                ins.setVolume(ProxyManager.playerDataProxy.SoundEffectVolume);
            }
            SetParam(ins, Language, BPM, BPMVal);
            ins.start();
            // Release marks the instance to be freed once it stops playing, so nothing here has to
            // track it.
            ins.release();
        }
    }

    #region 设置音效参数
    public void SetLanguageSfxParam(FMOD.Studio.EventInstance instance)
    {
        instance.getParameter(PARAM_LANGUAGE, out LanguageSfxSeParameter);
        if (LanguageSfxSeParameter != null)
        {
            // The language index is cast to float because FMOD parameter values are floats.
            LanguageSfxSeParameter.setValue((float)LanguageManager.GetSingleton().GetLanguageIndex());
        }
    }

    public void SetBPMParam(FMOD.Studio.EventInstance instance, float bpm)
    {
        instance.getParameter(PARAM_BPM, out SfxBPMParameter);
        if (SfxBPMParameter != null)
        {
            float bpmval = 0.0f;

            // The cast truncates, so 130.9 maps like 130 and gives 1.00; any BPM not listed,
            // including PlaySoundEffect's default of 120, gives 0.
            switch ((int)bpm)
            {
                case 100: bpmval = 0.99f; break;
                case 130: bpmval = 1.00f; break;
                case 140: bpmval = 2.00f; break;
                case 150: bpmval = 3.00f; break;
                case 160: bpmval = 4.00f; break;
                default: bpmval = 0f; break;
            }
            SfxBPMParameter.setValue(bpmval);
        }
    }

    public void SetParam(FMOD.Studio.EventInstance instance, bool Language, bool BPM, float BPMVal)
    {
        if (Language)
        {
            SetLanguageSfxParam(instance);
        }

        if (BPM)
        {
            SetBPMParam(instance, BPMVal);
        }
    }

    #endregion

    /// <summary>
    /// 设置留声机参数
    /// </summary>
    /// <param name="val"></param>
    public void SetParamPhonograph(float val)
    {
        // This field is filled only when CreateEvent builds the hometown event, so it may be null
        // or may point at an older instance.
        if (HomeTownMusicEffectParameter != null)
        {
            HomeTownMusicEffectParameter.setValue(val);
        }
    }

    //------------------------------------------------------------------------------
    #region Reduce Volume

    public void ReduceBgMusicVolumeShortTime(float ratio)
    {
        float vol = 0f, fm = 0f;
        BackgroundMusicEvent.getVolume(out vol, out fm);
        // Only lowers the volume, never raises it: with a current volume of 0.8 and a ratio of
        // 0.3, 0.8 is saved and the volume drops to 0.3; with a current volume of 0.2, nothing
        // changes and the saved value stays as it was.
        if (vol > ratio)
        {
            PreviousMusicVolume = vol;
            BackgroundMusicEvent.setVolume(ratio);
        }
    }

    //降低音量并播放背景音乐
    public void PlayBackgroundMusicWithReduceVolume(string name, float ratio)
    {
        //音效是否可用
        if (!AudioFlag)
        {
            return;
        }

        //背景音乐实例是否存在
        if (BackgroundMusicEvent != null)
        {
            //先停止之前的背景音乐
            BackgroundMusicEvent.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
            BackgroundMusicEvent.release();
            BackgroundMusicEvent = null;
            // The callback field is cleared together with the released instance; CreateEvent
            // attaches a new callback to the replacement.
            EventCallBack = null;

            //重新创建音效
            CreateEvent(out BackgroundMusicEvent, name);
        }
        else
        {
            CreateEvent(out BackgroundMusicEvent, name);
        }

        //调低背景音乐
        ReduceBgMusicVolumeShortTime(ratio);

        //开始播放
        BackgroundMusicEvent.start();
    }

    //恢复背景音乐的音量--还原调至音量前的值
    public void ResumeBgMusicVolume()
    {
        //复原音乐音量
        if (PreviousMusicVolume > ProxyManager.playerDataProxy.MusicVolume)
        {
            // Caps the restored value at the player's current music setting: if 0.8 was saved and
            // the setting is 0.5, then 0.5 is restored. This requires ProxyManager.playerDataProxy
            // to be set.
            PreviousMusicVolume = ProxyManager.playerDataProxy.MusicVolume;
        }
        // When nothing was reduced, the current volume is kept.
        if (PreviousMusicVolume != -1f)
        {
            BackgroundMusicEvent.setVolume(PreviousMusicVolume);
            // Reset to the sentinel so that a second call does nothing.
            PreviousMusicVolume = -1f;
        }
    }
    #endregion

    //------------------------------------------------------------------------------

    #region  Sound Effect
    //播放音效调试
    public void PlaySfxVolume(string name)
    {
        // Filled by getPlaybackState below; only the PLAYING value matters.
        FMOD.Studio.PLAYBACK_STATE state = new FMOD.Studio.PLAYBACK_STATE();
        //创建并开始播放
        if (SfxVoumeEvent == null)
        {
            // One instance is reused for every call, so the name only matters on the first call,
            // which creates it.
            SfxVoumeEvent = FMODUnity.RuntimeManager.CreateInstance(name);
            SfxVoumeEvent.setVolume(ProxyManager.playerDataProxy.SoundEffectVolume);
            SfxVoumeEvent.start();
        }
        else if (SfxVoumeEvent != null)
        {
            SfxVoumeEvent.setVolume(ProxyManager.playerDataProxy.SoundEffectVolume);
            SfxVoumeEvent.getPlaybackState(out state);
            // While the sound is still playing, calls only update its volume, so rapid repeats do
            // not restart it.
            if (state != FMOD.Studio.PLAYBACK_STATE.PLAYING)
            {
                SfxVoumeEvent.start();
            }
        }
    }

    //停止音效
    public void StopAudioEffect(string key = "")
    {
        if (OneShotList == null)
        {
            return;
        }

        // An empty key stops every cached effect.
        if (key == string.Empty)
        {
            OneShotList.StopAll();
        }
        else
        {
            OneShotList.Stop(key);
        }
    }

    //音效是否播放完成
    public bool AudioFinish(string name)
    {
        return OneShotList.AudioFinish(name);
    }

    //暂停所有音效
    public void PauseAllAudioEffect()
    {
        OneShotList.PauseAll();
    }

    //暂停音效
    public void PauseAudioEffect(string name)
    {
        OneShotList.Pause(name);
    }

    //恢复所有音效
    public void ResumeAllAudioEffect()
    {
        OneShotList.ResumeAll();
    }

    //恢复音效
    public void ResumeAudioEffect(string name)
    {
        OneShotList.Resume(name);
    }
    #endregion

    //---------------------------------------------------------------------------------------------------------

    //播放音乐库
    public void PlayMusicLib(string name)
    {
        if (!AudioFlag)
        {
            return;
        }

        // The previous library track is stopped and released before the new one replaces it.
        if (MusicLibEvent != null)
        {
            MusicLibEvent.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
            MusicLibEvent.release();
        }

        // Goes through CreateEvent, which points the shared parameter fields at this new instance;
        // the marker callback is attached only when the target is BackgroundMusicEvent.
        CreateEvent(out MusicLibEvent, name);
        // Requires ProxyManager.playerDataProxy; unlike PlayBackgroundMusic, there is no fallback
        // to 1.
        MusicLibEvent.setVolume(ProxyManager.playerDataProxy.MusicVolume);
        MusicLibEvent.start();
    }

    //播放背景音乐
    public void PlayBackgroundMusic(string name, bool resume = false, int timeline = 0)
    {
        //音效是否可用
        if (!AudioFlag)
        {
            return;
        }

        //背景音乐实例是否存在
        if (BackgroundMusicEvent != null)
        {
            BackgroundMusicEvent.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
            BackgroundMusicEvent.release();
            BackgroundMusicEvent = null;
            EventCallBack = null;
            // Recreating the instance drops any pause state, so timeline and volume are applied
            // again below.
            CreateEvent(out BackgroundMusicEvent, name);
        }
        else
        {
            CreateEvent(out BackgroundMusicEvent, name);
        }

        float vol = ProxyManager.playerDataProxy == null ? 1f : ProxyManager.playerDataProxy.MusicVolume;

        //恢复背景音乐音量
        if (resume)
        {
            // With resume set, the only volume change is restoring a value saved by
            // ReduceBgMusicVolumeShortTime; if none is saved, setVolume is not called on the new
            // instance.
            ResumeBgMusicVolume();
        }
        else
        {
            BackgroundMusicEvent.setVolume(vol);
        }

        //返回至暂停时位置
        if (timeline != 0)
        {
            // A timeline of 0 means start from the beginning with no seek; passing the timePos
            // saved by PauseBackgroundMusic continues from that point, in milliseconds.
            BackgroundMusicEvent.setTimelinePosition(timeline);
        }

        // The seek and volume are applied before start, so the track begins at the intended point
        // and level.
        BackgroundMusicEvent.start();
    }

    //设置音量
    public void SetVolume(float vol)
    {
        // Unlike SetMusicVolume, this assumes a background instance exists.
        BackgroundMusicEvent.setVolume(vol);
    }

    //获取时间线
    public void GetTimeLine(out int position)
    {
        BackgroundMusicEvent.getTimelinePosition(out position);
    }

    //获取音乐库时间线
    public void GetMusicLibTimeLine(out int position)
    {
        if (MusicLibEvent != null)
        {
            MusicLibEvent.getTimelinePosition(out position);
        }
        else
        {
            // With no library instance, the position reads as 0.
            position = 0;
        }
    }

    //设置音乐库时间线
    public void SetMusicLibTimeLine(int position)
    {
        if (MusicLibEvent != null)
        {
            MusicLibEvent.setTimelinePosition(position);
        }
    }

    //获取音乐库音乐状态
    public FMOD.Studio.PLAYBACK_STATE GetMusicLibPlayState()
    {
        if (MusicLibEvent == null)
        {
            // A missing instance is reported as STOPPED, so callers can poll without a null check.
            return FMOD.Studio.PLAYBACK_STATE.STOPPED;
        }
        FMOD.Studio.PLAYBACK_STATE state;
        MusicLibEvent.getPlaybackState(out state);
        return state;
    }

    //释放声音
    void OnDestroy()
    {
        // The static delegate is cleared so that marker events no longer reach a listener through
        // this destroyed component.
        MarkerDelegate = null;
        EventCallBack = null;

        if (BackgroundMusicEvent != null)
        {
            BackgroundMusicEvent.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
            BackgroundMusicEvent.release();
            BackgroundMusicEvent = null;
        }

        if (SfxVoumeEvent != null)
        {
            SfxVoumeEvent.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
            SfxVoumeEvent.release();
            SfxVoumeEvent = null;
        }

        // Stops cached effects immediately before the list is dropped.
        OneShotList.StopAll(FMOD.Studio.STOP_MODE.IMMEDIATE);
        OneShotList = null;

        if (PerfectSoundEvent != null)
        {
            PerfectSoundEvent.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
            PerfectSoundEvent.release();
            PerfectSoundEvent = null;
        }
    }

    //设置时间线
    public void SetTimeLine(int position)
    {
        BackgroundMusicEvent.setTimelinePosition(position);
    }

    //创建事件
    public void CreateEvent(out FMOD.Studio.EventInstance instance, string name)
    {
        // Callers pass in the field to fill. This method also overwrites the shared
        // ParameterInstance fields with the new instance's lookups, so after a library track is
        // created, SetParamBgMusicHealth acts on that track's parameter, or does nothing if it has
        // none.
        instance = FMODUnity.RuntimeManager.CreateInstance(name);
        instance.getParameter(PARAM_HEALTH, out BackgroundMusicHealthParameter);
        if (BackgroundMusicHealthParameter != null)
        {
            // These starting values are written into every new instance that has the matching
            // parameters.
            BackgroundMusicHealthParameter.setValue(5f);
        }

        instance.getParameter(PARAM_INTENSITY, out BackgroundMusicIntensityParameter);
        if (BackgroundMusicIntensityParameter != null)
        {
            BackgroundMusicIntensityParameter.setValue(4.5f);
        }

        instance.getParameter(PARAM_LANGUAGE, out LanguageSeParameter);
        if (LanguageSeParameter != null)
        {
            LanguageSeParameter.setValue((float)LanguageManager.GetSingleton().GetLanguageIndex());
        }

        instance.getParameter(PARAM_PLAIN, out GuideSectionParameter);
        if (GuideSectionParameter != null)
        {
            GuideSectionParameter.setValue(0f);
        }

        // The phonograph parameter is looked up only for this event path, so
        // HomeTownMusicEffectParameter keeps pointing at the last hometown instance.
        if (name == @"event:/Music/hometown")
        {
            instance.getParameter(PARAM_PHONOGRAPH, out HomeTownMusicEffectParameter);
            if (HomeTownMusicEffectParameter != null)
            {
                HomeTownMusicEffectParameter.setValue(0f);
            }
        }

        // When the caller passed BackgroundMusicEvent, the out parameter aliases that field, so
        // this comparison holds and marker callbacks are attached to the background track.
        if (instance == BackgroundMusicEvent)
        {
            EventCallBack = new FMOD.Studio.EVENT_CALLBACK(EventStateCallBack);
            // Only timeline markers are requested, which is the one type EventStateCallBack
            // handles.
            BackgroundMusicEvent.setCallback(EventCallBack, FMOD.Studio.EVENT_CALLBACK_TYPE.TIMELINE_MARKER);
        }
    }

    //设置声音
    public void SetMusicVolume(float value)
    {
        if (BackgroundMusicEvent != null)
        {
            BackgroundMusicEvent.setVolume(value);
        }
    }

    //获取音乐库时长
    public int getMusicLibLength()
    {
        FMOD.Studio.EventDescription describe;
        // Requires a current library instance; the length comes from its event description, in
        // milliseconds.
        MusicLibEvent.getDescription(out describe);
        int length = 0;
        describe.getLength(out length);

        return length;
    }

    //事件回调
    [MonoPInvokeCallback(typeof(FMOD.Studio.EVENT_CALLBACK))]
    static public FMOD.RESULT EventStateCallBack(FMOD.Studio.EVENT_CALLBACK_TYPE type, System.IntPtr eventInstance, System.IntPtr parameters)
    {
        // Called from native FMOD, which is why the method is static and marked for AOT callbacks;
        // it reaches managed code only through the static MarkerDelegate.
        if (type == FMOD.Studio.EVENT_CALLBACK_TYPE.TIMELINE_MARKER)
        {
            // parameters points to a native marker structure, which is copied into a managed
            // struct before its name and position are read.
            var param = (FMOD.Studio.TIMELINE_MARKER_PROPERTIES)Marshal.PtrToStructure(parameters, typeof(FMOD.Studio.TIMELINE_MARKER_PROPERTIES));

            if (MarkerDelegate != null)
            {
                Debug.Log("-------------------------:marker name:" + (string)param.name + ",position:" + param.position);
                DebugInfoWindow.GetInstance().DebugString = string.Empty + (string)param.name + "," + param.position;
                MarkerDelegate((string)param.name, param.position);
            }
        }

        // OK is returned for every callback type, including the types ignored here.
        return FMOD.RESULT.OK;
    }

    /// <summary>
    /// 设置生命值
    /// </summary>
    /// <param name="value"></param>
    public void SetParamBgMusicHealth(float value)
    {
        // Acts on the Health parameter of the instance most recently built by CreateEvent.
        if (BackgroundMusicHealthParameter != null)
        {
            BackgroundMusicHealthParameter.setValue(value);
        }
    }

    //停止播放
    public void StopBackgroundMusic()
    {
        if (BackgroundMusicEvent != null)
        {
            // The instance is stopped but not released, so the field stays non-null.
            BackgroundMusicEvent.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
        }
    }

    //暂停播放
    public void PauseBackgroundMusic()
    {
        if (BackgroundMusicEvent != null)
        {
            BackgroundMusicEvent.setPaused(true);
            // The position is read after pausing so that ResumeBackgroundMusic can seek back to
            // it.
            BackgroundMusicEvent.getTimelinePosition(out timePos);
            Debug.Log("timePos:" + timePos);
        }
    }

    //停止音乐库
    public void ClearMusicLib()
    {
        if (MusicLibEvent != null)
        {
            MusicLibEvent.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
            // The field is cleared, so a later ResumeMusicLib(name) starts the track anew through
            // PlayMusicLib.
            MusicLibEvent = null;
        }
    }

    //恢复音乐库
    public void ResumeMusicLib(string name)
    {
        // Unpauses an existing instance; when there is none, it starts the named track from
        // scratch.
        if (MusicLibEvent != null)
        {
            MusicLibEvent.setPaused(false);
        }
        else
        {
            PlayMusicLib(name);
        }
    }

    //暂停音乐库
    public void PauseMusicLib()
    {
        if (MusicLibEvent != null)
        {
            MusicLibEvent.setPaused(true);
        }
    }

    //恢复音乐库
    public void ResumeMusicLib()
    {
        if (MusicLibEvent != null)
        {
            MusicLibEvent.setPaused(false);
        }
    }

    //恢复背景音乐
    public void ResumeBackgroundMusic()
    {
        if (BackgroundMusicEvent != null)
        {
            BackgroundMusicEvent.setPaused(false);
            Debug.Log("resume pos:" + timePos);
            // Seeks to the position saved by the last PauseBackgroundMusic; if no pause has
            // happened, timePos is still 0 or holds an older value.
            BackgroundMusicEvent.setTimelinePosition(timePos);
        }
        else
        {
            Debug.Log("ResumeBackgroundMusic NULL!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
        }

    }

    public void Destroy()
    {
        // Assumes a background instance exists; unlike OnDestroy, this does not set the fields to
        // null.
        BackgroundMusicEvent.stop(FMOD.Studio.STOP_MODE.IMMEDIATE);
        BackgroundMusicEvent.release();
        EventCallBack = null;
        OneShotList.StopAll(FMOD.Studio.STOP_MODE.IMMEDIATE);
        MarkerDelegate = null;
    }
}
