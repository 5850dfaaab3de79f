using UnityEngine;

/// <summary>
/// UI动画辅助脚本
/// </summary>
public class UIAnimAssist : MonoBehaviour
{
    /// <summary>
    /// UI锁定对象
    /// </summary>
    public GameObject ui_lock;

    /// <summary>
    /// 锁定动画
    /// </summary>
    /// <param name="_lock"></param>
    public void LockAnimation(bool _lock)
    {
        ui_lock.SetActive(_lock);
    }
}
