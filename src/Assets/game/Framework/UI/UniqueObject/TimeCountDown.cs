/*
 * Runs a saved regeneration timer: one point is granted through ChangeValue for each MaxTime
 * seconds after ConsumeTime, and the seconds left are pushed to UpdateUI once a second. Init reads
 * the saved state, SetDelegate turns on ticking, and StartCountDown stamps the current time.
 * Resume, also run on regaining focus, grants every period that passed while away; ConsumeTime and
 * StopUpdate are kept in PlayerPrefs under the keys given to Init.
 */
using UnityEngine;
using System;
public class TimeCountDown : MonoBehaviour
{
    public delegate void ChangeValueDelegate(int val);
    public delegate void UpdateUIDelegate(long time);

    [NonSerialized]
    public long ConsumeTime = 0;
    [NonSerialized]
    public long RecoverTime = 0;
    public int PointVal = 0;
    public int MaxTime = 0;
    public string KeyConsumeTime;
    public string KeyStopCondition;
    public int MaxPointLimit = 0;
    public bool StopUpdate = false;
    
    public ChangeValueDelegate ChangeValue;
    public UpdateUIDelegate UpdateUI;
    private bool StartUpdate = false;
    private float timeDelta = 0;
    void Start()
    {
    }

    /// <summary>
    /// Must run before saving or reading, since both use the two keys set here.
    /// </summary>
    public void Init(int maxTime,int maxPointLimit, string keyConsumeTime, string stopCondition)
    {
        MaxTime = maxTime;
        MaxPointLimit = maxPointLimit;
        KeyConsumeTime = keyConsumeTime;
        KeyStopCondition = stopCondition;

        ReadData();
    }
    public void SetDelegate(ChangeValueDelegate changeValue, UpdateUIDelegate updateUI)
    {
        ChangeValue = changeValue;
        UpdateUI = updateUI;

        // Update does nothing until this runs.
        StartUpdate = true;
    }
    public void Reset()
    {
        StopUpdate = true;
        ConsumeTime = 0;
        SaveData();
    }

    public void Update()
    {
        if (!StartUpdate)
        {
            return;
        }

        // Adds up unscaled frame time and resets to zero at each tick, dropping any excess, so
        // ticks are at least one second apart.
        timeDelta += RealTime.deltaTime;

        if (timeDelta >= 1.0f)
        {
            timeDelta = 0.0f;
            UpdateRealTime();
        }
    }

    public void StartCountDown()
    {
        StopUpdate = false;

        ConsumeTime = Utility.GetCurrentLocalSecTime();

        SaveData();
    }

    /// <summary>
    /// when the game re-enter,the tween maybe stoped. so,here; start againg.
    /// </summary>
    public void Resume()
    {
        if (StopUpdate)
        {
            return;
        }

        long currentTime = Utility.GetCurrentLocalSecTime();
        if (!PlayerDataPrefs.IsInitialized()) return;

        PlayerData playerData = PlayerDataPrefs.GetSingleton().GetPlayerData();
        //判断计时器处理
        long consumeTime = ConsumeTime;
        long difference;

        difference = currentTime - consumeTime;
        if (difference > 0 && consumeTime != 0)
        {
            if (difference != 0)
            {
                // With MaxTime 300, ConsumeTime 1000 and now 1750, the difference of 750 gives two
                // whole periods. ConsumeTime moves to 1600, ChangeValue receives 2, and the
                // 150-second remainder keeps counting.
                int recoverValue = (int)(difference / MaxTime);
                if (recoverValue != 0)
                {
                    bool tempStop = false;
                    if (!StopUpdate)
                    {
                        tempStop = true;
                    }
                    consumeTime += recoverValue * MaxTime;
                    ConsumeTime = consumeTime;
                    if (ChangeValue != null)
                        ChangeValue(recoverValue);
                    // tempStop is always true here; if ChangeValue stopped the timer, ConsumeTime
                    // is cleared to 0.
                    if (tempStop && StopUpdate)
                    {
                        ConsumeTime = 0;
                    }
                    UpdateUI(RecoverTime);

                    SaveData();
                }
            }
        }
        else
        {
            // Reached when no time has passed or no countdown was started.
            playerData.ConsumeEnergyTime = currentTime;
        }
    }

    void OnDestroy()
    {
        ChangeValue = null;
        UpdateUI = null;
    }
    void OnApplicationFocus(bool focusStatus)
    {
        if (focusStatus)
        {
            Resume();
        }
    }

    public void UpdateRealTime()
    {
        if(StopUpdate)
        {
            UpdateUI(0);
            return;
        }
        long time = 0;

        long cTime = Utility.GetCurrentLocalSecTime();
        if (cTime >= ConsumeTime)
        {
            time = cTime - ConsumeTime;
            // With MaxTime 300 and ConsumeTime 1000, a time of 1120 gives RecoverTime 180; a clock
            // reading of 950 gives |300 - 50| = 250.
            RecoverTime = Math.Max(0, MaxTime - time);
        }
        else
        {
            time = cTime - ConsumeTime;
            RecoverTime = Math.Abs(MaxTime + time);
        }

        UpdateUI(RecoverTime);

        // Nothing here advances ConsumeTime, so ChangeValue(1) repeats each tick while RecoverTime
        // stays at 0.
        if (RecoverTime <= 0 && ChangeValue != null)
        {
            ChangeValue(1);
        }

        if (StopUpdate)
        {
            UpdateUI(RecoverTime);
            return;
        }
    }

    public void SaveData()
    {
        PlayerPrefs.SetString(KeyConsumeTime, ConsumeTime.ToString());
        PlayerPrefs.SetInt(KeyStopCondition, StopUpdate ? 1 : 0);
    }

    public void ReadData()
    {
        ConsumeTime = Int64.Parse(PlayerPrefs.GetString(KeyConsumeTime,"0"));
        // A missing time key reads as 0 and a missing stop key reads as stopped, so a fresh timer
        // stays idle until StartCountDown.
        StopUpdate = PlayerPrefs.GetInt(KeyStopCondition, 1) == 1 ? true : false;
    }
}
