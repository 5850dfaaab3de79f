using UnityEngine;

/// <summary>
/// 城镇中的主英雄
/// </summary>
public class MainHero : MonoBehaviour
{
    void Start()
    {
        Vector3 pos = transform.position;
        transform.position = new Vector3(GameDefine.HERO_TOWN_POSITION_X, pos.y, pos.z);
    }
}
