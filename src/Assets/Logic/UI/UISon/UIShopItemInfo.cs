/*
 * Holds references to one shop entry's icon, two prop sprites with counts, and a description.
 */
using UnityEngine;

public class UIShopItemInfo : MonoBehaviour
{

    public UISprite prop1;
    public UISprite prop2;
    public UILabel prop1number;
    public UILabel prop2number;

    public UILabel desc;
    public GameObject propObj;
    public GameObject descObj;

    public UISprite icon;

}
