/*
 * A daily mission popup that binds each DailyMissionItem in the list to the player's task at the
 * same index. It offers a one-time gold reward once every task is finished, and an ad or VIP
 * button that rerolls unfinished tasks. Start wires the buttons and runs the refresh sequence,
 * OnEnable repeats most of it on each show, and Update rechecks ad availability once per second.
 * Whether the reward was claimed is kept in the PlayerPrefs key "missionRewardAll". The button
 * sprites' red field is set to 255 or 0 to show them as enabled or dimmed.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIDailyMission : UIPanelBase
{
    public const string UIName = "UIPopup_daily_mission";
    public UIButton back;
    public GameObject BackDark;

    public UIGrid Grid;

    /// <summary>
    /// The order must match the player's tasks list, and the list may not hold more entries than
    /// there are tasks, since the items are bound to tasks by index.
    /// </summary>
    public List<DailyMissionItem> DailyMissionLists = new List<DailyMissionItem>();

    public UIButton ButtonAd;
    public UIButton ButtonReward;
    public UISprite SpriteReward;
    public UILabel LabelTip;

    public UISprite SpriteButtonAd;
    public UISprite SpriteButtonAdText;

    public GameObject ObjButtonAd;

    public UILabel LabelRewardText;
    public UISprite SpriteRewardIcon;

    private static UIDailyMission _instance;

    /// <summary>
    /// Reset to the game constant on each UpdateTotalReward, and granted in full by OnClickReward.
    /// </summary>
    public int TotalRewardCount;

    public static UIDailyMission GetSingleton()
    {
        return _instance;
    }

    public static bool IsInitialized()
    {
        return _instance != null;
    }
    // Use this for initialization
    void Awake()
    {
        _instance = this;
    }

    public override string GetUIName()
    {
        return UIName;
    }

    void OnDestroy()
    {
        // Unregisters Refresh from the Update7DaysReward message.
        MessageDispatcher.RemoveObserver(Refresh, RSMessageType.Update7DaysReward);
    }


    /// <summary>
    /// UpdateButtonAdState comes last so that, when all tasks are done, it overrides the ad button
    /// state set just before it.
    /// </summary>
    void Start()
    {
        EventDelegate.Add(back.onClick, onClose);

        EventDelegate.Add(ButtonAd.onClick, OnClickAd);

        EventDelegate.Add(ButtonReward.onClick, OnClickReward);

        UpdateTipText();

        CreateDailyMission();

        UpdateAdAvaliable();

        UpdateTotalReward();

        UpdateButtonAdState();

    }

    public void UpdateTotalReward()
    {
        TotalRewardCount = GameDefine.DAILY_MISSION_REWARD_TOTAL;

        LabelRewardText.text = TotalRewardCount.ToString();

        // 0 means unclaimed. This class only ever sets the key to 1, so after one claim the reward
        // button stays off.
        int ishaveReward = PlayerPrefs.GetInt("missionRewardAll", 0);

        if (ishaveReward == 0)
        {
            // With all tasks done, the reward can be taken and rerolling has no purpose, so the ad
            // button is dimmed.
            if (IsAllDailyMissonCompleted())
            {
                //有免费的金币可以领取
                ButtonReward.enabled = true;
                SpriteReward.red = 255;

                ButtonAd.enabled = false;
                SpriteButtonAd.red = 0; //disable按钮高亮图片
            }
            else
            {
                //没有免费的金币可以领取
                ButtonReward.enabled = false;
                SpriteReward.red = 0;
            }
        }
        else
        {
            //已经领取
            ButtonReward.enabled = false;
            SpriteReward.red = 0;
        }
    }

    public void CreateDailyMission()
    {
        for (int i = 0; i < DailyMissionLists.Count; i++)
        {
            var item = DailyMissionLists[i];

            var data = PlayerDataPrefs.GetSingleton().GetPlayerData().tasks[i];

            item.Init(data);
        }
    }

    /// <summary>
    /// Unlike CreateDailyMission, this updates the existing items through UpdateTask instead of
    /// calling Init, and then recomputes the reward state.
    /// </summary>
    public void UpdateDailyMission()
    {
        for (int i = 0; i < DailyMissionLists.Count; i++)
        {
            var item = DailyMissionLists[i];

            var data = PlayerDataPrefs.GetSingleton().GetPlayerData().tasks[i];

            item.UpdateTask(data);
        }

        UpdateTotalReward();
    }

    void UpdateTipText()
    {
        if (ProxyManager.playerDataProxy.IsActivateVIP())
        {
            LabelTip.text = Utility.GetString(TEXT_DEFINES.ID.describe_47);
        }
        else
        {
            LabelTip.text = Utility.GetString(TEXT_DEFINES.ID.describe_46);
        }
    }

    void onClose()
    {
        UIPanelManager.Instance.CloseUI(UIName);
    }

    float timeDelta;

    /// <summary>
    /// The timer resets to zero instead of subtracting one second, so any overshoot is dropped: at
    /// 1.02 s it polls, and the next poll comes after another full second.
    /// </summary>
    void Update()
    {
        timeDelta += Time.deltaTime;

        if (timeDelta >= 1.0f)
        {
            timeDelta = 0f;

            UpdateAdAvaliable();
        }
    }

    /// <summary>
    /// The checks run in order. Diamond VIP always enables the button. With no ad count left it is
    /// dimmed. Otherwise it is enabled only if a RefreshMission ad is available and some task is
    /// still unfinished.
    /// </summary>
    void UpdateAdAvaliable()
    {
        if (ProxyManager.playerDataProxy.IsDiamondVIP())
        {
            EnableButtonAd();
            return;
        }

        var player = PlayerDataPrefs.GetSingleton().GetPlayerData();
        if (!player.IsAvaliableAdCount(WAY_OF_WATCH.None))
        {
            DisableButtonAd();
            return;
        }

        if (player.IsAdAvaliable(WAY_OF_WATCH.RefreshMission, false) && !IsAllDailyMissonCompleted())
        {
            EnableButtonAd();
        }
        else
        {
            DisableButtonAd();
        }
    }

    /// <summary>
    /// The guard skips the write when the sprites already show this state, which matters because
    /// Update calls this every second.
    /// </summary>
    public void EnableButtonAd()
    {
        if (SpriteButtonAd.red != 255)
        {
            SpriteButtonAd.red = 255;
            SpriteButtonAdText.red = 255;
        }
    }

    public void DisableButtonAd()
    {
        if (SpriteButtonAd.red != 0)
        {
            SpriteButtonAd.red = 0;
            SpriteButtonAdText.red = 0;
        }
    }

    /// <summary>
    /// Rerolls every unfinished task in place. If the pool has too few tasks left, or nothing was
    /// unfinished, it only shows a message. For example, with 8 daily tasks and 5 completed, 8 − 5
    /// = 3 ≤ 3, so the "no more today" popup appears and nothing changes.
    /// </summary>
    public void RefreshMission()
    {
        PlayerData pd = PlayerDataPrefs.GetSingleton().GetPlayerData();
        int completedCount = pd.GetCompletedDailyTaskCount();

        if ((pd.DailyTaskDataList.Count - completedCount) <= 3)
        {
            Debug.Log("今天没有更多任务可以刷新，请明天再来");
            Utility.ShowPopMessage(TEXT_DEFINES.ID.GUI_text_289);
            return;
        }

        bool allComplete = true;

        for (int i = 0; i < PlayerDataPrefs.GetSingleton().GetPlayerData().tasks.Count; i++)
        {
            var task = PlayerDataPrefs.GetSingleton().GetPlayerData().tasks[i];
            if (!task.IsFinished())
            {
                // The index of the task is passed, so the reroll replaces the task in that slot.
                ProxyManager.taskGameDataProxy.RefreshDailyMissonById(i, true, false);

                allComplete = false;
            }
        }

        // No task was rerolled, so the list is not rebuilt.
        if (allComplete)
        {
            FMODAudioPlayer.SharedInstance().PlaySoundEffect("event:/SFX/UI/UI_Click", false, false);
            UIUtility.PopupConfirm(Utility.GetString(TEXT_DEFINES.ID.describe_49));
            return;
        }

        CreateDailyMission();

        UpdateTotalReward();

        string targetStr = string.Empty;
        // The debug log reads the first three tasks, so it needs at least three in the list.
        for (int i = 0; i < 3; i++)
        {
            var task = PlayerDataPrefs.GetSingleton().GetPlayerData().tasks[i];

            targetStr = targetStr + task.taskTargetVal + ",";

        }
        Debug.Log("target:" + targetStr);

        FMODAudioPlayer.SharedInstance().PlaySoundEffect("event:/SFX/UI/UI_ Open_ItermStore", false, false);

        UIUtility.PopupConfirm(Utility.GetString(TEXT_DEFINES.ID.describe_51));
    }

    /// <summary>
    /// VIP players reroll at once. Other players only get the incentivized ad request, and this
    /// method does no rerolling itself on that path.
    /// </summary>
    void OnClickAd()
    {
        if (ProxyManager.playerDataProxy.IsDiamondVIP())
        {
            RefreshMission();
            return;
        }

        PlayerData pd = PlayerDataPrefs.GetSingleton().GetPlayerData();
        if (pd.ShowAdWithIncentivized(WAY_OF_WATCH.RefreshMission))
        {
        }
    }

    /// <summary>
    /// The flag is written before the gold is added, and nothing here checks completion. That rests
    /// on ButtonReward being enabled only when UpdateTotalReward allows it.
    /// </summary>
    void OnClickReward()
    {
        PlayerPrefs.SetInt("missionRewardAll", 1);
        ProxyManager.playerDataProxy.AddGoldMission(TotalRewardCount);

        ButtonReward.enabled = false;
        SpriteReward.red = 0;
    }

    /// <summary>
    /// Unity calls OnEnable before Start on first activation, so the first show runs this refresh
    /// and then Start's sequence.
    /// </summary>
    void OnEnable()
    {
        RefreshDailyMission();
    }

    /// <summary>
    /// Leaves out UpdateButtonAdState, so ButtonAd.enabled, once turned off in Start, is not turned
    /// back on here.
    /// </summary>
    public void RefreshDailyMission()
    {
        UpdateTipText();

        CreateDailyMission();

        UpdateAdAvaliable();

        UpdateTotalReward();
    }

    void Refresh()
    {

    }

    /// <summary>
    /// Stops at the first unfinished task. An empty task list counts as all complete.
    /// </summary>
    bool IsAllDailyMissonCompleted()
    {
        bool isAllComplete = true;

        for (int i = 0; i < PlayerDataPrefs.GetSingleton().GetPlayerData().tasks.Count; i++)
        {
            var task = PlayerDataPrefs.GetSingleton().GetPlayerData().tasks[i];
            if (!task.IsFinished())
            {
                isAllComplete = false;
                break;
            }
        }

        return isAllComplete;
    }

    /// <summary>
    /// This only ever disables. Nothing in this class sets ButtonAd.enabled back to true.
    /// </summary>
    void UpdateButtonAdState()
    {
        if (IsAllDailyMissonCompleted())
        {
            ButtonAd.enabled = false;
            DisableButtonAd();
        }
    }
}
