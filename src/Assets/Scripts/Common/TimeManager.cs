/*
 * Runs registered callbacks every frame and restores time-based state when the game resumes. Other
 * code adds Actions with AddUpdateExec and removes them with RemoveUpdateExec, and Update invokes
 * them. ResumeRecoverEnergyTime compares the saved ConsumeEnergyTime with the device clock to
 * credit energy. ResumeDailyRewardTime resumes the daily reward countdown.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TimeManager : MonoBehaviour
{
    private static TimeManager _instance;

    private List<Action> mUpdateExecs = new List<Action>();

    public static TimeManager GetSingleton()
    {
        if (_instance == null)
        {
            GameObject go = new GameObject("TimeManager");
            DontDestroyOnLoad(go);
            _instance = go.AddComponent<TimeManager>();
        }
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

    void Update()
    {
        // Walking backwards lets a callback remove itself without skipping the next one. A
        // callback that throws stops the rest for that frame.
        for (int i = mUpdateExecs.Count - 1; i >= 0; i--)
        {
            mUpdateExecs[i]();
        }
    }

    public void AddUpdateExec(Action exec)
    {
        // Duplicates are ignored, so a single removal stops a callback.
        if (!mUpdateExecs.Contains(exec))
        {
            mUpdateExecs.Add(exec);
        }
    }

    public void RemoveUpdateExec(Action exec)
    {
        mUpdateExecs.Remove(exec);
    }

    /// <summary>
    /// Gives back the energy recovered while the game was away and keeps the time already run towards the next one
    /// </summary>
    public void ResumeRecoverEnergyTime()
    {
        PlayerData data = PlayerDataPrefs.GetSingleton().GetPlayerData();
        if (data.ConsumeEnergyTime == 0 || ProxyManager.playerDataProxy.PowerFull())
        {
            return;
        }
        long consumeTime = data.ConsumeEnergyTime;
        long reveal = ProxyManager.dataConfigDataProxy.PowerReveal;
        // Example: with PowerReveal 300 and 1000 seconds since ConsumeEnergyTime, recover is 3.
        // PowerReveal must be above 0, or the long division throws.
        int recover = (int)((Utility.GetCurrentLocalSecTime() - consumeTime) / reveal);
        if (recover <= 0)
        {
            return;
        }
        ProxyManager.playerDataProxy.PowerChange(-recover);
        if (!ProxyManager.playerDataProxy.PowerFull())
        {
            // The start moves forward only by whole periods, so in the example the 100 leftover
            // seconds count towards the next point. When power is full, the time is left as it is.
            data.ConsumeEnergyTime = consumeTime + recover * reveal;
            data.SaveEnergyData();
        }
    }

    public void ResumeDailyRewardTime()
    {
        DriverManager.GetSingleton().CountDown.Resume();
    }
}
