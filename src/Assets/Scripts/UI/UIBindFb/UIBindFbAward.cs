/*
 * Shows the reward dialog for binding a Facebook account and fills its text and the configured
 * coin count on Start. Awake stores the static instance and wires the award button, and OnDestroy
 * clears it.
 */
using UnityEngine;
using UNetPkg;

public class UIBindFbAward : UIDialogBase
{
    public const string UIName = "UIBindFbAward";

    private static UIBindFbAward _instance;

    // UI按钮及显示信息
    public UIButton btn_GetAward;
    public UILabel lbl_context;
    public UILabel lbl_coinCount;


    public override string GetUIName()
    {
        return UIName;
    }

    public static UIBindFbAward GetSingleton()
    {
        return _instance;
    }

    public static bool IsInitialized()
    {
        return _instance != null;
    }

    void Awake()
    {
        base.Awake();
        _instance = this;

        EventDelegate.Add(btn_GetAward.onClick, OnBtnGetAwarClick);
    }

    void OnDestroy()
    {
        _instance = null;
    }

    void Start()
    {
        lbl_context.text = Utility.GetString(TEXT_DEFINES.ID.GUI_text_286);
        lbl_coinCount.text = ProxyManager.dataConfigDataProxy.BindFBAwardCionCount.ToString();
    }

    void OnBtnGetAwarClick()
    {
        // Closes the dialog first, then applies the configured count, negated, as a gold change
        // with an empty second argument.
        UIPanelManager.Instance.CloseUI(UIName);

        ProxyManager.playerDataProxy.GoldChange(-ProxyManager.dataConfigDataProxy.BindFBAwardCionCount, string.Empty);
    }


}
