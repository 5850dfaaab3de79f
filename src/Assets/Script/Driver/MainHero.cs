using UnityEngine;

/// <summary>
/// The main hero in the town
/// </summary>
public class MainHero : MonoBehaviour
{
    void Start()
    {
        Vector3 pos = transform.position;
        transform.position = new Vector3(GameDefine.HERO_TOWN_POSITION_X, pos.y, pos.z);
    }
}
