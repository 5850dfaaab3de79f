using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 地图的一段: 边界, 跳跃的台阶点, 卷动速度
/// </summary>
public class TileMapSegment : MonoBehaviour
{
    public float m_Speed;
    public Transform m_TileMapTop;
    public Transform m_TileMapBottom;
    public Transform m_TileMapLeft;
    public Transform m_TileMapRight;
    public List<Transform> m_StepPoint;
}
