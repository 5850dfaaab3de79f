/*
 * Drives a music collection dialog. Start fills a UITable with one cloned item per track and
 * subscribes to gold changes and to the current-music message; OnDestroy unsubscribes both.
 * SetMusicFile records whether a library track or the hometown background track is current, and
 * Pause, Resume and Close pick the matching FMOD call from that. SetCurrntPlay keeps at most one
 * item marked as playing and shows its album sprite and name.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml.Serialization;
using UNetPkg;

public class UIMusicTemple : UIDialogBase
{
    public const string UIName = "UIMusicTemple";
    public UIButton close;
    public UISprite cdspr;
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so GetSingleton returns null and IsInitialized
    /// returns false whenever no instance is alive.
    /// </summary>
    private static UIMusicTemple _instance;
    public UIScrollView ScrollView;
    /// <summary>
    /// True while a library track rather than the hometown track is current; set by SetMusicFile
    /// and read by Pause and Resume.
    /// </summary>
    public bool MusicLibPlaying = false;
    public UISprite mapIcon;
    public override string GetUIName()
    {
        return UIName;
    }
    public static UIMusicTemple GetSingleton()
    {
        return _instance;
    }

    /// <summary>
    /// The hometown event path is the default, and SetMusicFile and Close compare against it to
    /// tell library playback from background music.
    /// </summary>
    public string CurrentPlayMusicFile = "event:/Music/hometown";
    public UILabel LabelAlbumName;

    AudioSource audio;

    public static bool IsInitialized()
    {
        return _instance != null;
    }

    // Use this for initialization
    private void Awake()
    {
        base.Awake();
        _instance = this;
    }

    void OnDestroy()
    {
        _instance = null;
        MessageDispatcher.RemoveObserver(UpdateCost, RSMessageType.GoldOrMoneyChange);
        MessageDispatcher.RemoveObserverWithParam(SetMusicFile, RSMessageType.SetMusicFile);
    }

    public UITable table;

    /// <summary>
    /// Created in Start, so it is null until Start runs; OnEnable checks for that because the first
    /// OnEnable comes before Start.
    /// </summary>
    List<UIMusicItem> musics;

    public GameObject obj;
    public UILabel uimoney;
    public UILabel uigold;
    public UIPanel panel;

    private void Start()
    {
        musics = new List<UIMusicItem>();

        EventDelegate.Add(close.onClick, OnClickClose);

        UIEventListener.Get(BackDark).onClick = OnClickBack;

        UpdateCost();

        CreateMusic();

        MessageDispatcher.AddObserver(UpdateCost, RSMessageType.GoldOrMoneyChange);

        MessageDispatcher.AddObserverWithParam(SetMusicFile, RSMessageType.SetMusicFile);
        MusicLibPlaying = false;
        Reset();
        LabelAlbumName.text = string.Empty;


        ScrollView.ResetPosition();
    }

    public void SetMusicFile(object name)
    {
        // The message payload must be a string; any other type throws on this cast.
        string str = (string)name;
        CurrentPlayMusicFile = str;
        if (str == "event:/Music/hometown")
        {
            MusicLibPlaying = false;
        }
        else
        {
            MusicLibPlaying = true;
        }
    }

    public void Pause()
    {
        if (MusicLibPlaying)
        {
            FMODAudioPlayer.SharedInstance().PauseMusicLib();
        }
        else
        {
            FMODAudioPlayer.SharedInstance().PauseBackgroundMusic();
        }
    }
    public void Resume()
    {
        if (MusicLibPlaying)
        {
            FMODAudioPlayer.SharedInstance().ResumeMusicLib();
        }
        else
        {
            FMODAudioPlayer.SharedInstance().ResumeBackgroundMusic();
        }
    }
    public void Reset()
    {
        
    }

    void OnEnable()
    {
        FMODAudioPlayer.SharedInstance().SetParamPhonograph(1.0f);
        Reset();
        // Opening the dialog clears and saves the unlock flag and hides the music bank tip, so the
        // tip shows only until the next open.
        if (ProxyManager.playerDataProxy.UnlockNewMusic == 1)
        {
            ProxyManager.playerDataProxy.UnlockNewMusic = 0;
            ProxyManager.playerDataProxy.SaveUnlockNewMusic();
            TipsManager.GetSingleton().SetTipsVisible(TIPS_TYPE.MUSIC_BANK, false);
        }
        if (musics == null)
            return;
        // Refreshes items built on an earlier open, because unlock state may have changed while
        // the dialog was hidden.
        for (int i = 0; i < musics.Count; i++)
        {
            var item = musics[i];
            item.UpdateMusicItem();
        }

        ScrollView.ResetPosition();
    }

    void OnDisable()
    {
        StopMusicPlaying();
        Reset();
	}

    public void UpdateCost()
    {
        int goldValue = ProxyManager.playerDataProxy.mPlayer.gold;
        uigold.text = goldValue.ToString();
    }

    void OnClickBack(GameObject obj)
    {
        Close();
    }

    public void Close()
    {
        // If a library track was current, the paused background music is resumed; otherwise only
        // its volume is restored.
        if (CurrentPlayMusicFile != "event:/Music/hometown")
            FMODAudioPlayer.SharedInstance().ResumeBackgroundMusic();
        else
            FMODAudioPlayer.SharedInstance().ResumeBgMusicVolume();
		FMODAudioPlayer.SharedInstance().SetParamPhonograph(0.0f);
		if (currentPlay != null)
		{
			currentPlay.StopPlay();
		}

        // Resets to the default so the next open starts in background-music state.
        CurrentPlayMusicFile = "event:/Music/hometown";

        UIPanelManager.Instance.CloseUI(UIName);
    }
    private void OnClickClose()
    {
        Close();
    }

    private void CreateMusic()
    {
        CottageTemplate template = null;
        // The 99992 and 99991 items are added only when the player has them, and 99993 is always
        // added, so these head the list before the indexed ones.
        if (PlayerDataPrefs.GetSingleton().GetPlayerData().HasMusic(99992))
        {
            template = ProxyManager.cottageDataProxy.GetTemplateById(99992);
            musics.Add(CreateMusicItem(template));
        }
        if (PlayerDataPrefs.GetSingleton().GetPlayerData().HasMusic(99991))
        {
            template = ProxyManager.cottageDataProxy.GetTemplateById(99991);
            musics.Add(CreateMusicItem(template));
        }
        template = ProxyManager.cottageDataProxy.GetTemplateById(99993);
        musics.Add(CreateMusicItem(template));
        // Walks template indices 0 to 35 and skips chapters 9998 and 9999; every index must return
        // a template, or reading ChapterID throws.
        for (int i = 0; i < 36; i++)
        {
            template = ProxyManager.cottageDataProxy.GetTemplateByIndex(i);
            if (template.ChapterID == 9998 || template.ChapterID == 9999)
                continue;
            musics.Add(CreateMusicItem(template));
        }

        table.repositionNow = true;
    }

    UIMusicItem CreateMusicItem(CottageTemplate template)
    {
        // Clones the item under the table and resets its scale and position so the table controls
        // layout; the clone is activated only after InitMusicItem fills it.
        GameObject musicObj = GameObject.Instantiate(obj);
        musicObj.transform.SetParent(table.transform);

        musicObj.transform.localScale = Vector3.one;
        musicObj.transform.localPosition = Vector3.zero;

        UIMusicItem music = musicObj.GetComponent<UIMusicItem>();
        music.InitMusicItem(template, Utility.GetTextDefineID(template.MusicName));
        musicObj.SetActive(true);
        return music;
    }

    public UIMusicItem currentPlay;
    public GameObject BackDark;
    public void SetCurrntPlay(UIMusicItem itemActivate)
    {
        // Starting an item untoggles the previous one, so at most one stays current; stopping any
        // item clears currentPlay, even if a different item was current.
        if (itemActivate.isPlaying)
        {
            if (currentPlay != null)
            {
                currentPlay.UnToggleChange();
            }
            currentPlay = itemActivate;
        }
        else
            currentPlay = null;

        // Album data comes from chapterid: 3006 gives level "3", levelId 3 and index 6. The three
        // special ids get their own sprite suffix and levelIds 100 to 102.
        string level = (itemActivate.chapterid/1000).ToString();
        int levelId = itemActivate.chapterid / 1000;
        int index = itemActivate.chapterid % 1000;
        switch (itemActivate.chapterid)
        {
            case 99991:
                level = "s";
                levelId = 100;
                break;
            case 99992:
                level = "s1";
                levelId = 101;
                break;
            case 99993:
                level = "newyear";
                levelId = 102;
                break;
        }
        // Any chapterid whose last three digits are 006 uses album 6 whatever its thousands part,
        // so 3006 shows sprite CD_m_3 but the album 6 name.
        if (index == 6)
        {
            levelId = 6;
        }

        mapIcon.spriteName = "CD_m_" + level;
        // levelId indexes MUSIC_TEMPLATE_ALBUM, so the array must cover every value produced
        // above, including 100 to 102.
        LabelAlbumName.text = Utility.GetString(GameDefine.MUSIC_TEMPLATE_ALBUM[levelId]);


        table.repositionNow = true;//必须立即调整。否则光效occlude判断无法 正常进行
        panel.SetDirty();
        panel.Refresh();
    }

    /// <summary>
    /// Stops the tracked item by passing false to PlayMusic; does nothing when no item is current.
    /// </summary>
    void StopMusicPlaying()
    {
        if (currentPlay != null)
        {
            currentPlay.PlayMusic(false);
        }
    }
}
