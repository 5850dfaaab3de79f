/*
 * Draws a draggable IMGUI debug window. The window shows a frame counter and the server URL, and
 * has buttons that switch battle difficulty, jump to a typed level, end a battle, change gold and
 * drive BeatManager's infinite-mode debug settings. Awake publishes the component through the
 * static Instance, which other code reads through GetInstance, and turns the overlay off on
 * Android and iOS. Update counts frames each second into fps2, which the window then shows. OnGUI
 * draws nothing unless DebugOverlay is true. The class also has a helper that reads bytes from a
 * stream and two coroutines that download or log.
 */
using UnityEngine;

using System.Collections;
using System.Text;
using System.IO;

public class DebugInfoWindow : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so with several instances the last one to wake is the one returned.
    /// </summary>
    public static DebugInfoWindow Instance;
    Rect windowRect;

    private int RectPositionX = 10;
    private int RectPositionY = 10;
    private int RectWidth = 400;
    private int RectHeight = 300;

    StringBuilder debug = new StringBuilder();

    [HideInInspector]
    public int DebugInt = 0;

    [HideInInspector]
    public float DebugFloat = 0f;

    [HideInInspector]
    public string DebugString;

	public bool DebugOverlay = false;

    [Range(0.1f,1f)]
    public float TestFloat;
    [Range(0,10)]
    public int TestInt;

    public string TestParam;

    int count;

    void Awake()
    {
        Instance = this;
        windowRect = new Rect(RectPositionX, RectPositionY, RectWidth, RectHeight);

        // Mobile builds never start with the overlay on, even if it is ticked in the Inspector.
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            DebugOverlay = false;
        }
    }

    private float timedetal = 0f;
    private int fps1 = 0;
    private int fps2 = 0;
    private string levelId = "5005";    //关卡

    public string infiniteStr = "NO";
    public string GroupIdStr = "0";
    public string HardLevelStr = "0";

    void Update()
    {
        // fps1 counts frames and fps2 holds the count for the last full second. At 60 frames per
        // second, fps1 reaches 60 as timedetal passes 1, then fps2 becomes 60 and both counters
        // restart. Any time past 1 second is dropped by the reset to 0.
        timedetal += Time.deltaTime;
        fps1++;
        if (timedetal >= 1f)
        {
            fps2 = fps1;
            fps1 = 0;
            timedetal = 0f;
        }
    }

    public static DebugInfoWindow GetInstance()
    {
        return Instance;
    }
    public static bool MoneyInBank;
	bool test = false;
    int testNum = 0;
    public int TestA;
    void OnGUI()
    {
        if (Instance == null || !DebugOverlay)
            return;

        // GUI.Window returns the rectangle after any drag, and storing it keeps the new position
        // on later frames.
        windowRect = GUI.Window(0, windowRect, DrawDebugOverlay, "Debug");
    }

    private long testTime = 0;
    private int toolBarId = 0;
    private string[] toolBarStr = new string[] { "Easy", "Hard" };
    
    void DrawDebugOverlay(int windowID)
    {
        // The first label shows fps2, the frame count from Update, under the DebugInt caption.
        GUI.Label(new Rect(RectPositionX, RectPositionY, RectWidth, RectHeight), "DebugInt:" + fps2);
        GUI.Label(new Rect(RectPositionX, RectPositionY + 16, RectWidth, RectHeight), "DebugFloat:" + DebugFloat);
        GUI.Label(new Rect(RectPositionX, RectPositionY + 32, RectWidth, RectHeight), "DebugString:" + DebugString);

        GUI.Label(new Rect(RectPositionX, RectPositionY + 48, 200, RectHeight), "IP:" + HttpNetManager.URL);
        // The level id text field overlaps the IP label and accepts at most 15 characters.
        levelId = GUI.TextField(new Rect(RectPositionX, RectPositionY + 48, 60, 24), levelId, 15);

        GUI.Label(new Rect(RectPositionX, RectPositionY + 75, RectWidth, RectHeight), (BattleManager.DifficultyMode == DIFFICULTY_MODE.EASY ? "Easy" : "Hard") + DebugString);
        if (GUI.Button(new Rect(RectPositionX + 60, RectPositionY + 75, 40, 24), "OK"))
        {
            if (BattleManager.DifficultyMode == DIFFICULTY_MODE.EASY)
                BattleManager.DifficultyMode = DIFFICULTY_MODE.HARD;
            else
                BattleManager.DifficultyMode = DIFFICULTY_MODE.EASY;
        }
        // int.Parse throws FormatException if the field text is not a whole number. Monsters are
        // paused only when EnemyManager exists, and the cottage id is stored before the battle
        // state is requested.
        if (GUI.Button(new Rect(RectPositionX + 60, RectPositionY + 48, 40, 24), "OK"))
        {
            if (EnemyManager.IsInitialized())
            {
                EnemyManager.GetSingleton().PauseMonsterState();
            }
            BattleManager.GetSingleton().SectionBPM = 0;
            ProxyManager.cottageGameDataProxy.CottageID = int.Parse(levelId);
            StateManager.GetSingleton().SetNextState(GAMESTATE.GAME_STATE_BATTLE);
        }

        if (GUI.Button(new Rect(RectPositionX + 120, RectPositionY + 48, 80, 24), "上帝之手:"))
        {
            if (BattleController.GetSingleton().HandOfGod == false)
                BattleController.GetSingleton().HandOfGod = true;
            else
                BattleController.GetSingleton().HandOfGod = false;
        }

        if (GUI.Button(new Rect(0, RectHeight - 24, RectWidth, 24), "Clear:" + TestParam))
        {
            DebugInt = 0;
            DebugFloat = 0f;
            DebugString = string.Empty;
            testNum = 0;
            Debug.Log("A");
        }

        // Records a cottage result of 1000000, runs the battle task check, then ends the current
        // battle.
        if (GUI.Button(new Rect(0, RectHeight - 48 - 100, 120, 120), "Pass1"))
        {
            ProxyManager.cottageGameDataProxy.RefreshCottageRecord(1000000);
            ProxyManager.taskGameDataProxy.DebugCheckBattleTask();
            BattleManager.GetSingleton().EndBattle();
        }

        if (GUI.Button(new Rect(200, RectHeight - 48 - 100, 120, 120), "Money:"))
        {
            // Takes ten million gold from the player.
            ProxyManager.playerDataProxy.GoldChange(-10000000, string.Empty);
        }

        if (GUI.Button(new Rect(320, RectHeight - 48 - 100, 80, 80), "clear1"))
        {
            Utility.ShowConnecting();
        }

        if (BeatManager.IsInitialized())
        {
            // InfiniteLevel and the group id are stored zero-based and shown here one-based.
            GUI.Label(new Rect(180, 10, 80, 24), "Hard:" + (BeatManager.GetSingleton().InfiniteLevel + 1) + ",ID:" + (BeatManager.GetSingleton().DebugIfniniteGroupId + 1));
            
            // infiniteStr is both the button label and the toggle state that is copied into
            // DebugInfinite.
            if (GUI.Button(new Rect(300, 10, 60, 24), infiniteStr))
            {
                if (infiniteStr == "NO")
                {
                    infiniteStr = "YES";
                    BeatManager.GetSingleton().DebugInfinite = true;
                }
                else
                {
                    infiniteStr = "NO";
                    BeatManager.GetSingleton().DebugInfinite = false;
                }
            }
            GroupIdStr = GUI.TextField(new Rect(240,34, 60, 24), GroupIdStr, 15);
            HardLevelStr = GUI.TextField(new Rect(180,34, 60, 24), HardLevelStr, 15);           
            // Turns the typed one-based values back into zero-based ones: typing 3 in the group
            // field stores 2, which the label above shows as 3 again. int.Parse throws on text
            // that is not a number.
            if (GUI.Button(new Rect(300, 34, 60, 24), "Set"))
            {
                BeatManager.GetSingleton().DebugIfniniteGroupId = int.Parse(GroupIdStr) - 1;
                BeatManager.GetSingleton().InfiniteLevel = int.Parse(HardLevelStr) - 1;
            }
            if (GUI.Button(new Rect(300, 58, 80, 24), "CheckMonster"))
            {
                // Walks every beat in every infinite group of the first item of the current level
                // and runs the monster check on each beat.
                var item =  BeatManager.GetSingleton().CurrentLevelBeat.GetItem(0);
                var count = item.InfiniteGroupBeatsList .Count;
                for (int i = 0, length = count; i < length; i++)
                {
                    var count1 = item.InfiniteGroupBeatsList[i].Count;
                    for (int j = 0, length1 = count1; j < length1; j++)
                    {
                        item.InfiniteGroupBeatsList[i][j].DebugCheckMonster();
                    }
                }
                Debug.Log("[--------------Nice!!!-------------]");
            }
                
        }          

        // Called last so that the whole window acts as a drag handle.
        GUI.DragWindow();
    }

    /// <summary>
    /// Makes one Read call, which may fill fewer than length bytes. The array is always length
    /// long, and any unread tail stays zero.
    /// </summary>
    public byte[] readDD(Stream stream, int length)
    {
        int rbyte;
        byte[] DD = new byte[length];
        rbyte = stream.Read(DD, 0, length);
        return DD;              
    }

    /// <summary>
    /// Yields until the WWW request finishes, then logs either its error or the number of bytes
    /// downloaded; the using block disposes the request.
    /// </summary>
    public IEnumerator DownloadFile(string url)
    {
        using (WWW www = new WWW(url))
        {
            yield return www;

            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogError(www.error);
            }
            else
            {
                byte[] data = www.bytes;
                Debug.Log("#filename length:" + data.Length);
            }
        }
    }

    /// <summary>
    /// Logs two lines after a single zero-second wait.
    /// </summary>
    public IEnumerator HahaTest()
    {
        yield return new WaitForSeconds(0f);
        Debug.Log("haha:2");
        Debug.Log("haha:3");
        yield break;
    }

    private static int index;
    public Reminder reminder;
    public int adCount;
    private byte[] data;

    public static bool ShowMoneyTips = true;

    [AddComponentMenu("TestMenu/TestComponet")]
    public void TestComponment()
    {

    }
    public int GroupId;
    public int HardLevel;
    public int PreviousGroupId = -1;
    public int previousHardLevel = -1;

    public int StartOffsetX = 200;
    public int StartOffsetY = 100;
}
