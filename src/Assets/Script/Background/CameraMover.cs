/*
 * Moves a tk2d camera across a tile map segment, either continuously at a signed speed
 * (horizontal, ping-pong or vertical style) or by tweening from step point to step point with
 * iTween (step style). Standby and StandbyPrevious place the camera and choose the min and max
 * bound transforms. SetState switches between Idle, Move, ReachMove and PreMove, and LateUpdate
 * advances the camera each frame according to that state. Crossing a bound raises OnReachMin or
 * OnReachMax if they have subscribers and enters ReachMove, which runs on until PreMove resets the
 * camera to its pre-start position. The owner TileMapMover supplies the move style and speed and
 * holds the MainCamera and OffCamera references.
 */
using UnityEngine;
using System.Collections.Generic;

public class CameraMover : MonoBehaviour
{
    tk2dCamera mCamera;
    Transform mCachedTransform;

    /// <summary>
    /// World-space size of the visible area, measured once in Awake; used to test the far edge
    /// against a bound and to offset the StandbyPrevious position.
    /// </summary>
    float mCameraWidth = 0;
    float mCameraHeight = 0;

    public TileMapMover mOwner;

    Transform mMoverMax;
    Transform mMoverMin;

    public TileMapSegment mMoverTile;


    public iTween.EaseType type = iTween.EaseType.easeInOutCirc;
    /// <summary>
    /// Rebuilt on each step; it holds the next step point twice, with the camera's own z kept so
    /// depth never changes.
    /// </summary>
    List<Vector3> mMovePaths;
    /// <summary>
    /// Index into m_StepPoint of the next step target: Standby sets it to 2, StandbyPrevious to 0,
    /// and SetState(Move) moves it on by one per step, wrapping to 1.
    /// </summary>
    public int m_CurrentSubIndex; 
    /// <summary>
    /// Signed speed in world units per second. Positive moves right in horizontal styles and toward
    /// lower y in the vertical style.
    /// </summary>
    float mHoriSpeed;
    /// <summary>
    /// Only one earlier value is kept: any SetSpeed call, a second Pause included, replaces it, and
    /// Resume restores whatever it holds.
    /// </summary>
    float mHoriSpeedPrev;
    /// <summary>
    /// Shared translation vector; the move code sets only the component it needs and
    /// SetFixedPosition sets both x and y.
    /// </summary>
    Vector3 mMoveDistance;

    public delegate void OnReachMaxHandler();
    public event OnReachMaxHandler OnReachMax;

    public delegate void OnReachMinHandler();
    public event OnReachMinHandler OnReachMin;

    public delegate void OnReachLashStepHandler();
    public event OnReachLashStepHandler OnReachLastStep;

    CameraMoverState mState;
    /// <summary>
    /// Assigned from mState at the end of SetState, so while a new state is being handled it holds
    /// the state before the current one.
    /// </summary>
    CameraMoverState mStatePrev;

    void Awake()
    {
        mMovePaths = new List<Vector3>();
        mCamera = GetComponent<tk2dCamera>();
        mCachedTransform = transform;

        // Viewport corners projected to world space; the x difference of the bottom corners gives
        // the width, and the y difference of the left corners gives the height.
        Vector3 pos1 = mCamera.ScreenCamera.ViewportToWorldPoint(new Vector3(0, 0, -10));
        Vector3 pos2 = mCamera.ScreenCamera.ViewportToWorldPoint(new Vector3(1, 0, -10));
        mCameraWidth = pos2.x - pos1.x;


        Vector3 Ppos1 = mCamera.ScreenCamera.ViewportToWorldPoint(new Vector3(0, 1, -10));
        Vector3 Ppos2 = mCamera.ScreenCamera.ViewportToWorldPoint(new Vector3(0, 0, -10));
        mCameraHeight = Ppos1.y - Ppos2.y;
    }

    #region Speed
    public void SetSpeed(float _speed)
    {
        mHoriSpeedPrev = mHoriSpeed;
        mHoriSpeed = _speed;
    }
    public void Pause()
    {
        SetSpeed(0);
    }

    public void Resume()
    {
        SetSpeed(mHoriSpeedPrev);
    }
    #endregion

    void LateUpdate()
    {
        UpdateCameraMove();
    }

    /// <summary>
    /// In continuous styles an optional first param sets the speed; it must be a boxed float or the
    /// cast throws.
    /// </summary>
    public void SetState(CameraMoverState _state, params object[] param)
    {
        switch (_state)
        {
            case CameraMoverState.Idle:
                SetIdle();
                break;
            case CameraMoverState.Move:
                // After PreMove, mStatePrev is Idle, because the nested SetState(Idle) inside
                // StandbyPrevious runs first; so the next Move makes this mover the owner's
                // MainCamera.
                if (mStatePrev == CameraMoverState.PreMove || mStatePrev == CameraMoverState.Idle)
                {
                    mOwner.MainCamera = this;
                }
                if (mOwner.moveStyle == CameraMoveStyle.StepByStep)
                {
                    // On the first step after a wrap, this camera is drawn above the off camera
                    // (depth 5 over 4) and the off camera is started moving too.
                    if(m_CurrentSubIndex == 1)
                    {
                        mOwner.MainCamera.GetCamera().ScreenCamera.depth = 5;
                        mOwner.OffCamera.GetCamera().ScreenCamera.depth = 4;
                        mOwner.OffCamera.SetState(CameraMoverState.Move);
                    }

                    mMovePaths.Clear();
					                    // Running past the list wraps to index 1, so index 0 is
					                    // only used when StandbyPrevious set it: with 4 points,
					                    // index 4 becomes 1.
					                    if (m_CurrentSubIndex >= mMoverTile.m_StepPoint.Count)
					                    {
												m_CurrentSubIndex = 1;
					                    }

                    Transform next = mMoverTile.m_StepPoint[m_CurrentSubIndex];
                    mMovePaths.Add(new Vector3(next.position.x, next.position.y, mCachedTransform.position.z));
                    mMovePaths.Add(new Vector3(next.position.x, next.position.y, mCachedTransform.position.z));
                    // One-second tween; iTween sends OnMoveEnd to this GameObject when it
                    // finishes.
                    iTween.MoveTo(gameObject, iTween.Hash("path", mMovePaths.ToArray(), "time", 1f, "easeType", type, "oncomplete", "OnMoveEnd"));

                    m_CurrentSubIndex++;

                    // The check runs after the increment: with 4 points, the tween toward point 2
                    // leaves the index at 3 and fires OnReachMax while that tween is still
                    // running.
                    if (m_CurrentSubIndex == mMoverTile.m_StepPoint.Count - 1)
                    {
                        if (OnReachMax != null && OnReachMax.GetInvocationList().Length > 0)
                        {
                            ReachMax();
                        }
                    }

                }
                else
                {
                    if (param.Length > 0)     SetSpeed((float)param[0]);
                    else                      SetSpeed(mOwner.mMoveSpeed);
                }
                break;
            case CameraMoverState.PreMove:
                SetIdle();
                StandbyPrevious();
                break;
        }

        mStatePrev = mState;
        mState = _state;
    }

    /// <summary>
    /// Step style stops the running tween; other styles, or no owner, set the speed to 0, which
    /// saves the old speed for Resume.
    /// </summary>
    public void SetIdle()
    {
        if(mOwner != null && mOwner.moveStyle == CameraMoveStyle.StepByStep )
        {
            iTween.Stop(gameObject);
        }
        else
        {
            SetSpeed(0);
        }
    }

    public bool IsOnState(CameraMoverState state)
    {
        return mState == state;
    }

    /// <summary>
    /// Moves by an offset, not to a position: a duration of 0 translates at once in local space,
    /// otherwise it tweens linearly over the duration.
    /// </summary>
    public void SetFixedPosition(float x, float y, float duration = 0)
    {
        mMoveDistance.x = x;
        mMoveDistance.y = y;

        if(duration == 0)
            mCachedTransform.Translate(mMoveDistance);
        else
            iTween.MoveBy(mCachedTransform.gameObject, iTween.Hash("amount", mMoveDistance, "time", duration, "EaseType", "linear"));
    }

    void UpdateCameraMove()
    {
        // Continuous styles skip the frame when stopped; step style always continues so the
        // last-step and min checks still run.
        if (mHoriSpeed == 0 && mOwner.moveStyle != CameraMoveStyle.StepByStep)
            return;

        switch (mState)
        {
            case CameraMoverState.Idle:
                break;
            case CameraMoverState.Move:
                ProcesCameraMove();
                break;
            case CameraMoverState.ReachMove:
                ProcesCameraMoveReach();
                break;
        }
    }

    public void MoveForward()
    {
        SetState(CameraMoverState.Move, Mathf.Abs(mOwner.mMoveSpeed));
    }

    public void PreActive()
    {
        mCamera.gameObject.SetActive(true);
    }

    public void MoveBack()
    {
        SetState(CameraMoverState.Move, -1f * Mathf.Abs(mOwner.mMoveSpeed));
    }

    /// <summary>
    /// Places the camera at the segment start. Step style starts at step point 1's height with the
    /// index at 2, so point 1 counts as already reached, and it does not change state.
    /// </summary>
    public void Standby()
    {
        if (mOwner == null)
            return;

        switch (mOwner.moveStyle)
        {
            case CameraMoveStyle.Horiznal:
            case CameraMoveStyle.Pingpong:
                SetState(CameraMoverState.Move);
                mMoverMax = mMoverTile.m_TileMapRight;
                mMoverMin = mMoverTile.m_TileMapLeft;
                mCachedTransform.position = new Vector3(mMoverMin.position.x, mMoverMin.position.y, mCachedTransform.position.z);
                break;
            case CameraMoveStyle.Vertical:
                SetState(CameraMoverState.Move);
                mMoverMax = mMoverTile.m_TileMapTop;
                mMoverMin = mMoverTile.m_TileMapBottom;
                mCachedTransform.position = new Vector3(mMoverMin.position.x, mMoverMin.position.y, mCachedTransform.position.z);
                break;
            case CameraMoveStyle.StepByStep:
                m_CurrentSubIndex = 2;
                mMoverMax = mMoverTile.m_TileMapTop;
                mMoverMin = mMoverTile.m_TileMapBottom;
                mCachedTransform.position = new Vector3(mMoverMin.position.x, mMoverTile.m_StepPoint[1].position.y, mCachedTransform.position.z);
                break;
            case CameraMoveStyle.None:
                mMoverMax = mMoverTile.m_TileMapRight;
                mMoverMin = mMoverTile.m_TileMapLeft;
                SetState(CameraMoverState.Idle);
                mCachedTransform.position = new Vector3(mMoverMin.position.x, mMoverMin.position.y, mCachedTransform.position.z);
                break;
        }
    }

    /// <summary>
    /// Goes Idle and places the camera one screen before the start: one camera width left of the
    /// min bound, or one camera height below it.
    /// </summary>
    public void StandbyPrevious()
    {
        SetState(CameraMoverState.Idle);
        switch (mOwner.moveStyle)
        {
            case CameraMoveStyle.Horiznal:
            case CameraMoveStyle.Pingpong:
                mMoverMax = mMoverTile.m_TileMapRight;
                mMoverMin = mMoverTile.m_TileMapLeft;
                mCachedTransform.position = new Vector3(mMoverMin.position.x - mCameraWidth, mMoverMin.position.y, mCachedTransform.position.z);
                break;
            case CameraMoveStyle.Vertical:
                mMoverMax = mMoverTile.m_TileMapTop;
                mMoverMin = mMoverTile.m_TileMapBottom;
                mCachedTransform.position = new Vector3(mMoverMin.position.x, mMoverMin.position.y - mCameraHeight, mCachedTransform.position.z);
                break;
            case CameraMoveStyle.StepByStep:
                mMoverMax = mMoverTile.m_TileMapTop;
                mMoverMin = mMoverTile.m_TileMapBottom;
                mCachedTransform.position = new Vector3(mMoverMin.position.x, mMoverMin.position.y - mCameraHeight, mCachedTransform.position.z);
                m_CurrentSubIndex = 0;

                break;
        }
    }

    /// <summary>
    /// A null segment is ignored and the current one kept.
    /// </summary>
    public void SetMapSegment(TileMapSegment map)
    {
        if (map != null)
        {
            mMoverTile = map;
        }
    }

    #region Move Reactor
    public void ReachMax()
    {
        OnReachMax();
    }

    public void ReachMin()
    {
        OnReachMin();
    }

    /// <summary>
    /// Horizontal styles fire min only while moving left and past the left bound, and max when the
    /// right edge reaches the bound: width 10 with max at x 100 fires at x 90.
    /// </summary>
    void ProcesCameraMove()
    {
        switch (mOwner.moveStyle)
        {
            case CameraMoveStyle.Horiznal:
            case CameraMoveStyle.Pingpong:
                mMoveDistance.x = mHoriSpeed * Time.deltaTime;
                mCachedTransform.Translate(mMoveDistance);
                if (mCachedTransform.position.x < mMoverMin.position.x)
                {
                    if (mHoriSpeed < 0 && OnReachMin != null && OnReachMin.GetInvocationList().Length > 0)
                    {
                        SetState(CameraMoverState.ReachMove);
                        ReachMin();
                    }

                }
                if (mCachedTransform.position.x + mCameraWidth >= mMoverMax.position.x)
                {
                    if (mHoriSpeed > 0 && OnReachMax != null && OnReachMax.GetInvocationList().Length > 0)
                    {
                        SetState(CameraMoverState.ReachMove);
                        ReachMax();
                    }
                }
                break;
            case CameraMoveStyle.Vertical:
                // The sign is inverted, so positive speed lowers y; min fires when y rises above
                // the min bound and max when the lower edge (y minus height) reaches the max
                // bound.
                mMoveDistance.y = -1f * mHoriSpeed * Time.deltaTime;
                mCachedTransform.Translate(mMoveDistance);
                if (mCachedTransform.position.y > mMoverMin.position.y)
                {
                    if (mHoriSpeed < 0 && OnReachMin != null && OnReachMin.GetInvocationList().Length > 0)
                    {
                        SetState(CameraMoverState.ReachMove);
                        ReachMin();
                    }
                }
                if (mCachedTransform.position.y - mCameraHeight <= mMoverMax.position.y)
                {
                    if (mHoriSpeed > 0 && OnReachMax != null && OnReachMax.GetInvocationList().Length > 0)
                    {
                        SetState(CameraMoverState.ReachMove);
                        ReachMax();
                    }
                }
                break;
            case CameraMoveStyle.StepByStep:
                // OnReachLastStep is raised on every frame the camera sits at or above the
                // previous step's height, not once, because no state change follows it.
                if(m_CurrentSubIndex == mMoverTile.m_StepPoint.Count - 1)
                {
                    if(mCachedTransform.position.y >= mMoverTile.m_StepPoint[m_CurrentSubIndex - 1].position.y)
                    {
                        if(OnReachLastStep != null && OnReachLastStep.GetInvocationList().Length > 0)
                        {
                            OnReachLastStep();
                        }
                    }
                }
                if(mCachedTransform.position.y < mMoverMin.position.y)
                {
                    if(OnReachMin != null && OnReachMin.GetInvocationList().Length > 0)
                    {
                        SetState(CameraMoverState.ReachMove);
                        ReachMin();
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Keeps moving until the camera's own position reaches the max bound, one screen past where
    /// OnReachMax fired: width 10 with max 100 gives ReachMax at 90 and PreMove at 100.
    /// </summary>
    void ProcesCameraMoveReach()
    {
        switch (mOwner.moveStyle)
        {
            case CameraMoveStyle.Horiznal:
            case CameraMoveStyle.Pingpong:
                mMoveDistance.x = mHoriSpeed * Time.deltaTime;
                mCachedTransform.Translate(mMoveDistance);
                if (mCachedTransform.position.x >= mMoverMax.position.x)
                {
                    SetState(CameraMoverState.PreMove);
                }
                break;
            case CameraMoveStyle.Vertical:
                mMoveDistance.y = -1f * mHoriSpeed * Time.deltaTime;
                mCachedTransform.Translate(mMoveDistance);
                if (mCachedTransform.position.y <= mMoverMax.position.y)
                {
                    SetState(CameraMoverState.PreMove);
                }
                break;
            case CameraMoveStyle.StepByStep:
                // Step style goes to PreMove on the first frame in ReachMove.
                SetState(CameraMoverState.PreMove);
                break;
        }
    }
    #endregion

    #region Move Step By Step
    void OnMoveEnd()
    {
        // The index was already advanced past the last point when its tween began, so Count here
        // means the final step finished. CameraMoveEnd is posted after every step.
        if (m_CurrentSubIndex == mMoverTile.m_StepPoint.Count)
        {
            SetState(CameraMoverState.ReachMove);
        }
        MessageDispatcher.PostMessage(RSMessageType.CameraMoveEnd);
    }
    #endregion


    public tk2dCamera GetCamera()
    {
        return mCamera;
    }
}
