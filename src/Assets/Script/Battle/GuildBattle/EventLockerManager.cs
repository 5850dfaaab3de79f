/*
 * Lazily created singleton that holds a bitmask of EVENT_ID flags in Event. Open sets bits, Close
 * clears them, and IsOpen requires every bit of the given id to be set. The constructor opens
 * every enum value.
 */
using System;

public class EventLockerManager
{
    #region static variables

    //uniform
    private static EventLockerManager _instance;

    #endregion

    #region members

    public EVENT_ID Event { get; set; }

    #endregion

    #region constructor & destructor

    private EventLockerManager() { OpenAll(); }

    #endregion

    #region public functions

    public static EventLockerManager GetSingleton()
    {
        if (_instance == null)
        {
            _instance = new EventLockerManager();
        }

        return _instance;
    }

    public void OpenAll()
    {
        Event = EVENT_ID.NONE;

        foreach (EVENT_ID id in Enum.GetValues(typeof(EVENT_ID)))
        {
            Open(id);
        }
    }

    public static bool IsInitialized()
    {
        return _instance != null;
    }

    public bool IsOpen(EVENT_ID id)
    {
        // For a combined id, every one of its bits must be open.
        return ((Event & id) == id);
    }

    /// <summary>
    /// close
    /// </summary>
    /// <param name="id"></param>
    public void Close(EVENT_ID id)
    {
        Event &= ~id;
    }

    /// <summary>
    /// open
    /// </summary>
    /// <param name="id"></param>
    public void Open(EVENT_ID id)
    {
        Event |= id;
    }

    #endregion
}
