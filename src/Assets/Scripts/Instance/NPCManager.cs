/// <summary>
/// 城镇NPC管理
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

    // 城镇中的NPC由场景自带, 这里没有需要动态加载的
    public void LoadNPC()
    {
    }
}
