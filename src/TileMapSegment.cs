using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A map segment: borders, jump step points, scroll speed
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
