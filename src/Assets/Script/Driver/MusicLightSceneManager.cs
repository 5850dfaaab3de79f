/*
 * Exposes the scene's effect controller through a static reference that Awake sets and OnDestroy
 * clears, so GetSingleton returns null before Awake or after destruction, which IsInitialized
 * checks.
 */
using UnityEngine;
/// <summary>
/// 背景音乐灯光关卡场景管理
/// </summary>
public class MusicLightSceneManager : MonoBehaviour 
{
    

    private static MusicLightSceneManager _instance;

    public SimpleEffectController EffectController;

    public static MusicLightSceneManager GetSingleton()
    {
        return _instance;
    }

    public static bool IsInitialized()
    {
        return _instance != null;
    }

    void Awake()
    {
        _instance = this;
    }

    public SimpleEffectController Controller()
    {
        return EffectController;
    }



    void OnDestroy()
    {
        _instance = null;
    }
}
