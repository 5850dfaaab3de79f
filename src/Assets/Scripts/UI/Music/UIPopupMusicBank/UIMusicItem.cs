/*
 * A music bank list entry for one chapter's track: it shows the track's name and source, locks the
 * entry unless player data reports the music as owned, and plays or pauses the track through
 * FMODAudioPlayer. InitMusicItem stores the chapter id and labels, then calls UpdateMusicItem to
 * apply the lock state. After that, the play button and the toggle both lead into OnClickPlay and
 * PlayMusic. isPlaying is the shared state: it picks the sprite variant in GetStyleSpr, and it
 * gates the per-frame progress polling in Update. StopPlay and UnToggleChange reset that state.
 */
using UnityEngine;
using UNetPkg;
using DG.Tweening;

public class UIMusicItem : MonoBehaviour
{
    public UILabel musicName;
    public UIButton play;
    public UISprite progress;
    public UISprite musicStyleSpr;
    public UILabel musicSource;
    public bool isPlaying = false;
    /// <summary>
    /// 根据章节id读取当前段音乐
    /// </summary>
    public string MusicFile;
    public UISprite SpriteLock;
    public UISprite SpriteTemplate;
    public int MusicLength;
    public int MusicTimeLinePosition;
    public UIToggle toggle;
    public int chapterid;
    public UILabel LabelUnlockCondition;
    public BoxCollider Collider;

    /// <summary>
    /// Set by OnClickPlay before it selects the toggle, so the toggle handler skips its own play
    /// call. StopPlay and UnToggleChange clear it.
    /// </summary>
    bool clickPlayButtonDirectly = false;

    private void Start()
    {
        EventDelegate.Add(play.onClick, OnClickPlay);
        EventDelegate.Add(toggle.onChange, OnToggleChange);
    }


    public void InitMusicItem(CottageTemplate template, TEXT_DEFINES.ID index)
    {
        chapterid = template.ChapterID;
        bool music_enable = PlayerDataPrefs.GetSingleton().GetPlayerData().HasMusic(chapterid);
        MusicFile = template.musicBG;

        // The chapter id splits into thousands and remainder for the label, so 2015 is shown as
        // "2-15".
        int level = template.ChapterID / 1000;
        int index2 = template.ChapterID % 1000;

        musicSource.text = Utility.GetString(index);


        // These three ids get a placeholder name and a different unlock-condition text.
        if (chapterid == 99991 || chapterid == 99992 || chapterid == 99993)
        {
            musicName.text = "- - -";
            LabelUnlockCondition.text = Utility.GetString(TEXT_DEFINES.ID.describe_41);
        }
        else
        {
            musicName.text = level + "-" + index2;
            LabelUnlockCondition.text = Utility.GetString(TEXT_DEFINES.ID.describe_08);
        }

        SetMusicStyle();

        UpdateMusicItem();

        toggle.value = false;
    }

    public void UpdateMusicItem()
    {
        isPlaying = false;
        bool music_enable = PlayerDataPrefs.GetSingleton().GetPlayerData().HasMusic(chapterid);
        SpriteTemplate.spriteName = GetStyleSpr();

        // Locked entries lose their collider and their play button, so they cannot be selected or
        // started.
        Collider.enabled = music_enable;

        if (music_enable)
        {
            LabelUnlockCondition.gameObject.SetActive(false);
            musicSource.gameObject.SetActive(true);
            SpriteLock.gameObject.SetActive(false);
        }
        else
        {
            musicSource.gameObject.SetActive(false);
            LabelUnlockCondition.gameObject.SetActive(true);
            SpriteLock.gameObject.SetActive(true);
        }

        musicStyleSpr.red = music_enable ? 1 : 0;

        play.enabled = music_enable;
    }

    public void Update()
    {
        if (isPlaying)
        {
            FMODAudioPlayer.SharedInstance().GetMusicLibTimeLine(out MusicTimeLinePosition);
            // The timeline position is converted to a 0–1 fill, so 30000 out of a length of 120000
            // gives 0.25.
            progress.fillAmount = MusicTimeLinePosition / (float)MusicLength;
            // When library playback reports STOPPED, the track has finished. The entry clears the
            // library, logs a full-listen analytics event and returns to the idle state.
            if (FMODAudioPlayer.SharedInstance().GetMusicLibPlayState() == FMOD.Studio.PLAYBACK_STATE.STOPPED)
            {
                PlayNewMusic();
                GameAnalyticsManager.GetSingleton().OnMusicLib("享受完整一首", musicSource.text);

                StopPlay();
            }
        }
    }
    /// <summary>
    /// 获取音乐播放栏样式
    /// </summary>
    public void SetMusicStyle()
    {
        musicStyleSpr.spriteName = GetStyleSpr();
    }

    void OnToggleChange()
    {
        if (toggle.value)
        {
            transform.localScale *= 1.05f;
            // Selecting an entry starts playback itself only when the lock sprite is not visible
            // and the change did not come from the play button.
            if (!SpriteLock.isVisible && !clickPlayButtonDirectly)
            {
                PlayNewMusic();
                OnClickPlay();
            }
            UIMusicTemple.GetSingleton().SetCurrntPlay(this);
        }
        else
        {
            transform.localScale = Vector3.one;
        }
        SetMusicStyle();
    }

    public void PlayNewMusic()
    {
        FMODAudioPlayer.SharedInstance().ClearMusicLib();
    }

    /// <summary>
    /// Resets selection and progress without calling PlayMusic, so no FMOD playback state is
    /// changed here.
    /// </summary>
    public void UnToggleChange()
    {
        clickPlayButtonDirectly = false;
        transform.localScale = Vector3.one;
        isPlaying = false;
        toggle.value = false;
        progress.fillAmount = 0;
        SetMusicStyle();
    }

    public void StopPlay()
    {
        clickPlayButtonDirectly = false;
        isPlaying = false;
        progress.fillAmount = 0;
        SetMusicStyle();
    }

    string GetStyleSpr()
    {
        // The level comes from the chapter id, so 3010 gives "Player_music_temple03", or
        // "Player_music_temple03D" while playing. The special ids map to levels 1–3 of the
        // "special" sprites instead.
        int level = chapterid / 1000;

        bool bSpecail = false;
        switch (chapterid)
        {
            case 99991:
                level = 1;
                bSpecail = true;
                break;
            case 99992:
                level = 2;
                bSpecail = true;
                break;
            case 99993:
                level = 3;
                bSpecail = true;
                break;
        }

        if (bSpecail)
            return isPlaying ? ("Player_music_special0" + level + "D") : ("Player_music_special0" + level);
        else
            return isPlaying ? ("Player_music_temple0" + level + "D") : ("Player_music_temple0" + level);
    }

    void OnClickPlay()
    {
        clickPlayButtonDirectly = true;
        // Each press flips playback. If the entry was not yet selected, it is selected first and
        // the library is cleared before the track starts.
        isPlaying = !isPlaying;
        if (!toggle.value)
        {
            
            toggle.value = true;
            PlayNewMusic();
        }
        PlayMusic(isPlaying);
    }

    public void PlayMusic(bool play)
    {
        isPlaying = play;

        string sprName = GetStyleSpr();
        SpriteTemplate.spriteName = sprName;

        if (play)
        {
            // Playing resumes this entry's event and pauses the background music. It then
            // broadcasts the file and reads the length that Update uses for the progress fill.
            FMODAudioPlayer.SharedInstance().ResumeMusicLib(MusicFile);
            FMODAudioPlayer.SharedInstance().PauseBackgroundMusic();

            MessageDispatcher.PostMessageWithParam(RSMessageType.SetMusicFile, MusicFile);
            MusicLength = FMODAudioPlayer.SharedInstance().getMusicLibLength();
            GameAnalyticsManager.GetSingleton().OnMusicLib("音乐名称", musicSource.text);
        }
        else
        {
            // Stopping reverses the order: background music resumes, the library pauses, and the
            // hometown event is broadcast as the current music.
            FMODAudioPlayer.SharedInstance().ResumeBackgroundMusic();
            FMODAudioPlayer.SharedInstance().PauseMusicLib();

            MessageDispatcher.PostMessageWithParam(RSMessageType.SetMusicFile, "event:/Music/hometown");
        }
    }
}
