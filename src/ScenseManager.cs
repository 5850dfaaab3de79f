/*
 * Loads map scenes additively, keeps the loaded map's layer segments, hero start point and related
 * transforms, and hands the map to CameraManager. Either LoadScense coroutine must finish before
 * Restart, GetRandomSegment, the distance methods or GetTileMapSegment, since they read
 * MainMapInfor, mMainTileMap or the filled dictionary. Changing CurrentMap raises TileChange, and
 * buff and talent queries pass straight to mAdmin.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ScenseManager : MonoBehaviour 
{
    //声明一个事件
    public delegate void TileChangeHandler(int mapIndex);
    /// <summary>
    /// Raised only from the CurrentMap setter with the new index; Reset sets it to null, so
    /// subscribers must register again after each reset.
    /// </summary>
    public event TileChangeHandler TileChange;

    private static ScenseManager _instance;

	public Transform mHeroStartPoint;
	public TileMapMover mMainTileMap;
	public float mMonsterMoveDelta = 1;
	public float mBossMoveDelta = 5;
	public Transform mTransSky;
	public Transform mTransRiver;
	public string mMask;

	private int mCurrentMapIndex = 0;
	public Dictionary<TileMapLayer, List<TileMapSegment>> mTileMapSegments;
	public Camera MainCamera;
	public Camera CameraForCapture;

    public ScenseAdmin mAdmin;

    public bool BackToHomeTownFlag = false;

    public MapInfor MainMapInfor;
    /// <summary>
    /// Set only by the template overload of LoadScense; Restart passes it back to CameraManager to
    /// restart from the same fragment.
    /// </summary>
    public int CurrrentStartFragment;
	public static ScenseManager GetSingleton()
	{
		return _instance;
	}
	//定义静态属性，判断该对象是否已经被创建过
	public static bool IsInitialized()
	{
		return _instance != null;
	}

	void Awake() 
	{		
		_instance = this;
		mTileMapSegments = new Dictionary<TileMapLayer, List<TileMapSegment>>();
    }

	void OnDestroy()
	{
		// Clears the segment dictionary and the singleton so GetSingleton returns null once this
		// object is gone.
		mTileMapSegments.Clear();
		mTileMapSegments = null;
		_instance = null;
	}

	public IEnumerator LoadScense(string scense)
	{
        AsyncOperation scenseLoad = SceneManager.LoadSceneAsync(scense, LoadSceneMode.Additive);
        // Yielding the AsyncOperation resumes only after the additive load finishes, so the next
        // line can find the new scene's object; the loaded scenes must hold a GameObject tagged
        // TileMap with a MapInfor.
        yield return scenseLoad;
        MainMapInfor = GameObject.FindWithTag("TileMap").GetComponent<MapInfor>();
        mTileMapSegments[TileMapLayer.Foreground] = MainMapInfor.mForeground;
        mTileMapSegments[TileMapLayer.Middleground] = MainMapInfor.mMiddleground;
        mTileMapSegments[TileMapLayer.Farground] = MainMapInfor.mFarground;

        CameraManager.GetSingleton().SetMapInfo(MainMapInfor);
        mHeroStartPoint = MainMapInfor.m_HeroStartPoint;
        // Keeps x and y but sets z to -4 on the map's own start-point Transform, so the object in
        // the loaded scene moves.
        mHeroStartPoint.position = new Vector3(mHeroStartPoint.position.x, mHeroStartPoint.position.y, -4f);
        mMask = MainMapInfor.m_Mask;
        mTransSky = MainMapInfor.m_AirPoint;
        mTransRiver = MainMapInfor.m_UndergroundPoint;
        mMainTileMap = CameraManager.GetSingleton().mForeCamera;
    }

    public void Restart(bool jump = false)
    {
        // jump selects SetMapInfoWithForceCamera; both paths use CurrrentStartFragment, which
        // stays at its last value (0 by default) if only the string overload has loaded.
        if(jump)
            CameraManager.GetSingleton().SetMapInfoWithForceCamera(MainMapInfor,CurrrentStartFragment);
        else
            CameraManager.GetSingleton().SetMapInfo(MainMapInfor,CurrrentStartFragment);
    }

    public IEnumerator LoadScense(UNetPkg.CottageTemplate template)
    {
        AsyncOperation scenseLoad = SceneManager.LoadSceneAsync(template.scence, LoadSceneMode.Additive);
        yield return scenseLoad;
        MainMapInfor = GameObject.FindWithTag("TileMap").GetComponent<MapInfor>();
        mTileMapSegments[TileMapLayer.Foreground] = MainMapInfor.mForeground;
        mTileMapSegments[TileMapLayer.Middleground] = MainMapInfor.mMiddleground;
        mTileMapSegments[TileMapLayer.Farground] = MainMapInfor.mFarground;
        // Unlike the string overload, this passes the template's start fragment and stores it for
        // Restart.
        CameraManager.GetSingleton().SetMapInfo(MainMapInfor,template.startFragment);
        CurrrentStartFragment = template.startFragment;
        mHeroStartPoint = MainMapInfor.m_HeroStartPoint;
        mHeroStartPoint.position = new Vector3(mHeroStartPoint.position.x, mHeroStartPoint.position.y, -4f);
        mMask = MainMapInfor.m_Mask;
        mTransSky = MainMapInfor.m_AirPoint;
        mTransRiver = MainMapInfor.m_UndergroundPoint;
        mMainTileMap = CameraManager.GetSingleton().mForeCamera;

         // Thousands part of ChapterID: e.g. 3012 gives 3, which selects index 2 of the
         // element-scene arrays below.
         int chapterId=template.ChapterID/1000;//地图id

        // The music branch is chosen by the remainder after dividing by 1000, unless
        // Utility.ExceptCottageId excludes this ChapterID; it uses the music skybox colour and
        // passes false to SetMapRender, the other branch the default colour and true.
        if ((template.ChapterID % 1000) == GameDefine.MUSIC_LEVEL_ID && !Utility.ExceptCottageId(template.ChapterID))//特殊关卡
        {
            //load 共用节奏特效道具element
            SceneManager.LoadScene("MusicLightScene", LoadSceneMode.Additive);
            //load 地图特效element
            SceneManager.LoadScene(GameDefine.SCENE_MUSIC_LEVEL_ELEMENT[chapterId - 1], LoadSceneMode.Additive);
            
            //设置skybox颜色
            CameraManager.GetSingleton().SetSkyBoxColor(GameDefine.SkyBoxColor);
            //设置camera贴图
            CameraManager.GetSingleton().SetMapRender(MainMapInfor.MapElementRender,MainMapInfor.MapTileRender,false);
        }
        else //普通关卡 地图id对应element
        {
            // 9998 divides to 9, so it is forced to 1 and the default case below loads
            // SCENE_NORMAL_LEVEL_ELEMENT[0].
            if(template.ChapterID==9998)
            {
                chapterId=1;
            }
            // The listed IDs load their own element scene and ignore chapterId; any other ID
            // indexes SCENE_NORMAL_LEVEL_ELEMENT with chapterId - 1.
            switch(template.ChapterID)
            {
                case 9999:
                    //load 地图特效element
                    SceneManager.LoadScene(GameDefine.SCENE_INFINITE_LEVEL_ELEMENT, LoadSceneMode.Additive);
                    break;
                case 99991:
                     //load 地图特效element
                    SceneManager.LoadScene(GameDefine.SCENE_THINKSGIVING_LEVEL_ELEMENT, LoadSceneMode.Additive);
                    break;
                case 99992:
                     //load 地图特效element
                    SceneManager.LoadScene(GameDefine.SCENE_XMAS_LEVEL_ELEMENT, LoadSceneMode.Additive);
                    break;
                case 99993:
                     //load 地图特效element
                    SceneManager.LoadScene(GameDefine.SCENE_NEWYEARS_LEVEL_ELEMENT, LoadSceneMode.Additive);
                    break;
                default:
                     //load 地图特效element
                    SceneManager.LoadScene(GameDefine.SCENE_NORMAL_LEVEL_ELEMENT[chapterId-1], LoadSceneMode.Additive);
                    break;
            }
           
            //设置skybox颜色
            CameraManager.GetSingleton().SetSkyBoxColor(GameDefine.SkyBoxDefaultColor);
            //设置camera贴图
            CameraManager.GetSingleton().SetMapRender(MainMapInfor.MapElementRender, MainMapInfor.MapTileRender, true);
        }

        mAdmin.Reset();
    }

    public void SetTest(int index)
    {
        CameraManager.GetSingleton().SetMapInfo(MainMapInfor,index);
    }

    public void BackToHomeTown()
    {
        Time.timeScale = 1;
        // Restores Time.timeScale to 1 and queues the town state, which StateManager switches to
        // on its next Update.
        ScenseManager.GetSingleton().BackToHomeTownFlag = true;
        StateManager.GetSingleton().SetNextState(GAMESTATE.GAME_STATE_TOWN);
    }

    public void StartDistanceCount(bool start)
    {
        mMainTileMap.mNeedCheckDistance = start;
    }

    public float GetDistance()
    {
        return mMainTileMap.GetDistance();
    }

    public void Reset()
    {
        // Drops every subscriber and empties the segments without raising TileChange; mMainTileMap
        // and MainMapInfor are left as they are.
        TileChange = null;
        mCurrentMapIndex = 0;
        mTileMapSegments.Clear();
    }

    public int CurrentMap
    {
        set
        {
            mCurrentMapIndex = value;
            // Every assignment raises TileChange, even when the index is unchanged.
            TileChange(mCurrentMapIndex);
        }
        get
        {
            return mCurrentMapIndex;
        }
    }

    public TileMapSegment GetTileMapSegment(TileMapLayer layer, int index)
    {
        // Returns null when the layer was never loaded or index is not below the segment count,
        // e.g. index 5 with 5 segments.
        if (mTileMapSegments.ContainsKey(layer) && mTileMapSegments[layer].Count > index)
            return mTileMapSegments[layer][index];

        return null;
    }

    public void ActivateScenseSkill(int skill)
    {
        mAdmin.mAICommponent.SearchSkill(skill);
    }

    public IEnumerator GetRandomSegment()
    {
        CameraManager.GetSingleton().ChangeCameraEffect(Color.white, Color.black);
        // Fades, waits 1.5 scaled seconds, switches segment, then reverses the fade.
        yield return new WaitForSeconds(1.5f);
        
        // The int Random.Range excludes its upper bound, so the index runs from 0 to Count-1 of
        // the foreground segments.
        CurrentMap = UnityEngine.Random.Range(0, MainMapInfor.mForeground.Count);
        CameraManager.GetSingleton().ChangeCameraEffect(Color.black, Color.white);
    }

    public void SetRandomSegmentStart()
    {
        CurrentMap = UnityEngine.Random.Range(0, MainMapInfor.mForeground.Count);
    }

    public int CheckScenseBuffer(Buffer_Type type, int addval)
    {
        return mAdmin.CheckBuff(type, addval);
    }

    public int CheckScenseTalent(TalentType type, int addval, float probability = 0)
    {
        return mAdmin.TalentWork(type, addval, probability);
    }

    public void AddTalent(TalentType type, int ratio, int effect)
    {
        mAdmin.AddTalent(type, ratio, effect);
    }
}
