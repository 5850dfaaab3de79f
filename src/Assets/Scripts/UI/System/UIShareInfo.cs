/*
 * Share dialog showing the current stage as a level label or icon, a difficulty clapperboard, a
 * language-dependent title sprite and a platform-specific QR code. Each enable reads the current
 * cottage id. SetText then picks the difficulty sprite, builds the level text in the shared
 * TextStr through GetLevelString, and copies that text into the label. Awake creates TextStr and
 * hides the label and the infinite icon before the first OnEnable, and GetLevelString decides
 * which of them becomes visible again.
 */
using UnityEngine;
using System.Text;

public class UIShareInfo : UIDialogBase
{
    public const string UIName = "UIShareInfo";

    public UISprite SpriteName;
    public UISprite SpriteNameChinese;
    public StringBuilder TextStr;
    public UILabel labelText;
    
    public UISprite DifficultPanel;
    public GameObject LevelCottagePanel;

    public UISprite SpriteInfiniteIcon;
    public UISprite SpriteFestival;
    public UISprite spr_QrCode;

    static UIShareInfo _instance;

    public override string GetUIName()
    {
        return UIName;
    }

    void OnEnable() {
        ShowLevelCottageId();
        // Language index 0 shows the Chinese name sprite; any other index shows the default one.
        if (LanguageManager.GetSingleton().GetLanguageIndex() == 0)
        {
            SpriteName.gameObject.SetActive(false);
            SpriteNameChinese.gameObject.SetActive(true);
        }
        else
        {
            SpriteName.gameObject.SetActive(true);
            SpriteNameChinese.gameObject.SetActive(false);
        }

        // iPhone builds use the code sprite, and every other platform uses qrcode_android.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
            spr_QrCode.spriteName = "code";
        else
            spr_QrCode.spriteName = "qrcode_android";
    }

    public static UIShareInfo GetSingleton() {
        return _instance;
    }

    public static bool IsInitialized()
    {
        return _instance != null;
    }

    public void GetLevelString(int cottageId) {
        // The builder and both stage sprites are reset first, so each call starts from a blank
        // state.
        TextStr.Remove(0, TextStr.Length);
        SpriteFestival.gameObject.SetActive(false);
        SpriteInfiniteIcon.gameObject.SetActive(false);

        // The guide stage shows the fixed text START instead of a number.
        if (cottageId == GameDefine.GUIDE_COTTAGE_ID)
        {
            labelText.gameObject.SetActive(true);
            TextStr.Append("START");
            return;
        }
        else if (cottageId == GameDefine.CHRISTMAS_COTTAGE_ID || cottageId == GameDefine.THINKSGIVING_COTTAGE_ID || cottageId == GameDefine.NEWYEARS_COTTAGE_ID)
        {
            // Festival stages show only the festival sprite, and TextStr stays empty, so SetText
            // clears the label text.
            labelText.gameObject.SetActive(false);
            SpriteInfiniteIcon.gameObject.SetActive(false);
            SpriteFestival.gameObject.SetActive(true);
            return;
        }

        // Ids encode chapter and stage: for example 2003 gives 2 and 3, written as 2-3.
        int firstLevel = cottageId / 1000;
        int secondLevel = cottageId % 1000;
        TextStr.Append(firstLevel).Append("-");

        // The infinite stage turns on its icon and does not enable the label, although TextStr is
        // still filled.
        if (cottageId == GameDefine.INFINITE_COTTAGE_ID)
        {
            SpriteInfiniteIcon.gameObject.SetActive(true);
        }
        else
        {
            labelText.gameObject.SetActive(true);
        }

        // A stage number of 6 is written as a question mark, so 1006 becomes 1-?.
        if (secondLevel == 6)
        {
            TextStr.Append('?');
        }
        else
        {
            TextStr.Append(secondLevel);
        }
    }

    public void SetText(int cottageId)
    {
        if (BattleManager.DifficultyMode == DIFFICULTY_MODE.EASY)
        {
            DifficultPanel.spriteName = "clapperboard_easy";
        }
        else
        {
            DifficultPanel.spriteName = "clapperboard_hard";
        }
        GetLevelString(cottageId);
        labelText.text = TextStr.ToString();
    }

    void Awake()
    {
        _instance = this;
        TextStr = new StringBuilder();
        SpriteInfiniteIcon.gameObject.SetActive(false);
        labelText.gameObject.SetActive(false);
    }

    public void ShowLevelCottageId()
    {
        SetText(ProxyManager.cottageGameDataProxy.CottageID);
    }

	void Start () {
	}
	
	void OnDestroy () {
        _instance = null;
	}
}
