/*
 * Scrolls one background layer with two CameraMovers that share a map segment. MainCamera takes
 * the start, stop, pause, resume and fixed-position calls, and OffCamera is always the other one.
 * Awake makes camera A the main one and listens only to A's end events: at the far end it moves
 * back in pingpong style or starts over, and at the near end it moves forward. SetMapBorder with
 * reset puts A in front and B at the previous position.
 */
using UnityEngine;

/// <summary>
/// Scrolls one map layer: two cameras take turns moving over the map segment
/// </summary>
public class TileMapMover : MonoBehaviour
{
    public CameraMover mCameraA;
    public CameraMover mCameraB;
    public CameraMoveStyle moveStyle = CameraMoveStyle.Horiznal;
    public float mMoveSpeed;
    public bool mNeedCheckDistance;         // count the distance travelled

    private CameraMover mMainCamera;
    private float mDistance;

    public CameraMover MainCamera
    {
        get { return mMainCamera; }
        set { mMainCamera = value; }
    }

    public CameraMover OffCamera
    {
        get { return mMainCamera == mCameraA ? mCameraB : mCameraA; }
    }

    void Awake()
    {
        mMainCamera = mCameraA;
        mCameraA.mOwner = this;
        mCameraB.mOwner = this;
        // Only camera A's end events are subscribed, so only A's ends steer the layer.
        mCameraA.OnReachMax += OnReachMax;
        mCameraA.OnReachMin += OnReachMin;
    }

    void Update()
    {
        if (mNeedCheckDistance)
        {
            // Distance grows by |speed| times the frame time whether or not a camera moves: speed
            // -3 for 2 seconds adds 6.
            mDistance += Mathf.Abs(mMoveSpeed) * Time.deltaTime;
        }
    }

    public void SetMapBorder(TileMapSegment segment, bool reset)
    {
        mCameraA.SetMapSegment(segment);
        mCameraB.SetMapSegment(segment);
        if (reset)
        {
            mMainCamera = mCameraA;
            OffCamera.StandbyPrevious();
            mMainCamera.Standby();
        }
    }

    // end of the segment: go back (pingpong) or start over
    void OnReachMax()
    {
        if (moveStyle == CameraMoveStyle.Pingpong)
            mMainCamera.MoveBack();
        else
            mMainCamera.Standby();
    }

    void OnReachMin()
    {
        mMainCamera.MoveForward();
    }

    public void SetMoveStyle(CameraMoveStyle style)
    {
        moveStyle = style;
    }

    public void StartMove()
    {
        mMainCamera.SetState(CameraMoverState.Move);
    }

    public void StopMove()
    {
        mMainCamera.SetState(CameraMoverState.Idle);
    }

    public void Pause()
    {
        mMainCamera.Pause();
    }

    public void Resume()
    {
        mMainCamera.Resume();
    }

    public void SetFixedPosition(float x, float y, float duration)
    {
        mMainCamera.SetFixedPosition(x, y, duration);
    }

    public float GetDistance()
    {
        return mDistance;
    }
}
