/*
 * Dialog that exposes its live instance as a static singleton, set in Awake and cleared in
 * OnDestroy. Each time it is enabled, the mask tween restarts from the beginning.
 */
using UnityEngine;

public class UICaptureMask : UIDialogBase 
{
    public const string UIName = "UICaptureMask";
    public UITweener TweenerMask;
    private static UICaptureMask _instance = null;

    public override string GetUIName()
    {
        return UIName;
    }

    public static UICaptureMask GetSingleton()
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
    void OnEnable()
    {
        // Resetting before PlayForward makes each reopen replay the whole tween instead of
        // starting from its end state.
        TweenerMask.ResetToBeginning();
        TweenerMask.PlayForward();
    }
    void Start()
    {

    }
    void OnDestroy()
    {
        _instance = null;
    }
}
