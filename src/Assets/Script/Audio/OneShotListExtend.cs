/*
 * Keeps FMOD Studio event instances under string keys so they can be queried, paused, resumed,
 * given parameters and stopped one by one or all together. Instances enter through Add, and Stop
 * and StopAll are the only paths that stop, release and drop them, so the pool holds each instance
 * until then.
 */
using UnityEngine;
using System.Collections.Generic;
using FMOD.Studio;
/// <summary>
/// 2D 音乐事件列表类.
/// 
/// </summary>
public class OneShotListExtend
{
    public Dictionary<string, EventInstance> EventInstancePool = new Dictionary<string, EventInstance>();

    /// <summary>
    /// A name already in the pool keeps its first instance; the new instance is ignored and not
    /// released here, so the caller still holds it.
    /// </summary>
    public void Add(string name,EventInstance instance)
    {
        if(EventInstancePool.ContainsKey(name))
        {
            return;
        }

        EventInstancePool.Add(name, instance);
    }

    public EventInstance Get(string name)
    {
        if (EventInstancePool.ContainsKey(name))
        {
            return EventInstancePool[name];
        }
        return null;
    }

    /// <summary>
    /// True only for a pooled name whose instance has reached STOPPED; an unknown or already
    /// removed name returns false.
    /// </summary>
    public bool AudioFinish(string name)
    {
        PLAYBACK_STATE pbState;
        if(EventInstancePool.ContainsKey(name))
        {
            EventInstancePool[name].getPlaybackState(out pbState);

            return pbState == PLAYBACK_STATE.STOPPED;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Sets the same named parameter to value on every pooled instance, not just one.
    /// </summary>
    public void SetParameterValue(string name, float value)
    {
        foreach(KeyValuePair<string,EventInstance> kp in EventInstancePool)
        {
            kp.Value.setParameterValue(name,value);
        }
    }

    /// <summary>
    /// Each instance is stopped before release so the chosen stop mode applies, and the pool is
    /// cleared after the loop because changing a dictionary while enumerating it would throw.
    /// </summary>
    public void StopAll(STOP_MODE stopMode = STOP_MODE.IMMEDIATE)
    {
        foreach (KeyValuePair<string, EventInstance> kp in EventInstancePool)
        {
            kp.Value.stop(stopMode);
            kp.Value.release();
        }
        EventInstancePool.Clear();
    }

    public void Stop(string key,STOP_MODE stopMode = STOP_MODE.IMMEDIATE)
    {
        if(EventInstancePool.ContainsKey(key))
        {
            EventInstancePool[key].stop(stopMode);
            EventInstancePool[key].release();
            EventInstancePool[key] = null;
            EventInstancePool.Remove(key);
        }
    }

    /// <summary>
    /// 暂停播放
    /// </summary>
    /// <param name="key"></param>
    public void Pause(string key)
    {
        if (EventInstancePool.ContainsKey(key))
        {
            EventInstancePool[key].setPaused(true);
        }
    }
    /// <summary>
    /// 继续播放
    /// </summary>
    /// <param name="key"></param>
    public void Resume(string key)
    {
        if(EventInstancePool.ContainsKey(key))
        {
            EventInstancePool[key].setPaused(false);
        }
    }
    /// <summary>
    /// 全部暂停
    /// </summary>
    public void PauseAll()
    {
        foreach (KeyValuePair<string, EventInstance> kp in EventInstancePool)
        {
            kp.Value.setPaused(true);
        }
    }
    /// <summary>
    /// 全部恢复
    /// </summary>
    public void ResumeAll()
    {
        foreach (KeyValuePair<string, EventInstance> kp in EventInstancePool)
        {
            kp.Value.setPaused(false);
        }
    }
}
