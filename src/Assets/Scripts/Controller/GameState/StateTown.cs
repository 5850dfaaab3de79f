/*
 * Town game state: Create records this object in a static Instance and marks the state created,
 * StartState loads the town, and EndState resets the scene manager.
 */
using UnityEngine;

public class StateTown : BasicState
{
    private static StateTown _instance = null;

    /// <summary>
    /// Static, so the flag is shared by all StateTown objects; Create sets it true and
    /// SetStateCreated can change it.
    /// </summary>
    private static bool mStateCreated = false;
    public static StateTown Instance
    {
        get
        {
            return _instance;
        }
    }
	private Vector3 mCurCameraPos = new Vector3(10f, 10f, -2f);

    public StateTown()
    {
    }

    public override GAMESTATE State
    {
        get
        {
            return GAMESTATE.GAME_STATE_TOWN;
        }
    }

    public void SetStateCreated(bool flag)
    {
        mStateCreated = flag;
    }

    public override void Create()
    {
        mStateCreated = true;
        _instance = this;
    }

    public override void Destroy()
    {
    }
		
    public override void Update()
    {
    }
	

    public override void StartState()
    {
        LoadingManager.GetSingleton().LoadTown(false);
    }
	
    public override void EndState()
    {
        ScenseManager.GetSingleton().Reset();
    }
}
