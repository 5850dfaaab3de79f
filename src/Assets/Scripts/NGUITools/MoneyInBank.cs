/*
 * When clicked with the DebugInfoWindow.MoneyInBank flag set, unlocks all cottage data, refreshes
 * the hero altar if it exists, passes -10000000 to GoldChange and hides the debug overlay and
 * money tips.
 */
using UnityEngine;

public class MoneyInBank : MonoBehaviour {

    private void OnClick()
    {
        if (DebugInfoWindow.MoneyInBank)
        {
            ProxyManager.cottageGameDataProxy.UnlockAll();
            if (UIHeroAltar.IsInitialized())
            {
                UIHeroAltar.GetSingleton().RefreshHeroForDebug();
            }
            DebugInfoWindow.GetInstance().DebugOverlay = false;
            ProxyManager.playerDataProxy.GoldChange(-10000000, string.Empty);
            DebugInfoWindow.ShowMoneyTips = false;
        }
    }
}
