/// <summary>
/// Town NPCs
/// </summary>
public class NPCManager
{
    private static NPCManager _instance;

    public static NPCManager GetSingleton()
    {
        if (_instance == null)
        {
            _instance = new NPCManager();
        }
        return _instance;
    }

    public static bool IsInitialized()
    {
        return _instance != null;
    }

    // the town scene holds its NPCs; none is loaded at run time
    public void LoadNPC()
    {
    }
}
