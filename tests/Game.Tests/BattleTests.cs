using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Logic;
using Xunit;

public class BattleTests : IDisposable
{
    // Level 1003 (chapter 1, normal stage): beat map xml/level3.xml, 16 monsters, no guide popup
    const int LEVEL = 1003;
    const int LEVEL_MONSTERS = 16;

    static readonly string SourceAssets = EngineHost.AssetsPath;
    readonly string mServerUrl = Environment.GetEnvironmentVariable("GAME_SERVER_URL");

    public BattleTests()
    {
        string dir = Path.Combine(Path.GetTempPath(), "battle-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dir);
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", "http://127.0.0.1:1/");    // no server: its requests fail at once
        EngineHost.Reset();
        EngineHost.AssetsPath = PrepareAssets(Path.Combine(dir, "Assets"));
    }

    public void Dispose()
    {
        EngineHost.Reset();
        EngineHost.AssetsPath = SourceAssets;
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", mServerUrl);
    }

    // The shipped assets plus, where src does not ship them yet, the objects the battle's scenes and UI hold
    static string PrepareAssets(string dst)
    {
        foreach (string file in Directory.GetFiles(SourceAssets, "*", SearchOption.AllDirectories))
        {
            if (file.EndsWith(".cs")) continue;
            string target = Path.Combine(dst, Path.GetRelativePath(SourceAssets, file));
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(file, target);
        }
        foreach (string[] asset in BattleSceneObjects)
        {
            string target = Path.Combine(dst, asset[0]);
            if (File.Exists(target)) continue;
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.WriteAllText(target, asset[1]);
        }
        return dst;
    }

    const string MAP = @"Map tag=TileMap
  + MapInfor
    mForeground = [@Map/Seg]
    mMiddleground = [@Map/Seg]
    mFarground = [@Map/Seg]
    m_HeroStartPoint = @Map/HeroStart
    m_AirPoint = @Map/Air
    m_UndergroundPoint = @Map/River
    m_Mask = mask_1
    m_SkyBox = res:Map/sky
    MapElementRender = @Map/Element
    MapTileRender = @Map/Tile
Map/Element
  + MeshRenderer
    sharedMaterial = res:Map/sky
Map/Tile
  + MeshRenderer
    sharedMaterial = res:Map/sky
Map/Seg
  + TileMapSegment
    m_Speed = 5
    m_TileMapLeft = @Map/Seg/Left
    m_TileMapRight = @Map/Seg/Right
    m_TileMapTop = @Map/Seg/Top
    m_TileMapBottom = @Map/Seg/Left
    m_StepPoint = [@Map/Seg/Left, @Map/Seg/Top]
Map/Seg/Left pos=0,0,0
Map/Seg/Right pos=400,0,0
Map/Seg/Top pos=0,100,0
Map/HeroStart pos=15,5,0
Map/Air pos=0,14,0
Map/River pos=0,2,0
";

    static string Mover(string name) => $@"Battle/Cameras/{name}
  + TileMapMover
    mCameraA = @Battle/Cameras/{name}/A
    mCameraB = @Battle/Cameras/{name}/B
Battle/Cameras/{name}/A
  + tk2dCamera
  + CameraMover
Battle/Cameras/{name}/B
  + tk2dCamera
  + CameraMover
";

    const string POP = @"Pop
  + TweenAlpha
  + TweenPosition
  + ItemMover
  + PopItem
    mTweener = @Pop:TweenAlpha
    mTweenerMove = @Pop:TweenPosition
    TweenerAlpha = @Pop:TweenAlpha
    TweenerPosition = @Pop:TweenPosition
    mover = @Pop
";

    static readonly string[][] BattleSceneObjects =
    {
        new[] { "Scenes/BattleTestRoot.scene", @"UIRoot
  + UIRoot
  + UIPanelManager
DriverManager
  + GameAnalyticsManager
  + AnalyticsManager
  + TimeCountDown
  + DriverManager
    CountDown = @DriverManager
  + UIManager
  + LoadingManager
  + FMODAudioPlayer
    AudioFlag = true
  + DebugInfoWindow
" },
        new[] { "Scenes/Empty.scene", "Empty\n" },
        new[] { "Scenes/Level1SceneElements.scene", "Level1SceneElements\n" },
        new[] { "Scenes/Map_1.scene", MAP },
        new[] { "Scenes/HomeTown.scene", MAP },
        new[] { "Resources/Map/sky.mat", "" },
        new[] { "Resources/UI/PopText.prefab", POP },
        new[] { "Scenes/Battle.scene", @"Battle
  + ScenseManager
    mAdmin = @Battle/Admin
Battle/Admin
  + AICommpnent
  + ScenseAdmin
    mAICommponent = @Battle/Admin
Battle/MainCamera tag=MainCamera pos=20,15,-10
  + Camera
    orthographic = true
    orthographicSize = 15
Battle/Cameras
  + CameraManager
    mForeCamera = @Battle/Cameras/Fore
    mMiddleCamera = @Battle/Cameras/Middle
    mFarCamera = @Battle/Cameras/Far
    CameraList = [@Battle/Cameras/Actor]
    ActorCamera = @Battle/Cameras/Actor
Battle/Cameras/Actor
  + tk2dCamera
" + Mover("Fore") + Mover("Middle") + Mover("Far") + @"Battle/PopCenter
  + PopCenter
    popObj = res:UI/PopText
    popItem = res:UI/PopText
    popJudgeResult = res:UI/PopText
" },
        new[] { "Resources/UI/UIBattleControl.prefab", @"UIBattleControl
  + BattleController
    mUIType = UI_FIXED
" },
        new[] { "Resources/UI/UIBattle.prefab", @"UIBattle
  + UIBattleMain
    mUIType = UI_FIXED
    TweenerHp = @UIBattle/Hp
    TweenerBossArrowHint = @UIBattle/BossArrow
    TweenComboNumber = @UIBattle/Combo
UIBattle/Hp
  + TweenAlpha
UIBattle/BossArrow
  + TweenAlpha
UIBattle/Combo
  + TweenAlpha
" },
        new[] { "Resources/UI/UISettlement.prefab", @"UISettlement
  + UISettlement
    mUIType = UI_POPUP
" },
        new[] { "Resources/UI/UISettlement_fail.prefab", @"UISettlement_fail
  + UISettlement
    mUIType = UI_POPUP
" },
        new[] { "Resources/UI/UISettlement_endless_mode.prefab", @"UISettlement_endless_mode
  + UISettlement
    mUIType = UI_POPUP
" },
        new[] { "Resources/UI/UIRevive_popup.prefab", @"UIRevive_popup
  + CountDown
  + UIRevivePop
    mUIType = UI_POPUP
    CountDownTweener = @UIRevive_popup/CountDown
    CountDownObj = @UIRevive_popup
UIRevive_popup/CountDown
  + TweenAlpha
" },
    };

    static bool RunUntil(Func<bool> done, float seconds)
    {
        for (float t = 0; t < seconds; t += EngineHost.FrameTime)
        {
            if (done()) return true;
            EngineHost.Step();
        }
        return done();
    }

    // Starts the game's managers and data as DriverManager does at startup, then enters the level the way the level
    // popup does (StateBattle -> FightingLoading -> BattleManager.LoadBattleCottage, StartBattle, start animation)
    static void EnterLevel(int cottageId)
    {
        // what the first scene's DriverManager holds; its hot update finishes at once (nothing to download)
        SceneManager.LoadScene("BattleTestRoot");
        EngineHost.Step();
        ProxyManager.dataConfigDataProxy = null;    // set at the end of the base data loading (static, left by an earlier test)
        DriverManager.GetSingleton().ResHotUpdateComplete();
        Assert.True(RunUntil(() => ProxyManager.dataConfigDataProxy != null, 10f), "base data");
        BaseDataManager.GetSingleton().LoadPlayerData();
        // StateManager.Start loads the Battle scene and the town map before the player may start a level
        Assert.True(RunUntil(() => StateManager.GetSingleton() != null && ProxyManager.brineVanDataProxy.GetMainHero() != null
            && ScenseManager.IsInitialized() && ScenseManager.GetSingleton().MainMapInfor != null, 30f), "player data and town");
        ProxyManager.cottageGameDataProxy.CottageID = cottageId;
        StateManager.GetSingleton().SetNextState(GAMESTATE.GAME_STATE_BATTLE);
        Assert.True(RunUntil(() => BeatManager.IsInitialized() && BeatManager.GetSingleton().mActiveBeatShow, 30f), "battle running");
    }

    // Auto-play (BattleController.HandOfGod) hits every monster in its perfect window: the level is won with all
    // perfects, a full combo, the monsters' gold and points, and the gold goes to the player at the settlement.
    [Fact]
    public void AutoPlayWinsShippedLevelWithAllPerfects()
    {
        EnterLevel(LEVEL);
        BattleManager battle = BattleManager.GetSingleton();
        Hero hero = OperateManager.GetSingleton().GetHero();
        int goldBefore = ProxyManager.playerDataProxy.mPlayer.gold;
        int monsters = 0, monsterGold = 0, monsterPoints = 0;
        foreach (BeatInfo beat in BeatManager.GetSingleton().mCottageBeats)
        {
            if (beat.Data.Type != BEAT_TYPE.C) continue;
            UNetPkg.MonsterTemplate monster = ProxyManager.monsterDataProxy.GetTemplateById(beat.Data.mMonsterIndex);
            monsters++;
            monsterGold += monster.Gold;
            monsterPoints += monster.Points;
        }
        Assert.Equal(LEVEL_MONSTERS, monsters);

        Assert.True(RunUntil(() => UIPanelManager.Instance.IsUIOpened("UISettlement"), 90f), "win settlement");

        BattleData data = hero.GetBattleData();
        Assert.True(battle.GameResult);
        Assert.Equal(monsters, data.perfect);
        Assert.Equal(0, data.good);
        Assert.Equal(0, data.miss);
        Assert.Equal(monsters, data.maxCombo);
        Assert.Equal(monsterPoints * 100, data.point);
        // the settlement shows and pays the gold picked up (coins still flying when the hero leaves are lost,
        // and the hero's gold talent may cut a drop)
        int gold = int.Parse(UnityEngine.Object.FindObjectOfType<UISettlement>().LabelGold.text);
        Assert.InRange(gold, monsterGold / 2, monsterGold);
        Assert.Equal(goldBefore + gold, ProxyManager.playerDataProxy.mPlayer.gold);
        Assert.Equal(hero.mActorInfor.OriginalHp, hero.GetHP());
    }

    // Without a tap a monster passes its window: a miss, the combo is gone and the hero loses one hp
    [Fact]
    public void MissHurtsHero()
    {
        EnterLevel(LEVEL);
        Hero hero = OperateManager.GetSingleton().GetHero();
        int hp = hero.GetHP();
        Assert.True(RunUntil(() => hero.GetBattleData().combo == 1, 20f), "first hit");
        BattleController.GetSingleton().HandOfGod = false;

        Assert.True(RunUntil(() => BattleManager.GetSingleton().MissTimes == 1, 20f), "first miss");

        Assert.Equal(1, hero.GetBattleData().miss);
        Assert.Equal(0, hero.GetBattleData().combo);
        Assert.Equal(hp - 1, hero.GetHP());
    }

    // When the hp runs out the hero asks BattleManager for a revive: the battle pauses under the revive popup;
    // buying the revive with gold counts down (unscaled time) and brings the hero back with full hp
    [Fact]
    public void HeroOutOfHpRequestsRevive()
    {
        EnterLevel(LEVEL);
        BattleController.GetSingleton().HandOfGod = false;
        Hero hero = OperateManager.GetSingleton().GetHero();
        ProxyManager.playerDataProxy.GoldChange(-100);
        int gold = ProxyManager.playerDataProxy.mPlayer.gold;

        Assert.True(RunUntil(() => UIPanelManager.Instance.IsUIOpened("UIRevive_popup"), 60f), "revive popup");

        Assert.Equal(0, hero.GetHP());
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(BattleState.Pause, BattleManager.GetSingleton().GetBattleState());

        UnityEngine.Object.FindObjectOfType<UIRevivePop>().powerbuy.gameObject.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        Assert.True(RunUntil(() => Time.timeScale == 1f, 10f), "revived");
        Assert.Equal(hero.mActorInfor.OriginalHp, hero.GetHP());
        Assert.Equal(gold - 100, ProxyManager.playerDataProxy.mPlayer.gold);
        Assert.Equal(BattleState.Normal, BattleManager.GetSingleton().GetBattleState());
        Assert.False(UIPanelManager.Instance.IsUIOpened("UIRevive_popup"));
    }

    // Endless mode (9999) has no fixed beats: each "Segment <bpm>" marker of the music brings a random group of
    // monsters; the run ends when the hero dies and the revive is refused, and always counts as a win
    [Fact]
    public void EndlessModeSpawnsOnMusicMarkersUntilTheHeroDies()
    {
        EnterLevel(GameDefine.INFINITE_COTTAGE_ID);
        Assert.Equal(BattleState.Infinite, BattleManager.GetSingleton().GetBattleState());
        BattleData data = OperateManager.GetSingleton().GetHero().GetBattleData();

        Assert.True(RunUntil(() => data.perfect >= 6, 40f), "monsters of two segments");
        BattleController.GetSingleton().HandOfGod = false;
        Assert.True(RunUntil(() => UIPanelManager.Instance.IsUIOpened("UIRevive_popup"), 60f), "revive popup");
        UnityEngine.Object.FindObjectOfType<UIRevivePop>().OnClickBack();

        Assert.True(RunUntil(() => UIPanelManager.Instance.IsUIOpened("UISettlement_endless_mode"), 30f), "endless settlement");
        Assert.True(BattleManager.GetSingleton().GameResult);
        Assert.Equal(data.perfect * 100 * 100, data.point);
    }
}
