/*
 * Moves its game object along an editable point path with iTween, then calls the handler given to
 * StartMove when the tween completes. iTween reaches that handler by invoking OnAnimEnd by name on
 * this object.
 */
using UnityEngine;

public class ActorTweenMover : MonoBehaviour
{
    public delegate void AnimEndHandler();

    private AnimEndHandler mAnimEnd;

    public Vector3[] points;
    public iTween.EaseType type = iTween.EaseType.easeInOutCirc;
    void Start()
    {

    }

    public void SetMovePath(int index, Vector3 trans)
    {
        // An index outside the array is ignored, and Set changes the stored point in place.
        if (points.Length > index)
        {
            points[index].Set(trans.x, trans.y, trans.z);
        }
    }

    public void StartMove(float time, AnimEndHandler end)
    {
        iTween.MoveTo(gameObject, iTween.Hash("path", points, "time", time, "easeType", type, "oncomplete", "OnAnimEnd"));
        mAnimEnd = end;
    }

    public void UpdateMove()
    {
        iTween.MoveUpdate(gameObject, iTween.Hash("path", points));
    }

    private void OnAnimEnd()
    {
        if (mAnimEnd != null)
        {
            mAnimEnd();
        }
    }

    public void StopMove()
    {
    }
}
