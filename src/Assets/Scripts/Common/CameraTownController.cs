using UnityEngine;

/// <summary>
/// Moves the town camera
/// </summary>
public class CameraTownController : MonoBehaviour
{
    public bool Moveable = true;
    private TileMapMover mMover;

    public void SetControlInfor(TileMapMover mover)
    {
        mMover = mover;
    }

    // move the camera to a target (e.g. a building)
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
