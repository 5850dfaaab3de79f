/*
 * Counts down the player's special cottage remaining time once a second and shows it in the
 * UILabel on the same object. Update decrements the shared proxy value only while the entry type
 * is the latest activity event. UpdateLabel then formats it as days to seconds or, at zero, clears
 * the label, closes the plot popup and triggers the cottage check.
 */
using UnityEngine;
using System.Collections;
using System.Text;

public class SpecialCottageCountDown : MonoBehaviour
{
	[HideInInspector]
	public UILabel LabelTime;
	
	long day;
	long hour;
	long minute;
	long second;
	long millisecond;
	
	float time = 0f;
	
	StringBuilder TimeBuilder = new StringBuilder();
	
	// Use this for initialization
	void Awake ()
	{
		LabelTime = GetComponent<UILabel>();
		UpdateLabel();
	}
	
	public void UpdateLabel ()
	{
		// Skips the refresh while the connecting UI is open, though Update still decrements the
		// time meanwhile.
		if (UIPanelManager.Instance.IsUIOpened("UINetConnecting"))
		{
			return;
		}
		
		if (ProxyManager.playerDataProxy.SpecialCottageRemainingTime <= 0)
		{
			// Clamps negative values to zero; since Update keeps subtracting, this branch reruns
			// each tick while the event entry stays active.
			ProxyManager.playerDataProxy.SpecialCottageRemainingTime = 0;
			LabelTime.text = string.Empty;
            UIPanelManager.Instance.CloseUI("UIPlot_popup");
			ProxyManager.cottageGameDataProxy.CheckSpecialCottage();
			return;
		}
		
		TimeBuilder.Remove(0, TimeBuilder.Length);
		
		Utility.FormatTime(ProxyManager.playerDataProxy.SpecialCottageRemainingTime, out day, out hour, out minute, out second, out millisecond);
		
		Utility.FormatTimeBuilder(TimeBuilder, day, hour, minute, second);
		
		LabelTime.text = string.Format(Utility.GetString(TEXT_DEFINES.ID.GUI_text_241), TimeBuilder);
	}
	
	void Update()
	{
		time += Time.deltaTime;
		
		if (time >= 1)
		{
			time = 0;
			
			if (ProxyManager.playerDataProxy.EnterType != ENTER_TYPE.EVENT_LATEST_ACTIVITY)
			{
				return;
			}

			ProxyManager.playerDataProxy.SpecialCottageRemainingTime -= 1000;
            UpdateLabel();
		}
	}

    public IEnumerator CountDown()
    {
        yield return new WaitForSeconds(1f);
        Debug.Log("A");
        UpdateLabel();
    }
	
	void OnEnable()
	{
		UpdateLabel ();
	}
	
	void OnDestroy()
	{
		TimeBuilder.Remove(0, TimeBuilder.Length);
		TimeBuilder = null;
	}
}
