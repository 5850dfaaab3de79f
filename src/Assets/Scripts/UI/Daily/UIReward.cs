/*
 * Shows one daily login reward slot as a box sprite, a claim button, highlight sprites and a
 * particle effect, with the look chosen by SetState from a status value. Pressing the button calls
 * the bag proxy, records the claim in the saved player data, switches the slot to the
 * RewardStatus.ALREADY_GOT state and posts Update7DaysReward so listeners can refresh. After each
 * centering completes, the slot switches its centering component off until ReCenter turns it back
 * on. A double icon is shown when the player data's IsLookedAd flag is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIReward : MonoBehaviour
{
    private const string SPRITE_NAME_BOX_OPEN = "box_dailybonus_02";
    private const string SPRITE_NAME_BOX_CLOSE = "box_dailybonus_01";

    public UISprite icon;
    public UILabel count;
    public UIButton getBtn;
    public int index;
    public int rewardid;
    public GameObject hasGet;
    public List<UISprite> sprites;
    public GameObject particle;
    public int ItemIndex;
    public UISprite SpriteBox;
    public GameObject Collider;

    public int HeroId;
    public UICenterOnChild CenterOnChild;

    public GameObject DoubleIcon; 

    void Awake()
    {
        // Every finished centering reaches CenterCallBack and disables CenterOnChild, so ReCenter
        // must re-enable it before the next centering can happen.
        CenterOnChild.onCenter += CenterCallBack;
        UpdateDoubleIcon();
    }

    void Start()
    {
        EventDelegate.Add(getBtn.onClick, OnGetReward);
    }

    void Update()
    {
    }

    /// <summary>
    /// State 0 disables the button, turns highlights off and leaves particles on. State 1 shows the
    /// closed box and enables claiming, with highlights and particles on. State 2 disables
    /// everything and opens the box only for the claimed slot. State 3 and any other value leave
    /// the slot unchanged.
    /// </summary>
    public void SetState(int state)
    {
        switch (state)
        {
            case 0:
                getBtn.isEnabled = false;
                ShowExSprites(false);
                particle.SetActive(true);
                break;
            case 1:
                SpriteBox.spriteName = SPRITE_NAME_BOX_CLOSE;
                getBtn.isEnabled = true;
                ShowExSprites(true);
                particle.SetActive(true);
                break;
            case 2:
                getBtn.isEnabled = false;
                ShowExSprites(false);
                particle.SetActive(false);
                PlayerData data = PlayerDataPrefs.GetSingleton().GetPlayerData();
                // Example: after the slot with ItemIndex 4 is claimed, DailyRewardItemId is 4, so
                // only that slot shows the open box and other claimed slots stay closed.
                if (data.DailyRewardItemId == ItemIndex)
                {
                    SpriteBox.spriteName = SPRITE_NAME_BOX_OPEN;
                }
                else
                {
                    SpriteBox.spriteName = SPRITE_NAME_BOX_CLOSE;
                }
                break;
            case 3:
                break;
        }
    }

    public void ReCenter()
    {
        CenterOnChild.enabled = true;
    }

    public void CenterCallBack(GameObject obj)
    {
        CenterOnChild.enabled = false;
    }

    void OnGetReward()
    {
        int a = Random.Range(0, 100);

        ProxyManager.bagDataProxy.GetDailyReward(1, 1);
        
        PlayerData data = PlayerDataPrefs.GetSingleton().GetPlayerData();
        // The player data fields are all set before Utility.SaveData so the save holds the claim,
        // and the message is posted last so listeners read the updated data.
        data.GetDailyReward = false;
        data.DailyRewardItemId = ItemIndex;
        SetState((int)RewardStatus.ALREADY_GOT);
        // index selects this slot's entry in loginReward, so it must lie within that array's
        // bounds.
        data.loginReward[index] = (int)RewardStatus.ALREADY_GOT;
        data.WatchedDailyRewardAd = 0;
        Utility.SaveData();

        MessageDispatcher.PostMessage(RSMessageType.Update7DaysReward);
    }

    //display effect
    private void ShowExSprites(bool show)
    {
        // Sets the red colour channel of each listed sprite to 1 when shown and 0 when hidden.
        for (int i = 0; i < sprites.Count; i++) sprites[i].red = show ? 1 : 0;
    }

    //new unlockitem effective
    public void SetUpNewHeroDirectly(object data)
    {
        // data must be a boxed int hero template id; the first hero in the list with that template
        // becomes the main hero, and nothing changes if none matches.
        int herotemplateid = (int)data;
        List<HeroData> heroes = ProxyManager.heroGameDataProxy.heroes;
        for (int i = 0; i < heroes.Count; i++)
        {
            if (heroes[i].templateid == herotemplateid)
            {
                ProxyManager.heroGameDataProxy.SetMainHero(heroes[i]);
                break;
            }
        }
    }

    public void UpdateDoubleIcon()
    {
        DoubleIcon.SetActive(PlayerDataPrefs.GetSingleton().GetPlayerData().IsLookedAd);
    }

    void OnDestroy()
    {
        // Clears the ad manager's LookedAd reference when this slot is destroyed.
        if (AdNetworksManager.GetSingleton().LookedAd != null)
        {
            AdNetworksManager.GetSingleton().LookedAd = null;
        }
    }
}
