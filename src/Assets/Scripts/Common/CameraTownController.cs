using UnityEngine;

/// <summary>
/// 城镇镜头的移动控制
/// </summary>
public class CameraTownController : MonoBehaviour
{
    public bool Moveable = true;
    private TileMapMover mMover;

    public void SetControlInfor(TileMapMover mover)
    {
        mMover = mover;
    }

    // 镜头移动到目标(如建筑)
    public void MoveTo(Transform target, float duration)
    {
        if (!Moveable)
        {
            return;
        }
        iTween.MoveTo(gameObject, iTween.Hash("position", new Vector3(target.position.x, transform.position.y, transform.position.z),
            "time", duration, "EaseType", "linear"));
    }
}
