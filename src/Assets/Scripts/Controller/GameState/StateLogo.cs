/*
 * Logo game state that only reports GAME_STATE_LOGO; every lifecycle hook is empty, so entering or
 * leaving it does nothing.
 */
using UnityEngine;

public class StateLogo : BasicState
{
    public StateLogo()
    {
    }

    public override GAMESTATE State
    {
        get
        {
            return GAMESTATE.GAME_STATE_LOGO;
        }
    }

    public override void Create() 
    {
    }

    public override void Destroy() 
    {
    }

    public override void Update() 
    {
    }

    public override void StartState()
    {
    }

    public override void EndState()
    {
    }
}
