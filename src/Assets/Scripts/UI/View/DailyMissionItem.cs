/*
 * Shows one daily mission row. Init fills it from the task template and the task's TaskData.
 * UpdateTask then picks one of three looks: unfinished (reward button disabled), finished but
 * unclaimed (button enabled) or claimed (completion tip shown). Clicking the reward grants the
 * gold and switches the row to the claimed look. It then marks the task as collected in the player
 * data, refreshes the mission by Id and saves.
 */
using UnityEngine;
using System.Collections.Generic;

public class DailyMissionItem : MonoBehaviour
{
    public UILabel LabelDesc;
    public UILabel LabelProcess;
    public UIButton ButtonReward;
    public UILabel LabelButtonText;
    public UISprite SpriteEnemyIcon;
    public UISprite SpriteButtonReward;
    public UISprite SPriteIconGold;
    public UILabel LabelTipComplete;

    /// <summary>
    /// Used only for RefreshDailyMissonById; Init does not set it.
    /// </summary>
    public int Id;
    /// <summary>
    /// Matched against the taskId of entries in the player's task list.
    /// </summary>
    public int TaskId;    
    public int SubType;
    public int RewardCount;

    void Start()
    {
        EventDelegate.Add(ButtonReward.onClick, OnClickReward);
        LabelTipComplete.text = Utility.GetString(TEXT_DEFINES.ID.describe_48);
    }

    void OnClickReward()
    {
        ProxyManager.playerDataProxy.AddGoldMission(RewardCount);
        SetRewarded();
        TaskReward();
    }

    /// <summary>
    /// Every task entry whose taskId matches is marked and refreshed; the data is saved once after
    /// the loop, even when nothing matched.
    /// </summary>
    public void TaskReward()
    {
        List<TaskData> taskData = PlayerDataPrefs.GetSingleton().GetPlayerData().tasks;
        for (int i = 0; i < taskData.Count; ++i)
        {
            TaskData data = taskData[i];
            if (data.taskId == TaskId)
            {
                data.Get = true;
                PlayerDataPrefs.GetSingleton().GetPlayerData().SetDailyTaskComplete(data.taskId, (int)data.type);
                ProxyManager.taskGameDataProxy.RefreshDailyMissonById(Id, false, true);
            }
        }

        Utility.SaveData();
    }

    /// <summary>
    /// With no template only TaskId is set and the labels keep their earlier text. int.Parse throws
    /// if Text or Award is not an integer string. Newlines are stripped from the description before
    /// it is shown.
    /// </summary>
    public void Init(TaskData  data)
    {
        UNetPkg.TaskTemplate template = ProxyManager.taskProxy.GetTemplateById(data.taskId);
        TaskId = data.taskId;

        if (template != null)
        {
            SubType = template.Subtype;
            string s = Utility.GetString((TEXT_DEFINES.ID)(int.Parse(template.Text)));

            s = s.Replace("\n", string.Empty);

            LabelDesc.text = s;
            RewardCount = int.Parse(template.Award);
            LabelButtonText.text = "X" + template.Award;

            UpdateTask(data);
            // The enemy icon is hidden first, so a reused row shows it only for KillSpecifyEnemy
            // tasks.
            SpriteEnemyIcon.gameObject.SetActive(false);
            if(template.Subtype == (int)Task_SubType.KillSpecifyEnemy)
            {
                SpriteEnemyIcon.gameObject.SetActive(true);
                SpriteEnemyIcon.spriteName = template.Icon;
            }           
        }
    }

    public void SetRewarded()
    {
        SPriteIconGold.gameObject.SetActive(false);
        LabelButtonText.gameObject.SetActive(false);
        LabelTipComplete.gameObject.SetActive(true);
        ButtonReward.enabled = false;
        SpriteButtonReward.red = 0;
    }

    public void UpdateProcess(TaskData data)
    {
        // For the two baby task types, progress shows as "0/1" or "1/1". Other types clamp the
        // value to the target: value 7 with target 5 shows "5/5", and value 3 shows "3/5".
        if (SubType == (int)TaskTarget.babyGroup||SubType==(int)TaskTarget.babyId)
        {
            LabelProcess.text = (data.taskVal >= data.taskTargetVal ? 1 : 0) + "/1";
        }
        else
        {
            LabelProcess.text = (data.taskVal > data.taskTargetVal ? data.taskTargetVal : data.taskVal) + "/" + (data.taskTargetVal);
        }
    }

    public void UpdateTask(TaskData data)
    {
        UpdateProcess(data);
        // A finished task shows the claimed look if it was already collected. Otherwise the button
        // is enabled with the sprite's red channel at 255.
        if(data.IsFinished())
        {
            if (data.Get)
            {
                SetRewarded();
            }
            else
            {
                SPriteIconGold.gameObject.SetActive(true);
                LabelButtonText.gameObject.SetActive(true);
                LabelTipComplete.gameObject.SetActive(false);
                ButtonReward.enabled = true;
                SpriteButtonReward.red = 255;
            }       
        }
        else
        {
            SPriteIconGold.gameObject.SetActive(true);
            LabelButtonText.gameObject.SetActive(true);
            LabelTipComplete.gameObject.SetActive(false);
            ButtonReward.enabled = false;
            SpriteButtonReward.red = 0;
            LabelTipComplete.gameObject.SetActive(false);
        }
    }
}
