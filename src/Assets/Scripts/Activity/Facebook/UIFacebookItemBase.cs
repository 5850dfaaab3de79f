/*
 * Drives one reward row of a Facebook activity list. SetData stores a task, fills the description
 * and recolors the claim button. The button is recolored again on click, on re-enable and on each
 * GotFBGiftBag message. Subclasses pick the description text and add what a claim click does.
 */
using UnityEngine;

public class UIFacebookItemBase : MonoBehaviour
{
    public UILabel lbl_description;

    public UIButton btn_GetReward;
    UISprite spr_GetReward;
    public UILabel lbl_GetReward;
    BoxCollider bc_GetReward;

    protected TaskData taskData;

    public virtual TEXT_DEFINES.ID DescriptionId { get; set; }
    // Use this for initialization
    void Awake()
    {
        spr_GetReward = btn_GetReward.GetComponent<UISprite>();
        bc_GetReward = btn_GetReward.GetComponent<BoxCollider>();
        EventDelegate.Add(btn_GetReward.onClick, OnGetAward);
        // Registered in Awake and removed only in OnDestroy, so the row keeps listening while its
        // panel is hidden.
        MessageDispatcher.AddObserver(UpdateBtnState, RSMessageType.GotFBGiftBag);
    }
    /// <summary>
    /// When Panel Close ,set data is can't toggle!
    /// </summary>
    private void OnEnable()
    {
        // Skipped until SetData has given the row a task, since UpdateBtnState reads taskData.
        if (taskData!=null)
        {
            UpdateBtnState();
        }
    }
    public void SetData(TaskData td)
    {
        taskData = td;
        Init();
    }
    void Init()
    {
        // The localized text gets the task's target value as its {0} argument.
        lbl_description.text = string.Format(Utility.GetString(DescriptionId),taskData.taskTargetVal);
        UpdateBtnState();
    }

    public virtual void OnGetAward()
    {
        UpdateBtnState();
    }


    void UpdateBtnState()
    {
        bool _got = ProxyManager.playerDataProxy.IsFacebookGiftBagGot(taskData.taskId);
        // Black when the reward was already claimed or the task is unfinished; white only for a
        // finished, unclaimed task.
        spr_GetReward.color = (_got || !taskData.IsFinished()) ? Color.black : Color.white;
        if (_got)
        {
            lbl_GetReward.text = Utility.GetString(TEXT_DEFINES.ID.UI_text_2);
        }
        else if (taskData.IsFinished())
        {
            lbl_GetReward.text = Utility.GetString(TEXT_DEFINES.ID.UI_text_206);
        }
        else
        {
            lbl_GetReward.text = Utility.GetString(TEXT_DEFINES.ID.UI_text_206);
        }
    }
    void OnDestroy()
    {
        MessageDispatcher.RemoveObserver(UpdateBtnState, RSMessageType.GotFBGiftBag);
    }
}
