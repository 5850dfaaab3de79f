/*
 * Shows the shop discount's remaining time on the UILabel of the same object and counts it down by
 * 1000 for each second of scaled time. The remaining time lives in the player data proxy, so this
 * component both reads and decrements that shared value. When the time reaches zero or below, it
 * is clamped to 0, the label and the discount item list are cleared, and UpdateDiscount is posted.
 */
using UnityEngine;
using System.Collections;
using System.Text;

public class DiscountCountDown : MonoBehaviour
{
    [HideInInspector]
    public UILabel LabelTime;

    long day;
    long hour;
    long minute;
    long second;
    long millisecond;
    float time;
    StringBuilder TimeBuilder = new StringBuilder();

    void Awake()
    {
        LabelTime = GetComponent<UILabel>();
        UpdateLabel();
    }

    public void UpdateLabel()
    {
        // This branch runs on every tick after expiry as well, so the list clear and the
        // UpdateDiscount message repeat each second while the object stays active.
        if (ProxyManager.playerDataProxy.ShopDiscountRemainingTime <= 0)
        {
            ProxyManager.playerDataProxy.ShopDiscountRemainingTime = 0;
            LabelTime.text = string.Empty;
            ProxyManager.playerDataProxy.DiscountItemList.Clear();
            MessageDispatcher.PostMessage(RSMessageType.UpdateDiscount);
            return;
        }
        TimeBuilder.Remove(0, TimeBuilder.Length);
        // Subtracting 1000 per second means the remaining time is counted in milliseconds, which
        // FormatTime splits into days, hours, minutes and seconds.
        Utility.FormatTime(ProxyManager.playerDataProxy.ShopDiscountRemainingTime, out day, out hour, out minute, out second, out millisecond);

        Utility.FormatTimeBuilder(TimeBuilder, day, hour, minute, second);
        string format = Utility.GetString(TEXT_DEFINES.ID.GUI_text_234);
        // GUI_text_234 is used as a format string whose {0} receives the builder's text.
        LabelTime.text = string.Format(format, TimeBuilder);
    }

	// Update is called once per frame
	void Update () 
    {
        time += Time.deltaTime;
        if (time >= 1f)
        {
            time = 0f;
            ProxyManager.playerDataProxy.ShopDiscountRemainingTime -= 1000;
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
        UpdateLabel();
    }

    void OnDestroy()
    {
        TimeBuilder.Remove(0, TimeBuilder.Length);
        TimeBuilder = null;
    }
}
