/*
 * Builds a scrollable list of achievement entries from the achievement templates, showing only
 * tasks that are not yet rewarded. The list is rebuilt on Start, on every enable, and whenever an
 * AchievementGot message arrives, while the gold label also follows GoldOrMoneyChange messages.
 * Both observers are registered in Start and removed in OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UIAchievement : UIDialogBase {
	public const string UIName = "UIAchievement";
	public UIButton confirm;
	public UIButton cancel;
	public GameObject obj;
	public UIGrid grid;
	public UIScrollView scrollView;
	public UILabel uigold;
	List<UIAchievementItem> achievements = new List<UIAchievementItem>();
	
	
	public override string GetUIName() 
	{
		return UIName;
	}
	
	// Use this for initialization
	void Start () {
		// The field initializer already creates the list, so this only matters if something has
		// set it to null.
		if (achievements == null) achievements = new System.Collections.Generic.List<UIAchievementItem>();
		EventDelegate.Add(cancel.onClick, OnCancel);
		Refresh();
        MessageDispatcher.AddObserver(Refresh, RSMessageType.AchievementGot);
        MessageDispatcher.AddObserver(UpdateCost, RSMessageType.GoldOrMoneyChange);
	}
	public void UpdateCost(){
		uigold.text = ProxyManager.playerDataProxy.mPlayer.gold.ToString();
	}

    void OnDestroy() {
        MessageDispatcher.RemoveObserver(Refresh, RSMessageType.AchievementGot);
        MessageDispatcher.RemoveObserver(UpdateCost, RSMessageType.GoldOrMoneyChange);
    }
	void OnCancel () {
		UIPanelManager.Instance.CloseUI(GetUIName());
	}
	void OnEnable(){
		Refresh();
	}
	void Refresh(){
		UpdateCost();
		foreach (UIAchievementItem old in achievements)
		{
			if (old == null) continue;
			// Destroy takes effect only at the end of the frame, so the item is detached first to
			// keep grid.Reposition below from laying it out.
			old.transform.parent = null;
			Destroy(old.gameObject);
		}
		achievements.Clear();
		int errorCode;
		for (int i = 0; i < ProxyManager.achivementProxy.GetAchivementTemplateCount();i++)
		{
			UNetPkg.TaskTemplate template = ProxyManager.achivementProxy.GetTemplateObj(i);
			TaskData data =ProxyManager.taskGameDataProxy.GetTaskData((int)template.TaskId,out errorCode);
			if (data.status != TaskStatus.REWARDED)
			{
				GameObject gobj = GenerateObj();
				UIAchievementItem item = gobj.GetComponent<UIAchievementItem>();
				UIEventListener.Get(gobj).onClick = DefaultOnButtonClick;
				// The item's name holds its task status number, and the sort below orders items by
				// comparing these names as strings.
				gobj.name = (int)data.status +"";
				item.InitAchivement(data);
				achievements.Add(item);
			}
			
		}
		achievements.Sort(delegate(UIAchievementItem i1, UIAchievementItem i2) {
			int l = i1.name.CompareTo(i2.name);
			if (l == 0)
				return 1;
			return l;
		});
		grid.Reposition();
		scrollView.ResetPosition();
	}
	GameObject GenerateObj()
	{
		GameObject gobj;
		gobj = (GameObject)Instantiate(obj);
		gobj.transform.parent = grid.transform;
		gobj.transform.localPosition = Vector3.zero;
		gobj.transform.localScale = Vector3.one;
		gobj.SetActive(true);
		return gobj;
	}
}
