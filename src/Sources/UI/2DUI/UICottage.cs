/*
 * Represents one cottage marker on the map. CheckCottage reads the cottage data for a difficulty
 * and switches the marker between locked and active. It also sizes the star strip to the earned
 * count and picks flag and number sprites by count and boss status. OnClick opens the cottage
 * popup through UIMap unless the guide step blocks it or the flag is hidden. It also stops for a
 * music cottage whenever CheckMusicCottageUnlock returns true. Ids are read as chapter times 1000
 * plus cottage number.
 */
using UnityEngine;

public class UICottage : MonoBehaviour
{
    public int mCottageID;

    public UISprite backFlag;

    public UISprite star;

    private UISpriteData starData;

    public GameObject lockobj;

    public GameObject activeObj;

    public UISprite cottageNumber;

    void OnClick()
    {
        PlayerData playerData = PlayerDataPrefs.GetSingleton().GetPlayerData();

        // Clicks are ignored during guide gift-bag step 1 on the guide level, and also while the
        // flag sprite is inactive.
        if (ProxyManager.cottageGameDataProxy.IsGuideLevel() && playerData.GuideNewGiftBagStep == 1)
        {
            return;
        }

        if (!backFlag.isActiveAndEnabled)
        {
            return;
        }

        int cottage = mCottageID % 1000;
        int chapter = mCottageID / 1000;

        // For a sixth cottage that is not excepted, the click plays a sound and stops whenever
        // CheckMusicCottageUnlock returns true.
        if (cottage == 6 && (!Utility.ExceptCottageId(mCottageID)))
        {

            FMODAudioPlayer.SharedInstance().PlaySoundEffect("event:/SFX/UI/UI_Click");
            if (ProxyManager.cottageGameDataProxy.CheckMusicCottageUnlock(chapter))
            {
                return;
            }
        }

        if (UIMap.GetSingleton().IsAnyStageOpen())
        {
            UIMap.GetSingleton().PopupCottage(mCottageID);
        }
    }

    void Start()
    {
        CheckCottage(ProxyManager.cottageGameDataProxy.Difficulty);
    }

    public void CheckCottage(DIFFICULTY_MODE difficulty)
    {
        // Ids above 9000 are left untouched.
        if (mCottageID > 9000)
        {
            return;
        }

        int chapter = mCottageID / 1000;

        bool isBoss = false;

        //logic is: xxx5
        isBoss = mCottageID % 1000 == 5;

        //exception
        if (mCottageID == GameDefine.COTTAGE_ID_6006)
        {
            isBoss = true;
        }

        if (mCottageID == GameDefine.COTTAGE_ID_6005)
        {
            isBoss = false;
        }

        //new music level
        bool isMusic = mCottageID % 1000 == 6 && (!Utility.ExceptCottageId(mCottageID));


        CottageData cottageData = ProxyManager.cottageGameDataProxy.GetCottageData(difficulty, this.mCottageID);

        // Without data the marker shows as locked, and music cottages keep their own flag sprite.
        if (cottageData == null)
        {
            activeObj.SetActive(false);
            lockobj.SetActive(true);

            if (!isMusic)
            {
                backFlag.spriteName = "btn_map_flag01";
            }

            return;
        }

        if (starData == null)
        {
            // The star sprite's atlas size is fetched once and cached for later calls.
            starData = star.GetAtlasSprite();
        }



        activeObj.SetActive(true);
        lockobj.SetActive(false);

        // The strip width is count times one star's width, e.g. 2 stars of 20 pixels give 40 and 0
        // stars give 0.
        star.SetDimensions(cottageData.count * starData.width, starData.height);

        if (!isMusic)
        {
            switch (cottageData.count)
            {
                case 0:
                case 1:
                case 2:

                    backFlag.spriteName = isBoss ? "btn_map_boss" : "btn_map_flag02";

                    if (!isBoss)
                    {
                        // Appending the char '0' yields sprite names such as Font_map_not_03 for
                        // cottage 1003.
                        this.cottageNumber.spriteName = "Font_map_not_" + '0' + ((mCottageID % 1000));
                    }
                    else
                    {
                        this.cottageNumber.spriteName = "Font_map_not_boss";
                    }

                    break;
                // Three stars switch to the passed sprites; counts outside 0 to 3 leave the
                // sprites unchanged.
                case 3:
                    if (!isBoss)
                    {
                        this.cottageNumber.spriteName = "Font_map_pass_" + '0' + ((mCottageID % 1000));
                    }
                    else
                    {
                        this.cottageNumber.spriteName = "Font_map_pass_boss";
                    }

                    backFlag.spriteName = "btn_map_pass";
                    break;
            }
        }
    }

    public void SetDifficulty(DIFFICULTY_MODE difficulty)
    {
        CheckCottage(difficulty);
    }

    /// <summary>
    /// Activates the marker and snaps every tween to its end state, then disables the tweens so the
    /// marker shows in its final position at once.
    /// </summary>
    public void AppearImmediately()
    {
        this.gameObject.SetActive(true);
        UITweener[] tween = this.GetComponents<UITweener>();
        for (int i = 0; i < tween.Length; i++)
        {
            tween[i].ResetToEnd();
            tween[i].enabled = false;
        }
    }
}
