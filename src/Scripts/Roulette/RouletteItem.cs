/*
 * Holds one slot of the roulette wheel. SetRewardData fills it from a lottery template by parsing
 * the reward data string according to the reward type and sets up the matching icon and count
 * label. GetReward later grants that reward through the proxies, using the Type, RewardId and
 * RewardCount stored here. Hide shows a placeholder icon in place of the reward, and Clear resets
 * the ids and probability to -1.
 */
using UnityEngine;

public class RouletteItem : MonoBehaviour
{
    [HideInInspector]
    public int ItemId;

    public REWARD_TYPE Type;
    public int Level;
    public UISprite SpriteIcon;
    public UILabel LabelCount;
    public UISprite SpriteHeroIcon;
    public float Probability;
    public int RewardId;
    public int RewardCount;

	void Start () 
	{
		
	}
	
    /// <summary>
    /// Covers the reward with the placeholder sprite "item_unknown" and hides both the count and
    /// the hero portrait.
    /// </summary>
    public void Hide()
    {
        LabelCount.gameObject.SetActive(false);

        SpriteIcon.spriteName = "item_unknown";
        SpriteIcon.gameObject.SetActive(true);
        SpriteHeroIcon.gameObject.SetActive(false);
    }

    /// <summary>
    /// RewardData is laid out by type: a bare count for gold, a hero id for heroes, and "id,count"
    /// for items. int.Parse throws if the text does not match that layout.
    /// </summary>
    public void SetRewardData(UNetPkg.LotteryTemplate template)
    {
        ItemId = template.ID;
        Type = (REWARD_TYPE)template.RewardType;
        Level = template.RewardLevel;

        LabelCount.gameObject.SetActive(true);
        SpriteIcon.gameObject.SetActive(true);
        
        switch ((REWARD_TYPE)template.RewardType)
        {
            case REWARD_TYPE.GOLD:
                SpriteHeroIcon.gameObject.SetActive(false);
                // Gold stores only a count, so RewardId keeps whatever value it had before.
                RewardCount = int.Parse(template.RewardData);
                SetIcon("gold_level_1");
                break;
            case REWARD_TYPE.HERO:
                RewardCount = 1;
                SpriteHeroIcon.gameObject.SetActive(true);
                SpriteIcon.gameObject.SetActive(false);
                RewardId = int.Parse(template.RewardData);
                UNetPkg.HeroTemplate heroTemp = ProxyManager.heroDataProxy.GetTemplateById(RewardId);
                if (heroTemp != null)
                {
                    this.SpriteHeroIcon.spriteName = heroTemp.Icon;
                }
                break;
            case REWARD_TYPE.ITEM:
                SpriteHeroIcon.gameObject.SetActive(false);
                // For example, "1001,5" gives RewardId 1001 and RewardCount 5.
                string[] datas = template.RewardData.Split(',');
                RewardId = int.Parse(datas[0]);
                RewardCount = int.Parse(datas[1]);
                UNetPkg.ItemTemplate itemTemp = ProxyManager.itemProxy.GetTemplateById(RewardId);
                if (itemTemp != null)
                {
                    SetIcon(itemTemp.Icon);
                }
                break;
            // EXTRA sets no reward values, so the label below shows the RewardCount left over from
            // earlier.
            case REWARD_TYPE.EXTRA:
                break;
        }

        this.LabelCount.text = "X" + RewardCount.ToString();
        Probability = template.Probability;
    }

    public void SetIcon(string name)
    {
        this.SpriteIcon.spriteName = name;
    }

    /// <summary>
    /// This works only from the values that SetRewardData stored. EXTRA and any type not listed
    /// grant nothing.
    /// </summary>
    public void GetReward()
    {
        switch (Type)
        {
            case REWARD_TYPE.GOLD:
                ProxyManager.playerDataProxy.AddGoldReard(RewardCount, "event:/SFX/UI/UI_Buy_Item");
                break;
            case REWARD_TYPE.ITEM:
                 ProxyManager.bagDataProxy.AddItemByReward(RewardId, RewardCount, "event:/SFX/UI/UI_Buy_Item");
                break;
            case REWARD_TYPE.HERO:
                ProxyManager.bagDataProxy.AddHeroByReward(RewardId);
                break;
        }
    }

    /// <summary>
    /// Type, RewardCount and the icons are not reset, so a cleared slot still carries its last
    /// reward type.
    /// </summary>
    public void Clear()
    {
        ItemId = -1;
        Probability = -1;
        LabelCount.text = string.Empty;
        RewardId = -1;
    }
}
