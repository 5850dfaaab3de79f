/*
 * A singleton MonoBehaviour turns background music and short sound effects on and off, and plays
 * named effects through two pools of prefab instances: one for one-shot clips and one for looping
 * clips. Awake stores the instance that GetSingleton returns, so callers get null until Awake has
 * run. PlayWavByName sends each request to PlayWavOneShot or PlayWavLoop. Each of those reuses an
 * idle pooled item, or else instantiates its prefab and adds it to the pool. When a pool grows
 * past its limit, the pool is sorted by mLastPlayTime and one idle item is destroyed. bWavEnabled
 * gates both play paths, while the music on/off state is held only in mBgMusic.volume.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake with no check, so if several instances exist, the last one to wake wins.
    /// </summary>
    private static AudioManager instance;
    public AudioSource mBgMusic;
    public AudioSource mBgBeatMusic;
    /// <summary>
    /// Defaults to false, so every effect request returns silently until EnableWav(true) is called.
    /// </summary>
    private bool bWavEnabled;

    //wav音效池
    public GameObject mAudioPrefab;
    private List<GameAudioSingle> mAudioSingleList = new List<GameAudioSingle>();
    public GameObject mAudioLoop;
    private List<GameAudioLoop> mAuidoLoopList = new List<GameAudioLoop>();

    public AudioClip[] mAudioClips;

    /// <summary>
    /// Limit for the one-shot pool. A new item is refused only when the count is already above the
    /// limit, so with 10 the pool can hold 11 items.
    /// </summary>
    public int mAudioSingleMaxCount = 10;//单个播放最大个数
    public int mAudioLoopMaxCount = 10;//循环播放的最大个数
    public float mAutoDestroyTime = 300;//自动销毁

    public string test;

    public string curBgName;    //当前背景音乐名字
    private Dictionary<string, AudioClip> mBgClipDic;

    public static bool IsInitialized()
    {
        return instance != null;
    }
    public static AudioManager GetSingleton()
    {
        return instance;
    }

    void Awake()
    {
        instance = this;
    }

    void Start()
    {

    }

    /// <summary>
    /// 加载背景音乐
    /// </summary>
    /// <param name="_bgname"></param>
    public void LoadBgMusic(string _bgname)
    {
        // Only clears the current name; no clip is loaded or played here.
        curBgName = string.Empty;
    }

    /// <summary>
    /// 改变背景音乐
    /// </summary>
    /// <param name="name"></param>
    public void ChangeBgMusic(string name)
    {
    }

    //是否开启小音效
    public void EnableWav(bool bEnable)
    {
        bWavEnabled = bEnable;
        // Also drives NGUI's global sound volume, so NGUI interface sounds follow the same switch.
        if (bEnable)
        {
            NGUITools.soundVolume = 1.0f;
        }
        else
        {
            NGUITools.soundVolume = 0.0f;
        }
    }

    public bool IsWavEnabled()
    {
        return bWavEnabled;
    }

    //是否开启背景音乐
    public void EnableBGM(bool bEnable)
    {
        // Music is either full volume or muted; IsBGMEnabled reads this same volume back as the
        // on/off state.
        mBgMusic.volume = bEnable ? 1 : 0;
    }

    public bool IsBGMEnabled()
    {
        // Any volume above zero counts as on, including one set from outside this class.
        return mBgMusic.volume > 0;
    }

    public SoundDevice CreateSoundDevice(Transform emitter, int count)
    {
        // Volume and pitch default to 1.
        return CreateSoundDevice(emitter, 1, 1, count);
    }

    public SoundDevice CreateSoundDevice(Transform emitter, float volume, float pitch, int count)
    {
        GameObject soundDeviceObj = new GameObject("SoundDevice_Dynamic");

        // The device follows the emitter. position is set in world space after parenting, so the
        // device sits at the world origin, not at the emitter.
        soundDeviceObj.transform.parent = emitter;
        soundDeviceObj.transform.position = Vector3.zero;
        soundDeviceObj.transform.localScale = Vector3.one;

        SoundDevice device = soundDeviceObj.AddComponent<SoundDevice>();

        // Adds count sources to the one object and registers each in device.mAuidoSource; with
        // count 0 the device has no sources.
        for (int i = 0; i < count; i++)
        {
            AudioSource source = soundDeviceObj.AddComponent<AudioSource>();
            source.clip = null;
            source.volume = volume;
            source.pitch = pitch;
            device.mAuidoSource.Add(source);
        }

        return device;
    }

    public SoundDevice CreateSoundDevice(Vector3 point)
    {
        return CreateSoundDevice(point, 1f, 1f);
    }

    public SoundDevice CreateSoundDevice(Vector3 point, float volume, float pitch)
    {
        // This device is not parented, so it stays at the given world point. Its single
        // AudioSource is not added to mAuidoSource here.
        GameObject soundDeviceObj = new GameObject("SoundDevice_Static");

        soundDeviceObj.transform.position = point;
        soundDeviceObj.transform.localScale = Vector3.one;

        AudioSource source = soundDeviceObj.AddComponent<AudioSource>();
        source.clip = null;
        source.volume = volume;
        source.pitch = pitch;

        SoundDevice device = soundDeviceObj.AddComponent<SoundDevice>();

        return device;
    }

    /// <summary>
    /// 播放wav声效，（单次播放）
    /// </summary>
    /// <param name="name"></param>
    /// <returns>返回该声音的播放时长</returns>
    public float PlayWavByName(string name)
    {
        // Plays with no delay and returns the clip length, or 0 when effects are off, the name is
        // empty or the pool is full.
        return PlayWavOneShot(name, 0);
    }

    /// <summary>
    /// 播放单次或者循环wav声效
    /// </summary>
    /// <param name="name">音效名字</param>
    /// <param name="delayTime">延迟时间</param>
    /// <param name="loop">是否循环播放</param>
    public void PlayWavByName(string name, float delayTime, bool loop)
    {
        // delayTime is passed to PlayWavLoop as its hideTime argument.
        if (loop)
        {
            PlayWavLoop(name, delayTime);
        }
        else
        {
            PlayWavOneShot(name, delayTime);
        }
    }

    /// <summary>
    /// 停止指定名字的wav声效
    /// </summary>
    /// <param name="name"></param>
    public void StopWavByName(string name,bool bLast)
    {
        // With bLast, the loop pool is sorted by ascending mLastPlayTime and only the first match
        // is hidden; without it, every loop with that clip name is hidden. One-shot effects are
        // never stopped here.
        if (bLast)
        {
            mAuidoLoopList.Sort(GameAudioLoopCompare);
        }

        for (int i = 0; i < mAuidoLoopList.Count; i++)
        {
            if (name.Equals(mAuidoLoopList[i].GetClipName()))
            {
                mAuidoLoopList[i].HideGameObject();
                if (bLast)
                {
                    break;
                }
            }
        }
    }

    /// <summary>
    /// 停止所有wav声效
    /// </summary>
    public void StopAllWav()
    {
        // Hides looping effects only; one-shot effects play to the end.
        for (int i = 0; i < mAuidoLoopList.Count; i++)
        {
            mAuidoLoopList[i].HideGameObject();
        }
    }

    /// <summary>
    /// 清除没有使用的AudioSource
    /// </summary>
    public void ClearUnusedAudioSource()
    {
        // Destroys every pooled item in both pools, whether playing or idle, and empties the
        // lists.
        if (mAudioSingleList.Count > 0)
        {
            for (int i = mAudioSingleList.Count - 1; i >= 0; i--)
            {
                if (mAudioSingleList[i] != null)
                    GameObject.Destroy(mAudioSingleList[i].gameObject);
            }
            mAudioSingleList.Clear();
        }
        if (mAuidoLoopList.Count > 0)
        {
            for (int i = mAuidoLoopList.Count - 1; i >= 0; i--)
            {
                GameObject.Destroy(mAuidoLoopList[i].gameObject);
            }
            mAuidoLoopList.Clear();
        }
        
    }

    float PlayWavOneShot(string name, float delayTime)
    {
        if (!IsWavEnabled())
        {
            return 0.0f;
        }
        if (string.IsNullOrEmpty(name))
        {
            return 0.0f;
        }

        // Scans from the end, so the most recently added idle item is reused first.
        for (int i = mAudioSingleList.Count - 1; i >= 0; i--)
        {
            if (mAudioSingleList[i].IsEdle())
            {
                mAudioSingleList[i].PlayWav(name, delayTime);
                return mAudioSingleList[i].GetClipLength();
            }
        }

        // Example with a limit of 10: at 10 items this is false and an 11th is created. At 11
        // items, one idle item is destroyed to make room; if none is idle, the request returns 0.
        bool noRoom = mAudioSingleList.Count > mAudioSingleMaxCount;
        if (mAudioSingleList.Count > mAudioSingleMaxCount)
        {
            //尝试释放一个没有使用的
            mAudioSingleList.Sort(GameAudioSingleCompare);
            // After the ascending sort, the reverse scan destroys the idle item with the largest
            // mLastPlayTime.
            for (int i = mAudioSingleList.Count - 1; i >= 0; i--)
            {
                if (mAudioSingleList[i].IsEdle())
                {
                    GameObject.Destroy(mAudioSingleList[i].gameObject);
                    mAudioSingleList.RemoveAt(i);
                    noRoom = false;
                    break;
                }
            }
        }

        if (noRoom)
        {
            //超过最大值，但是没有空闲的
            return 0.0f;
        }

        //实例化一个Prefab
        GameObject gameObj = GameObject.Instantiate(mAudioPrefab) as GameObject;
        // The prefab is activated in case it was saved inactive.
        gameObj.SetActive(true);
        GameAudioSingle gameSingle = gameObj.GetComponent<GameAudioSingle>();
        gameSingle.PlayWav(name, delayTime);
        mAudioSingleList.Add(gameSingle);
        return gameSingle.GetClipLength();
    }

    void PlayWavLoop(string name, float hideTime)
    {
        if (!IsWavEnabled())
        {
            return;
        }
        if (string.IsNullOrEmpty(name))
        {
            return;
        }

        // Reuses an idle loop item in the same way as the one-shot pool.
        for (int i = mAuidoLoopList.Count - 1; i >= 0; i--)
        {
            if (mAuidoLoopList[i].IsEdle())
            {
                mAuidoLoopList[i].PlayWav(name, hideTime);
                return;
            }
        }

        //实例化一个Prefab
        GameObject gameObj = GameObject.Instantiate(mAudioLoop) as GameObject;
        gameObj.SetActive(true);
        GameAudioLoop gameLoop = gameObj.GetComponent<GameAudioLoop>();
        gameLoop.PlayWav(name, hideTime);
        mAuidoLoopList.Add(gameLoop);
        // The new item is added before the limit check. If no item is idle, nothing is removed, so
        // the loop pool can keep growing while every item is busy.
        if (mAuidoLoopList.Count > mAudioLoopMaxCount)
        {
            //尝试释放一个没有使用的
            mAuidoLoopList.Sort(GameAudioLoopCompare);//排序
            for (int i = mAuidoLoopList.Count - 1; i >= 0; i--)
            {
                if (mAuidoLoopList[i].IsEdle())
                {
                    GameObject.Destroy(mAuidoLoopList[i].gameObject);
                    mAuidoLoopList.RemoveAt(i);
                    break;
                }
            }
        }

    }

    //用来判断排序顺序 
    private static int GameAudioSingleCompare(GameAudioSingle obj1, GameAudioSingle obj2)
    {
        // Null items sort first, then items are ordered by ascending mLastPlayTime; equal times
        // give 0.
        int ret = 0;
        if (obj1 == null && obj2 == null)
        {
            return 0;
        }
        else if (obj1 != null && obj2 == null)
        {
            return 1;
        }
        else if (obj1 == null && obj2 != null)
        {
            return -1;
        }

        if (obj1.mLastPlayTime > obj2.mLastPlayTime)
        {
            ret = 1;
        }
        else if (obj1.mLastPlayTime < obj2.mLastPlayTime)
        {
            ret = -1;
        }
        return ret;
    }

    private static int GameAudioLoopCompare(GameAudioLoop obj1, GameAudioLoop obj2)
    {
        // Same ordering as GameAudioSingleCompare, applied to loop items.
        int ret = 0;
        if (obj1 == null && obj2 == null)
        {
            return 0;
        }
        else if (obj1 != null && obj2 == null)
        {
            return 1;
        }
        else if (obj1 == null && obj2 != null)
        {
            return -1;
        }

        if (obj1.mLastPlayTime > obj2.mLastPlayTime)
        {
            ret = 1;
        }
        else if (obj1.mLastPlayTime < obj2.mLastPlayTime)
        {
            ret = -1;
        }

        return ret;
    }

    public void SwitchBGM()
    {
        // A partial volume counts as on, so switching from 0.5 mutes the music.
        EnableBGM(!IsBGMEnabled());
    }

    public void SwitchSFX()
    {
        EnableWav(!IsWavEnabled());
    }


    public void PauseBGMusic(bool _pause)
    {
    }

    public void PlayBeatHint(BeatHint hint)
    {
    }

    public void pauseBeat()
    {
        if (mBgBeatMusic != null)
        {
            // Toggles between full volume and mute; any volume other than exactly 1 becomes 1.
            mBgBeatMusic.volume = mBgBeatMusic.volume == 1f ? 0 : 1;
        }
    }
}
