using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 战斗地图信息 (场景中 tag 为 TileMap 的物体)
/// </summary>
public class MapInfor : MonoBehaviour
{
    public List<TileMapSegment> mForeground;
    public List<TileMapSegment> mMiddleground;
    public List<TileMapSegment> mFarground;

    public Transform m_HeroStartPoint;      // 英雄位置
    public Transform m_AirPoint;            // 飞行怪高度
    public Transform m_UndergroundPoint;    // 水中怪高度
    public string m_Mask;                   // 遮罩图片
    public Material m_SkyBox;

    public MeshRenderer MapElementRender;
    public MeshRenderer MapTileRender;
}
