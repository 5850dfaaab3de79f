/*
 * Shows one hero in the altar list and lets the player make it the main hero. Init binds a
 * HeroData once and fills the info view, and Refresh redraws from that same data. The fight button
 * is wired in Start. It does nothing while the on-battle marker is visible. Otherwise it sets the
 * main hero through the proxy, logs the choice, asks the altar to update its used hero, and posts
 * UpdateTrailItem.
 */
using UnityEngine;

public class UIAltarItem : MonoBehaviour
{
    public UIHeroInfo info;
    private HeroData mData;

    public GameObject onBattle;

    public UIButton fight;

    public BoxCollider ButtonCollider;

    /// <summary>
    /// Set by the first Init, so any later Init only logs and keeps the first hero's data.
    /// </summary>
    private bool InitData = false;
    public UIAltarItem()
    {
    }

    void Start()
    {
        EventDelegate.Add(fight.onClick, OnClickFight);
    }

    public HeroData GetHero()
    {
        return mData;
    }

    public bool OnTrail()
    {
        return mData.Trail == 1;
    }

    public void Init(HeroData data)
    {
        if (InitData)
        {
            Debug.Log("已经初始化过");
            return;
        }
        
        mData = data;
        info.Init(data);
        InitData = true;
    }

    public void Refresh()
    {
        info.Init(mData);
    }

    public void OnBattle(bool battle)
    {
        onBattle.SetActive(battle);
    }

    private void OnClick()
    {
        UIPanelManager.Instance.OpenUI(UIAltarPop.UIName);
        // Set before Init because the popup's Init reads it to decide whether to hide its use
        // button.
        UIAltarPop.GetSingleton().SetUpHero = onBattle.activeInHierarchy;
        UIAltarPop.GetSingleton().Init(mData);
        FMODAudioPlayer.SharedInstance().PlaySoundEffect("event:/SFX/UI/UI_Hero_info_pop");

        UIAltarPop.GetSingleton().InitPet(ProxyManager.petGameDataProxy.curPet);
    }

    private void OnClickFight()
    {
        if (onBattle.activeInHierarchy)
        {
            return;
        }
        
        FMODAudioPlayer.SharedInstance().PlaySoundEffect("event:/SFX/UI/UI_Click");
        
        ProxyManager.heroGameDataProxy.SetMainHero(this.mData);
        var hero = ProxyManager.heroDataProxy.GetTemplateById(mData.templateid);
        GameAnalyticsManager.GetSingleton().OnHeroAltar("上阵", hero.Name);

       UIHeroAltar.GetSingleton().SetUsedHero();
        
        MessageDispatcher.PostMessage(RSMessageType.UpdateTrailItem);
        
    }
}
