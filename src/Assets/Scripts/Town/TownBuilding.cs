/*
 * Represents a clickable town building. On Start it registers itself with the building manager and
 * registers its tip with the tips manager. The tip shows only after the player guide flow has
 * ended and the saved flag for the building's element type is unset. Clicks forward the element
 * type to the town UI, and the sprite tint marks the locked or unlocked state.
 */
using UnityEngine;

public class TownBuilding : MonoBehaviour
{
    public const string UIName = "TownBuilding";

    public TownElementType mElementType;	//显示的物件类型

    public tk2dSprite mSprite;

    public TipsItem Tip;

    public string GetUIName()
    {
        return UIName;
    }

    void Start()
    {
        // Overwrites any inspector-assigned sprite with the one on this object, which
        // CloseBuilding and OpenBuilding tint.
        mSprite = GetComponent<tk2dSprite>();

        var mbuilding = GetComponent<TownBuilding>();
        if (mbuilding != null)
        {
            Debug.Log("townbuild:" + gameObject.name);
        }
        BuildingManager.GetSingleton().AddBuilding(mbuilding);
        if (Tip != null)
        {
            TipsManager.GetSingleton().AddTipsItem(Tip, true);
            if (PlayerGuideManager.GetSingleton().IsGuideFlowEnd())
            {
                if (!GetTipsFlag())
                {
                    Tip.Open();
                }
                else
                {
                    Tip.Close();
                }
            }
            else
            {
                Tip.Close();
            }
        }
    }

    public bool GetTipsFlag()
    {
        PlayerData data = PlayerDataPrefs.GetSingleton().GetPlayerData();
        // Element types without a case report false, so their tip opens once the guide has ended.
        switch (mElementType)
        {
            case TownElementType.UnlimitedMode:
                return data.TipsInfiniteLevelFlag;
            case TownElementType.Shop:
                return data.TipsShop;
            case TownElementType.Altar:
                return data.TipsHeroSelect;
            case TownElementType.EventLatestActivity:
                return data.TipsEventThanksgiving;
        }
        return false;
    }

    //点击后事件
    void OnClick()
    {
        UITown.GetSingleton().OnClickBuilding(mElementType);

    }


    //将建筑物设置为背暗色（即还没解锁）
    public void CloseBuilding()
    {
        mSprite.color = Color.black;
    }

    //打开关闭物件状态（正常色）
    public void OpenBuilding()
    {
        mSprite.color = Color.white;
    }

}
