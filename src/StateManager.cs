/*
 * Drives the game through the logo, town and battle states: SetNextState only queues a state, and
 * Update runs the current state and then performs any queued switch. The first instance persists
 * across scene loads, builds the state table and queues the logo state. Start loads the Battle
 * scene, reads player and guide data, then waits for ScenseManager to load HomeTown before
 * configuring the camera and reporting loading finished.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class StateManager : MonoBehaviour
{
    public int FpsLimit = 60;
    public static StateManager Instance
    {
        get { return mInstance; }
    }
    private static StateManager mInstance;

    void Awake()
    {
        Application.targetFrameRate = FpsLimit;
        // Only the first instance sets up; a later copy still runs both frame-rate lines, which
        // end at GAME_DEFINES.FRAME_CC.
        if (mInstance == null)
        {
            mGO = gameObject;
            DontDestroyOnLoad(mGO);
            mStateList = new Dictionary<GAMESTATE, BasicState>();
            mStateList.Add(GAMESTATE.GAME_STATE_LOGO, new StateLogo());
            mStateList.Add(GAMESTATE.GAME_STATE_TOWN, new StateTown());
            mStateList.Add(GAMESTATE.GAME_STATE_BATTLE, new StateBattle());
            mInstance = this;
            SetNextState(GAMESTATE.GAME_STATE_LOGO);
        }
        Application.targetFrameRate = GAME_DEFINES.FRAME_CC;
    }

    IEnumerator Start()
    {
        AsyncOperation scenseLoad = Application.LoadLevelAdditiveAsync("Battle");
        yield return scenseLoad;
        //加载玩家数据和引导数据
        ProxyManager.playerDataProxy.ReadPlayerPrefs();
        ProxyManager.playerDataProxy.ReadGuideData();
        //加载地图
        yield return StartCoroutine(ScenseManager.GetSingleton().LoadScense("HomeTown"));
        CameraManager.GetSingleton().SetCameraMoveStyle(CameraMoveStyle.Pingpong);
        CameraManager.GetSingleton().SetCameraSpeed(3f, 2f, 1f);
        GameStart.GetSingleton().LoadingFinish();
    }

    public static StateManager GetSingleton()
    {
        return mInstance;
    }

	void Update()
	{
		if (mCurrentState != null)
			mCurrentState.Update();

		// Switch order: EndState on the old state, remember it as previous, then StartState on the
		// new one; if a state is queued several times in one frame, only the last is kept.
		if (mNextState != null)
		{
			if (mCurrentState != null)
				mCurrentState.EndState();
			mPreviousState = mCurrentState;
			mCurrentState = mNextState;
			mNextState = null;
			mCurrentState.StartState();
		} 
		else 
		{
		
		}
			
	}
	
	public void SetNextState(GAMESTATE state)
	{
		// Throws KeyNotFoundException for a state missing from the table, e.g. GAME_STATE_MAX.
		mNextState = mStateList[state];
	}

	public void EndCurrentState()
	{
		// Ends the state but keeps it current, so Update still calls it and a later switch calls
		// EndState again.
		if (mCurrentState != null)
			mCurrentState.EndState();
	}

	public BasicState CurrentState
	{
		get
		{
			return mCurrentState;
		}
    }

    public GAMESTATE GetPrevGAMESTATE()
    {
        if(mPreviousState == null)
        {
            // GAME_STATE_MAX means there is no previous state yet.
            return GAMESTATE.GAME_STATE_MAX;
        }
        else
        {
            return mPreviousState.State;
        }
    }

    public GAMESTATE GetCurrentGAMESTATE()
    {
        if (mCurrentState == null)
        {
            return GAMESTATE.GAME_STATE_MAX;
        }
        else
        {
            return mCurrentState.State;
        }
    }

    private GameObject mGO;
	private Dictionary<GAMESTATE, BasicState> mStateList;
	private BasicState mCurrentState;
    private BasicState mPreviousState;
    private BasicState mNextState;
    private bool mIsFirstPause = false;
    private bool ApplicationResume = false;

    public bool useMouse = false;

}
