using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Battle map info (the scene object tagged TileMap)
/// </summary>
public class MapInfor : MonoBehaviour
{
    public List<TileMapSegment> mForeground;
    public List<TileMapSegment> mMiddleground;
    public List<TileMapSegment> mFarground;

    public Transform m_HeroStartPoint;      // hero position
    public Transform m_AirPoint;            // flying monsters' height
    public Transform m_UndergroundPoint;    // river monsters' height
    public string m_Mask;                   // mask sprite
    public Material m_SkyBox;

    public MeshRenderer MapElementRender;
    public MeshRenderer MapTileRender;
}
