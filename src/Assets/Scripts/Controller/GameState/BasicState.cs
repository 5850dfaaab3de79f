/*
 * Base for game states: each reports its GAMESTATE, must implement start and end, and may override
 * the create, update and destroy hooks.
 */
using UnityEngine;

public abstract class BasicState
{
    protected BasicState()
    {
    }

    public abstract GAMESTATE State
    {
        get;
    }

    public abstract void StartState();

    public abstract void EndState();

    public virtual void Create()
    {
    }

    public virtual void Update()
    {
    }

    public virtual void Destroy()
    {
    }
}
