/*
 * Coordinates the scene's cameras: it drives three scrolling map layers (fore, middle, far) in
 * lockstep, zooms the listed tk2d cameras, shakes cameras, plays color effects, and switches the
 * map's skybox and shaders. A static instance is set in Awake and cleared in OnDestroy, so other
 * code reaches it through GetSingleton and should check IsInitialized first. Map data flows in
 * through the SetMapInfo variants, which push one fragment's borders and speeds to each layer.
 * Start reads BattleManager's singleton and the fore layer's move style to choose the first layer
 * state. Town mode needs SetTownCamera before TownCameraMove or SetCameraMoveable have any effect.
 */
using UnityEngine;
using System.Collections.Generic;

public class CameraManager : MonoBehaviour {
    #region member
    //singleton
    static CameraManager _instance;
    public TileMapMover mForeCamera;
    public TileMapMover mMiddleCamera;
    public TileMapMover mFarCamera;
    private CameraState mCameraState;
    /// <summary>
    /// Every effect is disabled in Awake and enabled again only by ChangeCameraEffect.
    /// </summary>
    public List<CameraEffect> mCameraEffects;
    public Skybox mSkyBox;
    public MeshRenderer MapElementRender;
    public MeshRenderer MapTileRender;
    /// <summary>
    /// 主摄像头
    /// </summary>
    public tk2dCamera ActorCamera;
    /// <summary>
    /// 辅助摄像头-用于复活等，在特殊情况下代替显示主摄像头
    /// </summary>
    public tk2dCamera ActorCamera2;
    [HideInInspector]
    public Rect ActorCameraRect;
    public List<tk2dCamera> CameraList;
    [HideInInspector]
    public bool ScaleCameraFlag = false;
    /// <summary>
    /// With these defaults, ZoomInCamera moves ZoomFactor linearly from 1 to 1.35 over 0.1 seconds,
    /// and ZoomOutCamera moves it back.
    /// </summary>
    public float ScaleFactor = 1.35f;
    public float ScaleTime = 0.1f;
    public delegate void CameraMoveComplete();
    #endregion
    #region CodingByArt
    public float mHeroDistanceToCameraRight;// 记录主角到摄像机的距离，是一个比较值
    public CameraTownController townCameraController = null; //城镇的 镜头的移动控制
    #endregion
    public static CameraManager GetSingleton() {
        return _instance;
    }
    public static bool IsInitialized() {
        return _instance != null;
    }
    void Awake() {
        // Any earlier instance is overwritten, so the last CameraManager to awake is the one
        // GetSingleton returns.
        _instance = this;
        for (int i = 0; i < mCameraEffects.Count; i++) {
            mCameraEffects[i].enabled = false;
        }
        // ActorCamera must already be assigned in the inspector, because Awake reads it.
        ActorCameraRect = ActorCamera.ScreenExtents;

        Debug.Log("awake");
    }

    void OnDestroy() {
        _instance = null;
    }

    public void SetActorCameraDepth(int depth) {
        ActorCamera.ScreenCamera.depth = 10;
    }
    /// <summary>
    /// 放大镜头--加速游戏启动翻转动画
    /// </summary>
    public void ZoomInCamera()
    {
        if (!ScaleCameraFlag)
        {
            // iTween calls AnimationUpdata by its name on every step with the current value, so
            // renaming that method breaks the zoom without a compile error.
            iTween.ValueTo(this.gameObject, iTween.Hash("from", 1, "to", ScaleFactor, "time", ScaleTime, "onupdate", "AnimationUpdata", "EaseType", "linear"));
            ScaleCameraFlag = true;
        }
    }

    public void AnimationUpdata(object obj) 
    {
        float factor = (float)obj;
        // Every camera in CameraList gets the same factor; ActorCamera and ActorCamera2 are
        // affected only if they are in the list.
        for (int i = 0; i < CameraList.Count; i++)
        {
            CameraList[i].ZoomFactor = factor;
        }
    }

	public void AdjustActorCameraDepth(int depth) {
		ActorCamera.ScreenCamera.depth = depth;
	}

    public void SetCameraMoveable(bool moveable)
    {
        if (townCameraController != null)
        {
            townCameraController.Moveable = moveable;
        }   
    }

    /// <summary>
    /// 缩小镜头--加速游戏启动翻转动画
    /// </summary>
    public void ZoomOutCamera() 
    {
        // Unlike ZoomInCamera, this ignores the flag, so calling it while not zoomed still tweens
        // from ScaleFactor down to 1.
        iTween.ValueTo(this.gameObject, iTween.Hash("from", ScaleFactor, "to", 1, "time", ScaleTime, "onupdate", "AnimationUpdata", "EaseType", "linear"));
        ScaleCameraFlag = false;
    }

    public CameraState GetCameraState() {
        return mCameraState;
    }

    public void SetCameraState(CameraState _state) {
        // The state is stored before the switch; a value matching none of the four cases is stored
        // without touching the layers.
        mCameraState = _state;
        switch (mCameraState) {
            case CameraState.CameraState_Idle:
                mForeCamera.StopMove();
                mMiddleCamera.StopMove();
                mFarCamera.StopMove();
                break;
            case CameraState.CameraState_Move:
                mForeCamera.StartMove();
                mMiddleCamera.StartMove();
                mFarCamera.StartMove();
                break;
            case CameraState.CameraState_Pause:
                mForeCamera.Pause();
                mMiddleCamera.Pause();
                mFarCamera.Pause();
                break;
            case CameraState.CameraState_Resume:
                mForeCamera.Resume();
                mMiddleCamera.Resume();
                mFarCamera.Resume();
                break;
        }
    }

    // Use this for initialization
    public void Start() {
        // TD battles keep the layers idle and skip the move-style check. BattleManager's singleton
        // must already exist when Start runs.
        if (BattleManager.GetSingleton().CottageBattleState == BattleState.TD) {
            SetCameraState(CameraState.CameraState_Idle);
            return;
        }

        // Only the fore layer's style decides; with OneFrameByOne the state is left as it is.
        if (mForeCamera.moveStyle == CameraMoveStyle.OneFrameByOne) {
             // do nothing   
        }
        else {
            if (mForeCamera.moveStyle == CameraMoveStyle.StepByStep) {
                SetCameraState(CameraState.CameraState_Idle);
            } else {
                SetCameraState(CameraState.CameraState_Move);
            }
        }
    }

    public void SetCameraFixedPosition(float x, float y, float duration = 0) {
        mForeCamera.SetFixedPosition(x, y, duration);
        mMiddleCamera.SetFixedPosition(x, y, duration);
        mFarCamera.SetFixedPosition(x, y, duration);
    }

    public void ChangeCameraEffect(Color _start, Color _end) {
        for (int i = 0; i < mCameraEffects.Count; i++) {
            // Each effect is enabled, given the same start and end colors, and played.
            mCameraEffects[i].enabled = true;
            mCameraEffects[i].SetColor(_start, _end);
            mCameraEffects[i].Play(true);
        }
    }

    public void PauseCameraMove() {
        CameraManager.GetSingleton().SetCameraState(CameraState.CameraState_Pause);
    }

    public void ResumeCameraMove() {
        CameraManager.GetSingleton().SetCameraState(CameraState.CameraState_Resume);
    }

    public void ShakeCamera(GameObject obj, float magnitude = 0.8f, float duration = 1) {
        // Shakes only x and y by the magnitude; z is unchanged.
        iTween.ShakePosition(obj, new Vector3(magnitude, magnitude, 0.0f), duration);
    }

    public void ShakeCameras(float magnitude, float duration) {
        // Shakes the fore layer and the actor camera; the middle and far layers stay still.
        ShakeCamera(mForeCamera.gameObject, magnitude, duration);
        ShakeCamera(ActorCamera.gameObject, magnitude, duration);
    }

    public void SetSkyBox(Material _mat) {
        mSkyBox.material = _mat;
    }

    public void SetMapRender(MeshRenderer render1, MeshRenderer render2, bool defaultSet = false) {
        MapElementRender = render1;
        MapTileRender = render2;
        if (defaultSet) {
            // Shaders are changed on sharedMaterial, so every renderer using those materials
            // changes too, not only these two.
            MapElementRender.sharedMaterial.shader = Shader.Find("tk2d/BlendVertexColor");
            MapTileRender.sharedMaterial.shader = Shader.Find("tk2d/BlendVertexColor");
        }
        else {
            // Non-default mode uses an alpha-blended particle shader, then tints both materials
            // with GameDefine.MapShaderTintColor.
            MapElementRender.sharedMaterial.shader = Shader.Find("Particles/Alpha Blended");
            MapTileRender.sharedMaterial.shader = Shader.Find("Particles/Alpha Blended");
            MapElementRender.sharedMaterial.SetColor("_TintColor", GameDefine.MapShaderTintColor);
            MapTileRender.sharedMaterial.SetColor("_TintColor", GameDefine.MapShaderTintColor);
        }
    }

    public void SetSkyBoxColor(Color color) {
        mSkyBox.material.SetColor("_Tint", color);
    }

	/// <summary>
	///摄像机移动到最右端后，记录此时摄像机右端到主角的距离
	///在关闭主界面后记录距离
	/// </summary>
	public void CalculateHeroToCamera(Transform hero) {
		// World position of the screen's right edge, as seen by the main camera.
		Vector3 cameraMaxPos = Camera.main.ScreenToWorldPoint (new Vector3 (Screen.width, 0, 0));

        // Example: right edge at x = 12, hero at x = 5 and hero width 1 give a distance of 12 − 5
        // − 1 = 6. The enemy spawn point is then reset.
        mHeroDistanceToCameraRight = cameraMaxPos.x - hero.position.x - OperateManager.GetSingleton().GetHero().GetWidth();
        EnemyManager.GetSingleton().ResetEnemyCreatePoint();
	}

	public void SetCameraSpeed(float near, float middle, float far) {
		// A negative value or a missing layer leaves that layer's speed unchanged, so callers can
		// pass -1 to keep a speed.
		if (mForeCamera != null && near >= 0) {
		    mForeCamera.mMoveSpeed = near;
		}
		if (mMiddleCamera != null && middle >= 0) {
		    mMiddleCamera.mMoveSpeed = middle;
		}
		if (mFarCamera != null && far >= 0) {
		    mFarCamera.mMoveSpeed = far;
		}
	}

	public void SetCameraMoveStyle(CameraMoveStyle style) {
		if (mForeCamera != null) {
		    mForeCamera.SetMoveStyle(style);
		}
		if (mMiddleCamera != null) {
		    mMiddleCamera.SetMoveStyle(style);
		}
		if (mFarCamera != null) {
		    mFarCamera.SetMoveStyle(style);
		}
	}

    public void SetMapInfo(MapInfor mapinfo) {
        // Same as the fragment overload with index 0; each layer's list needs at least one entry.
        mForeCamera.SetMapBorder(mapinfo.mForeground[0], true);
        mMiddleCamera.SetMapBorder(mapinfo.mMiddleground[0], true);
        mFarCamera.SetMapBorder(mapinfo.mFarground[0], true);
        SetCameraSpeed(mapinfo.mForeground[0].m_Speed, mapinfo.mMiddleground[0].m_Speed, mapinfo.mFarground[0].m_Speed);
        SetSkyBox(mapinfo.m_SkyBox);
    }
    public void SetMapInfo(MapInfor mapinfo, int fragmentIndex) {
        mForeCamera.SetMapBorder(mapinfo.mForeground[fragmentIndex], true);
        mMiddleCamera.SetMapBorder(mapinfo.mMiddleground[fragmentIndex], true);
        mFarCamera.SetMapBorder(mapinfo.mFarground[fragmentIndex], true);
        // Speeds come from the same fragment as the borders, so the three layers stay consistent.
        SetCameraSpeed(mapinfo.mForeground[fragmentIndex].m_Speed, mapinfo.mMiddleground[fragmentIndex].m_Speed, mapinfo.mFarground[fragmentIndex].m_Speed);
        SetSkyBox(mapinfo.m_SkyBox);
    }

	public void SetMapInfoWithForceCamera(MapInfor mapinfo, int fragmentIndex) {
		// Only the fore layer gets new borders; the middle and far layers, the speeds and the
		// skybox are left unchanged.
		mForeCamera.SetMapBorder(mapinfo.mForeground[fragmentIndex], true);
	}
    
    public void SetMapInfo2(MapInfor mapinfo, int fragmentIndex)
    {
        // Same as SetMapInfo with a fragment index, except that the skybox is left unchanged.
        mForeCamera.SetMapBorder(mapinfo.mForeground[fragmentIndex], true);
        mMiddleCamera.SetMapBorder(mapinfo.mMiddleground[fragmentIndex], true);
        mFarCamera.SetMapBorder(mapinfo.mFarground[fragmentIndex], true);
        SetCameraSpeed(mapinfo.mForeground[fragmentIndex].m_Speed, mapinfo.mMiddleground[fragmentIndex].m_Speed, mapinfo.mFarground[fragmentIndex].m_Speed);
    }
    
    #region CodingByArt

    public void SetTownCamera() 
    {
        mForeCamera.mCameraA.gameObject.AddComponent<UICamera>();
        // The controller is attached to the fore layer's mCameraA and stored, which TownCameraMove
        // and SetCameraMoveable rely on.
        townCameraController = mForeCamera.mCameraA.gameObject.AddComponent<CameraTownController>(); //摄像机
        townCameraController.SetControlInfor(mForeCamera);
    }
    
    public void SetCameraMove() 
    {
        mForeCamera.MainCamera.SetState(CameraMoverState.Move);

        // The observer removes itself in CameraMoveEnd, so each SetCameraMove call handles only
        // one end message.
        MessageDispatcher.AddObserver(CameraMoveEnd, RSMessageType.CameraMoveEnd);
    }
    private void CameraMoveEnd() 
    {
        MessageDispatcher.RemoveObserver(CameraMoveEnd, RSMessageType.CameraMoveEnd);
    }
    public void TownCameraMove(Transform target,float duration)
    {
        // townCameraController must have been set by SetTownCamera first.
        townCameraController.MoveTo(target,duration);
    }
    #endregion
}
