/*
 * Prepares the lock and unlock marker for one map cottage and then plays its appear animation.
 * SetNumberSprName must run before StartTween, because it copies the cottage's TweenAlpha and
 * TweenScale settings into this object's tweens and disables them until StartTween replays them
 * from the start.
 */
using UnityEngine;
using UnityEngine.Rendering;


public class UIUnlockCottage : MonoBehaviour
{
    public UISprite lockFlag;

    public UILabel lockNumber;

    public UISprite unlockflagBack;
    public UISprite unlocknumber;

    public TweenAlpha twAlpha;

    public TweenScale twScale;

    public void SetNumberSprName(UICottage cottage)
    {
        // Example: cottage id 3005 gives chapter 3 and number 5, so the boss check compares 5 with
        // GameDefine.CHPATER_BOSS. From chapter 5 on, number 10 is the boss, so 6010 is a boss.
        int chapter = cottage.mCottageID / 1000;
        bool isboss = false;
        if (chapter >= 5)
        {
            isboss = cottage.mCottageID % 1000 == 10;
        }
        else
        {
            isboss = cottage.mCottageID % 1000 == GameDefine.CHPATER_BOSS;
        }

        string backSpr = isboss ? "btn_map_boss" : "btn_map_flag02";
        string nubmberSpr = string.Empty;
        if (!isboss)
        {
            // For example, cottage 3005 uses the sprite "Font_map_not_05".
            nubmberSpr = "Font_map_not_0" + cottage.mCottageID % 1000;
        }
        else
        {
            nubmberSpr = "Font_map_not_boss";
        }

        lockNumber.text = (cottage.mCottageID % 1000).ToString();
        unlockflagBack.spriteName = backSpr;
        unlocknumber.spriteName = nubmberSpr;

        TweenAlpha tAlpha = cottage.GetComponent<TweenAlpha>();
        TweenScale tscale = cottage.GetComponent<TweenScale>();
        if (tAlpha == null)
        {
            Debug.LogError("tween aplha cannot find,cottageid is" + cottage.mCottageID);
        }
        else
        {
            twAlpha.Copy(tAlpha);
        }
        if (tscale == null)
        {
            Debug.LogError("tween scale cannot find,cottageid is" + cottage.mCottageID);
        }
        else
        {
            twScale.Copy(tscale);
        }

        // Disabled right after copying, so the copied tweens do not play until StartTween runs.
        twAlpha.enabled = false;
        twScale.enabled = false;
    }

    public void StartTween()
    {
        twAlpha.ResetToBeginning();
        twAlpha.PlayForward();
        twScale.ResetToBeginning();
        twScale.PlayForward();
    }
}
