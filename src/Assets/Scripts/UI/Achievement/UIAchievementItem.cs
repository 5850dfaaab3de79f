/*
 * Shows one achievement row built from a TaskData. InitAchivement looks up the task template,
 * fills the icon, description, reward icon and amount, and progress text, then picks the
 * background and button state from the task status. Start wires the reward button to OnReward,
 * which passes the stored TaskData to the task proxy to claim the reward.
 */
using UnityEngine;
using UNetPkg;
public class UIAchievementItem : MonoBehaviour
{
	public UISprite icon;
	public UILabel taskname;
	public UILabel taskdesc;
	public UILabel taskprogress;
   	public GameObject achive;
   	public GameObject open;
	public UIButton getReward;
	public UISprite reward;
	public UILabel rewardVal;
	public UISprite background;
	TaskData taskdata;
	
	// Use this for initialization
	void Start () {
		EventDelegate.Add(getReward.onClick, OnReward);
	}
	
	// Update is called once per frame
	void Update () {
	}
	public void InitAchivement(TaskData data)
	{
		taskdata = data;
		TaskTemplate temp = ProxyManager.achivementProxy.GetTemplateById(data.taskId);
		icon.spriteName = temp.Icon;
		// Award holds an item id and an amount separated by a comma; for "12,3" the reward icon
		// comes from item 12 and rewardVal shows "*3".
		int index = temp.Award.IndexOf(",");
		reward.spriteName = ProxyManager.itemProxy.GetTemplateById(int.Parse(temp.Award.Substring(0,index))).Icon;
		rewardVal.text = "*"+temp.Award.Substring(index+1);
		taskdesc.text = Utility.GetString((TEXT_DEFINES.ID)int.Parse(temp.Text));
		// A zero or negative target means no progress text is shown.
		if (data.taskTargetVal > 0)
		{
			taskprogress.text = data.taskVal + "/" + data.taskTargetVal;
		}
		else
		{
			taskprogress.text = string.Empty;
		}
		name = "1";	
		switch (data.status)
		{
			case TaskStatus.OPEN:
			background.spriteName = "btn_achievement_02";
				achive.SetActive(false);
				open.SetActive(true);
				getReward.isEnabled = false;
				name = "1";
				break;
			// An unknown status leaves the background and buttons as they were.
			case TaskStatus.UNKOWN:
				break;
			case TaskStatus.GOT:
			background.spriteName = "btn_achievement_01";
				achive.SetActive(true);
				open.SetActive(false);
				getReward.isEnabled = true;
				break;
			case TaskStatus.ACHIEVE:
			background.spriteName = "btn_achievement_03";
				achive.SetActive(false);
				open.SetActive(true);
				break;
		}
		
	}
	void OnReward()
	{
		ProxyManager.taskGameDataProxy.GetReward(taskdata);
	}
}
