/*
 * Drives the roulette panel's look from a state value that callers pass to SetState, which chooses
 * whether the panel is shown and whether the ad version or the no-ad version is displayed. The ad
 * version starts the ad tween and effect, sets the red value of the three sprites to 255 and
 * starts the wheel rotation. NoAd undoes each of those steps, and the two no-ad states differ only
 * in whether the countdown panel and label are shown. Tapping the ad button opens the ad popup,
 * but only after the player guide has finished.
 */
using UnityEngine;

public class RouletteController : MonoBehaviour
{
    public UISprite SpriteRoulettePanel;
    public UISprite SpriteRoulettePanel1;
    public UITweener TweenerRouletteRotation;
    public UILabel LabelTime;

    public UISprite TimePanel;

    public UISprite AdEffect;
    public UIButton ButtonAd;
    public UITweener AdTweener;
    public UISprite SpriteAd;

    public ROULETTE_STATE state;
    void Start()
    {
        EventDelegate.Add(ButtonAd.onClick, OnClickAd);
    }

    /// <summary>
    /// Clicks are ignored until the guide flow is over, so the popup cannot interrupt the guide.
    /// </summary>
    void OnClickAd()
    {
        if (!PlayerGuideManager.GetSingleton().IsGuideFlowEnd())
            return;

        UIPanelManager.Instance.OpenUI("UIPopup_advertisement");
    }

    public void SetTimeLabel(string time)
    {
        LabelTime.text = time;
    }

    public void Init()
    {
        
    }

    /// <summary>
    /// The parameter hides the field of the same name, so this method reads only the argument and
    /// leaves the field unchanged.
    /// </summary>
    public void SetState(ROULETTE_STATE state)
    {
        switch (state)
        {
            case ROULETTE_STATE.INVISIBLE:
                gameObject.SetActive(false);
                break;
            case ROULETTE_STATE.VISIBLE:
                gameObject.SetActive(true);
                break;
            case ROULETTE_STATE.AD_UPDATE:

                // The tween restarts only when the effect is not already showing, so calling
                // AD_UPDATE again does not reset a tween that is playing.
                if (!AdEffect.isActiveAndEnabled)
                {
                    AdTweener.ResetToBeginning();
                    AdTweener.enabled = true;
                    AdTweener.PlayForward();
                    AdEffect.gameObject.SetActive(true);
                }
                if (!AdEffect.isActiveAndEnabled)
                {
                    AdEffect.gameObject.SetActive(true);
                }
                // The red value of the ad sprite serves as a marker for which look is applied, so
                // the three sprites are written only when switching from the no-ad look.
                if (SpriteAd.red != 255)
                {
                    SpriteAd.red = 255f;
                    SpriteRoulettePanel.red = 255;
                    SpriteRoulettePanel1.red = 255;
                }
              

                // The countdown is hidden here because the ad is on offer now.
                TweenerRouletteRotation.enabled = true;
                TimePanel.gameObject.SetActive(false);
                LabelTime.gameObject.SetActive(false);
                break;
            case ROULETTE_STATE.NO_AD:
                NoAd();
                TimePanel.gameObject.SetActive(true);
                LabelTime.gameObject.SetActive(true);
                break;
            case ROULETTE_STATE.NO_AD_TIME_UP:
                NoAd();
                TimePanel.gameObject.SetActive(false);
                LabelTime.gameObject.SetActive(false);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Each step is guarded by a check on the current state, so calling NoAd again leaves an
    /// already reset tween, scale and colour alone.
    /// </summary>
    void NoAd()
    {
        if (AdTweener.isActiveAndEnabled)
        {
            AdTweener.ResetToBeginning();
            AdTweener.enabled = false;
            // Resetting the tween alone might leave the sprite at a mid-animation scale, so the
            // scale is set back to 1.
            SpriteAd.transform.localScale = Vector3.one;
        }

        if (AdEffect.isActiveAndEnabled)
        {
            AdEffect.gameObject.SetActive(false);
           
        }
        if (SpriteAd.red != 0)
        {
            SpriteAd.red = 0f;
            SpriteRoulettePanel.red = 0;
            SpriteRoulettePanel1.red = 0;
        }
        TweenerRouletteRotation.enabled = false;
    }

    public void Clear()
    {

    }
}
