/*
 * Reports a kitty click to GameAnalyticsManager when OnClick runs and the trigger is set to
 * OnClick.
 */
using UnityEngine;

public class CommEventClick : MonoBehaviour
{
	public enum Trigger
	{
		OnClick,
	}

	public Trigger trigger = Trigger.OnClick;

	private void OnClick()
	{
		if(trigger == Trigger.OnClick)
		{
			GameAnalyticsManager.GetSingleton().OnClickKitty();
		}
	}
}
