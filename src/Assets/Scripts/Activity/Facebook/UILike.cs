/*
 * Builds the Facebook like panel. Start loads the row prefab, creates one UILikeItem per like task
 * under scrollView/Grid, lays them out and fills the like-count label. The like button logs in
 * first when needed. Each GotLikeCount message runs RefreshUI, which writes the current like count
 * into each task, rebinds its row and refreshes the label.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UILike : MonoBehaviour
{

    UnityEngine.Object UILikeItemObj;//加载预设
    Transform ItemParent;//所有物品的父节点
    public UIButton btn_like;//
    public UIButton btn_activityContent;//
    public UILabel lab_likeCount;//
    List<UIFacebookItemBase> Items = new List<UIFacebookItemBase>();//填充物品的引用

    void Awake()
    {
        // Registered in Awake while rows are built in Start, so an early message iterates an empty
        // Items list and only updates the label.
        MessageDispatcher.AddObserver(RefreshUI, RSMessageType.GotLikeCount);
    }
    // Use this for initialization
    void Start()
    {

        UILikeItemObj = Resources.Load("UI/popup_facebook_like_item");
        ItemParent = transform.FindChild("scrollView/Grid");

        EventDelegate.Add(btn_like.onClick, OnbtnLikeClick);
        EventDelegate.Add(btn_activityContent.onClick, OnbtnActivityContentClick);

        Init();
    }

    void Init()
    {
        var templateCount = ProxyManager.taskProxy.GetLikeTaskCount();

        List<TaskData> taskList = ProxyManager.taskGameDataProxy.facebookLikeTasks;
        int _taskCount = templateCount;
        // Uses the template count as the loop bound and indexes facebookLikeTasks with it, so that
        // list must hold at least that many tasks.
        for (int i = 0; i < _taskCount; i++)
        {
            GameObject _item = Instantiate(UILikeItemObj) as GameObject;
            _item.transform.parent = ItemParent;
            _item.transform.localScale = Vector3.one;
            _item.transform.rotation = Quaternion.identity;
            // Every task receives the same total like count; the rows differ only in their
            // targets.
            taskList[i].taskVal = FaceBookManager.Instance.GetLikeCount();
            UILikeItem _uilikeitem = _item.GetComponent<UILikeItem>();
            _uilikeitem.SetData(taskList[i]);
            Items.Add(_uilikeitem);
        }
        ItemParent.GetComponent<UIGrid>().Reposition();
        // The fallback text applies only when GetLikeDescribe returns null; an empty string is
        // shown as it is.
        lab_likeCount.text = FaceBookManager.Instance.GetLikeDescribe() ?? Utility.GetString(TEXT_DEFINES.ID.GUI_text_236);

    }

    void OnbtnLikeClick()
    {
        if (FaceBookManager.Instance.IsLoggedIn())
        {
            FaceBookManager.Instance.Like();
        }
        else
        {
            FaceBookManager.Instance.Login();
        }

    }
    void OnbtnActivityContentClick()
    {
        UIUtility.PopupConfirm(Utility.GetString(TEXT_DEFINES.ID.GUI_text_238), null, false, 1.5f);
    }

    public void RefreshUI()
    {
        List<TaskData> taskList = ProxyManager.taskGameDataProxy.facebookLikeTasks;
        for(int i=0;i<Items.Count;i++)
        {
            taskList[i].taskVal = FaceBookManager.Instance.GetLikeCount();
            Items[i].SetData(taskList[i]);
        }
        lab_likeCount.text = FaceBookManager.Instance.GetLikeDescribe()??Utility.GetString(TEXT_DEFINES.ID.GUI_text_236);
    }

    void OnDestroy()
    {
        MessageDispatcher.RemoveObserver(RefreshUI, RSMessageType.GotLikeCount);
    }
}
