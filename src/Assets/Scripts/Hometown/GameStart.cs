/*
 * Runs the start screen. Start records the static instance, wires the start button and shows the
 * logo sprite for the current language. Update waits for DriverManager.InitCompleted and then
 * launches the ShowLogo coroutine once; it starts the hot update and, on mobile, steps through
 * timed splash panels before starting the hometown music. LoadingFinish, called from elsewhere,
 * arms the button. A click then destroys this panel and requests the town state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;



/// <summary>
/// 主场景类，继承自UIPanelBase
/// </summary>
[Serializable]
public class GameStart : UIPanelBase
{
    public const string UIName = "UIMain";
    /// <summary>
    /// Assigned in Start, so GetSingleton returns null and IsInitialized returns false until Start
    /// has run.
    /// </summary>
    static GameStart _instance = null;
   
    public string StrTEXT;
   /// <summary>
   /// Set only by LoadingFinish; until then OnClickStart ignores clicks.
   /// </summary>
   bool LoadingFinishFlag = false;

   public GameObject MusicPanel;
   public GameObject LannoMex;
   public GameObject CommonPanel;
   public GameObject BlackFullScreen;
   public GameObject SpLogo;
   public UISprite SpriteSpLogoCN;
   public UISprite SpriteSpLogoEN;
   public UILabel LabelAntiAddiction;
   public BoxCollider MainCollider;

   public UIButton btnStart;
   public GameObject ObjStartGame;
   /// <summary>
   /// Compared with LANGUAGE.CN in Start; any other index shows the English logo.
   /// </summary>
   int LanguageIndex = 0; //0中文，1英文
   public bool ShowSplashScreen = false;
   /// <summary>
   /// When false, Start hides the splash panels and ShowLogo skips its timed sequence, setting
   /// LoadHomeTown at once.
   /// </summary>
   public bool MobilePlatform = true;

   /// <summary>
   /// Update sets this and ShowSplashScreen together, so either flag being true keeps ShowLogo from
   /// starting twice.
   /// </summary>
   public bool StartLogo = false;
   public bool VideoPlayComplete = false;
   public bool LoadHomeTown = false;


   public static GameStart GetSingleton()
   {
       return _instance;
   }


   public static bool IsInitialized()
   {
       return _instance != null;
   }

   public override string GetUIName()
    {
       return UIName;
    }


    // Use this for initialization
   void Start()
   {
	   _instance = this;
	   UIEventListener.Get (ObjStartGame).onClick = OnClickStart;

       LanguageIndex = LanguageManager.GetSingleton().GetLanguageIndex();
       // Both logos are hidden first so the branch below leaves exactly one visible.
       LabelAntiAddiction.gameObject.SetActive(false);
       SpriteSpLogoEN.gameObject.SetActive(false);
       SpriteSpLogoCN.gameObject.SetActive(false);

       if ((int)LANGUAGE.CN == LanguageIndex)
       {
           SpriteSpLogoEN.gameObject.SetActive(false);
           SpriteSpLogoCN.gameObject.SetActive(true);
       }
       else
       {
           SpriteSpLogoCN.gameObject.SetActive(false);
           SpriteSpLogoEN.gameObject.SetActive(true);
       }



        BlackFullScreen.SetActive(false);
        UpdateText(Utility.GetString(TEXT_DEFINES.ID.describe_16));

        if (MobilePlatform == false)
        {
            MusicPanel.SetActive(false);
            LannoMex.SetActive(false);
            SpLogo.SetActive(false);

        }
       
   }


   //是否显示完LOGO
   public bool LogoShowFinish()
   {
        // True only after ShowLogo has finished, or immediately on non-mobile platforms.
        return LoadHomeTown;
   }


   public void UpdateText(string text)
   {
       btnStart.btnText.text = text;
   }

   void OnClickStart(GameObject obj)
   {
       // Clicks need all of these: resources updated, LoadingFinish called and, on mobile, no
       // splash panel still active.
       if (DriverManager.UpdateResourcesComplete == false) return;
        if (LoadingFinishFlag)
        {
            if (MobilePlatform == false)
            {
                StartGame();
                return;
            }

            //没有播放完成就不能点击
            if (LannoMex.activeInHierarchy || MusicPanel.activeInHierarchy || SpLogo.activeInHierarchy)
                return;
            StartGame();
        }
   }

    public void StartGame()
    {
        // Destroy takes effect at the end of the frame, so the state change on the next line still
        // runs.
        Destroy(this.gameObject);
        StateManager.GetSingleton().SetNextState(GAMESTATE.GAME_STATE_TOWN);
        
    }

   public void LoadingFinish()
   {
       btnStart.btnText.text = Utility.GetString(TEXT_DEFINES.ID.describe_17);
       LoadingFinishFlag = true;
       LabelAntiAddiction.gameObject.SetActive(true);
    
       // ShowLogo returns before its music call on non-mobile, so the background music starts here
       // instead.
       if (MobilePlatform == false)
       {
           FMODAudioPlayer.SharedInstance().PlayBackgroundMusic("event:/Music/hometown", false, 0);
           return;
       }
   }
    

    // Update is called once per frame
    void Update()
    {
        //准备开始播放游戏LOGO
        if (ShowSplashScreen==false && StartLogo==false)
        {
            // The coroutine starts the hot update, so this waits until the driver has finished
            // initialising.
            if (DriverManager.InitCompleted)
            {
                StartCoroutine(ShowLogo());
                ShowSplashScreen = true;
                StartLogo = true;
            }
        }
       
    }


    public IEnumerator ShowLogo()
    {
        //启动资源更新
        DriverManager.GetSingleton().StartHotUpdate();

       //其他平台
       if (MobilePlatform == false)
       {
           LoadHomeTown = true;
           yield break;
       }

       BlackFullScreen.SetActive(false);

        SpLogo.SetActive(true);
        FMODAudioPlayer.SharedInstance().PlaySoundEffect("event:/SFX/UI/UI_LOGO_hero", false, false, false, 120.0f);


        MusicPanel.SetActive(true);
        LannoMex.SetActive(true);
        CommonPanel.SetActive(true);

        // The sequence runs 3.2 s of logo, then 3 s of voice, then 3 s of the headphone panel.
        // That is about 9.2 s before a mobile click can start the game.
        yield return new WaitForSeconds(3.2f);
        SpLogo.SetActive(false);

        //开始播放LOGO语音
        FMODAudioPlayer.SharedInstance().PlayOneShot("event:/SFX/UI/LannoMex VO");
        this.VideoPlayComplete = true;
        yield return new WaitForSeconds(3.0f);
        //关闭LOGO
        LannoMex.SetActive(false);
        FMODAudioPlayer.SharedInstance().PlaySoundEffect("event:/SFX/UI/Headphone", true, false, false, 120.0f);
        yield return new WaitForSeconds(3.0f);
        MusicPanel.SetActive(false);
        MainCollider.enabled = true;
        LoadHomeTown = true;
        FMODAudioPlayer.SharedInstance().StopAudioEffect("event:/SFX/UI/Headphone");

        FMODAudioPlayer.SharedInstance().PlayBackgroundMusic("event:/Music/hometown", false, 0);

        // Player data whose load was deferred is loaded once the splash ends, and the flag is
        // cleared so this does not repeat.
        if (BaseDataManager.GetSingleton().LoadDataDelay)
        {
            BaseDataManager.GetSingleton().LoadPlayerData();
            BaseDataManager.GetSingleton().LoadDataDelay = false;
        }
    }


}
