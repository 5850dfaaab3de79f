/*
 * Shows a captured screenshot in either a display view or a share-info view. Each showing adds a
 * grade sprite computed from stars and the endless best score, a language-specific name sprite,
 * and a platform-specific QR sprite. Callers reach the dialog through the static instance set in
 * Awake, register show and hide callbacks with SetDelegate, then pass it textures. Closing runs
 * the hide callback and closes the dialog unless the type is Pause. When played, the countdown
 * hides the panel and, on finishing, restores time scale and audio before closing.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using UNetPkg;
public class UICapture : UIDialogBase 
{
    public const string UIName = "UICapture";
    /// <summary>
    /// Set in Awake and cleared in OnDestroy; IsInitialized lets callers check for it before the
    /// dialog exists.
    /// </summary>
    private static UICapture _instance = null;

    public UISprite SpritePhotoFrame;
    public UIButton ButtonClose;
    public CAPTURE_TYPE Type;
    public delegate void CallBackHideDelegate();
    public delegate void CallBackShowDelegate();
    /// <summary>
    /// Callbacks set by SetDelegate: show runs when a display texture arrives, and hide runs on
    /// close.
    /// </summary>
    public CallBackHideDelegate CallBackHide;
    public CallBackShowDelegate CallBackShow;
    public CountDown CountDownObj;
    public GameObject shareInfor;
    public GameObject displayPanel;
    public UITexture displayPanelScreenShot;
    public UITexture shareInforScreenShot;
    public UIButton capturebtn;
    public GameObject MainPanel;//整个panel
    public UISprite SpriteNameEn;//信或两个字的英文图片
    public UISprite SpriteNameChinese;//信或两个字的ch图片
    public UISprite spr_grade;//等级评定图
	public UISprite spr_QrCode;//二维码

    [DllImport("__Internal")]
    private static extern void _ShareOperate(string content, string url);

    public override string GetUIName()
    {
        return UIName;
    }

    public static UICapture GetSingleton()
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
    }

    /// <summary>
    /// Recomputed on every showing, so the grade reflects the current stars and endless score.
    /// </summary>
    void OnEnable()
    {
        MainPanel.gameObject.SetActive(true);
        if (LanguageManager.GetSingleton().GetLanguageIndex() == (int)LANGUAGE.CN)
        {
            SpriteNameEn.gameObject.SetActive(false);
            SpriteNameChinese.gameObject.SetActive(true);

        }
        else
        {
            SpriteNameEn.gameObject.SetActive(true);
            SpriteNameChinese.gameObject.SetActive(false);

        }

        SetGradeSpr(GetScore());
    }
    void Start()
    {
        capturebtn.onClick.Add(new EventDelegate(OnCapture));
        ButtonClose.onClick.Add(new EventDelegate(OnClickClose));
        // When the countdown begins, the panel is hidden; when it ends, the game resumes and this
        // dialog closes.
        CountDownObj.SetCallBackDelegate(CallBackCountDownBegin, CallBackCountDownEnd);
        
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            spr_QrCode.spriteName = "code";
        }
        else
        {
            spr_QrCode.spriteName = "qrcode_android";
        }
    }
    void OnDestroy()
    {
        _instance = null;
    }
    /// <summary>
    /// Replaces both callbacks at once; passing null clears one, as the settlement screen does for
    /// show.
    /// </summary>
    public void SetDelegate(CAPTURE_TYPE type, CallBackShowDelegate show, CallBackHideDelegate hide)
    {
        CallBackShow = null;
        CallBackHide = null;
        Type = type; 
        CallBackShow = show;
        CallBackHide = hide;
    }
    public void CallBackCountDownBegin()
    {
        MainPanel.SetActive(false);
    }
    /// <summary>
    /// Restores normal time scale and resumes sound effects and music, then closes the dialog.
    /// </summary>
    public void CallBackCountDownEnd()
    {
        Time.timeScale = 1.0f;
        FMODAudioPlayer.SharedInstance().ResumeAllAudioEffect();
        FMODAudioPlayer.SharedInstance().ResumeBackgroundMusic();
        UIPanelManager.Instance.CloseUI(UICapture.UIName);
    }
    /// <summary>
    /// The countdown is only ticked from here, so it advances only while this dialog is active.
    /// </summary>
    void Update()
    {
        CountDownObj.UpdateCountDown();
    }
    public void PlayCountDown()
    {
        CountDownObj.PlayCountDown();
    }

    public void SetDisplayPanelScreenShotTexture(Texture2D tex)
    {

        if(null != CallBackShow)
        {
            CallBackShow();
        }
        displayPanel.SetActive(true);
        shareInfor.SetActive(false);
        displayPanelScreenShot.mainTexture = tex;
        displayPanelScreenShot.MarkAsChanged();
    
    }
    public void SetShareInfofScreenShotTexture(Texture2D tex)
    {
        Debug.LogError(tex.name);
        displayPanel.SetActive(false);
        shareInfor.SetActive(true);

        shareInforScreenShot.mainTexture = tex;
        shareInforScreenShot.MarkAsChanged();

    }

    public void OnClickClose()
    {
        if(null != CallBackHide)
        {
            CallBackHide();
        }
        // For Pause the dialog is not closed here; CallBackCountDownEnd is the other path that
        // closes it.
        if(Type != CAPTURE_TYPE.Pause)
        {
            UIPanelManager.Instance.CloseUI(UICapture.UIName);
        }

    }

    void OnCapture()
    {
        Debug.Log("OnCapture");
        FaceBookManager.Instance.ShareImageByAndroidNative(Application.persistentDataPath + "/screencapture.png");
    }

    /// <summary>
    /// Computes StarValue × StarScoreWeight × stars + clamp(endless best, 0, EndlessHightestScore)
    /// × EndlessScoreWeight, truncated to int; e.g. 10 × 1 × 30 + min(5000, 4000) × 0.1 = 700.
    /// </summary>
    int GetScore()
    {
        int score =(int)(ProxyManager.dataConfigDataProxy.StarValue
                              * ProxyManager.dataConfigDataProxy.StarScoreWeight   //星星数量乘以  星星分数
                              * ProxyManager.cottageGameDataProxy.GetStarSumOfGame()                   //stars
                              + Mathf.Clamp(ProxyManager.cottageGameDataProxy.GetInfinteLevelHighestScore(), 0, ProxyManager.dataConfigDataProxy.EndlessHightestScore) * ProxyManager.dataConfigDataProxy.EndlessScoreWeight);                      

        return score;
    }
    /// <summary>
    /// Each threshold is an inclusive upper bound: scores up to D give share_D, then C, B and A in
    /// turn, and anything above A gives share_S; e.g. with D=100 and C=200, a score of 150 is C. A
    /// negative score matches no branch and keeps the previous sprite.
    /// </summary>
    void SetGradeSpr(int _score)
    {
        if(_score >= 0 &&_score <= ProxyManager.dataConfigDataProxy.GrandScore_D)
        {
            spr_grade.spriteName = "share_D";
        }
        else if(_score > ProxyManager.dataConfigDataProxy.GrandScore_D && _score <= ProxyManager.dataConfigDataProxy.GrandScore_C)
        {
            spr_grade.spriteName = "share_C";
        }
        else if(_score > ProxyManager.dataConfigDataProxy.GrandScore_C && _score <= ProxyManager.dataConfigDataProxy.GrandScore_B)
        {
            spr_grade.spriteName = "share_B";
        }
        else if(_score > ProxyManager.dataConfigDataProxy.GrandScore_B && _score <= ProxyManager.dataConfigDataProxy.GrandScore_A)
        {
            spr_grade.spriteName = "share_A";
        }
        else if (_score > ProxyManager.dataConfigDataProxy.GrandScore_A)
        {
            spr_grade.spriteName = "share_S";
        }


    }
    /// <summary>
    /// Drops only the reference held by the display widget; the texture itself is not destroyed
    /// here.
    /// </summary>
    public void ClearnTexture()
    {
     
        displayPanelScreenShot.mainTexture = null;

    }

    public void DisableDisplayerObj()
    {
        displayPanel.SetActive(false);
    }
    public void ShowShareInfoObj()
    {
        shareInfor.SetActive(true);
    }
    public bool IsShowShareInfoObj()
    {
        // activeInHierarchy is false whenever a parent is inactive, even if shareInfor itself is
        // active.
        return shareInfor.activeInHierarchy;
    }
    
}
