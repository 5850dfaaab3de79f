/*
 * Keeps one tip item per TIPS_TYPE in a dictionary. Callers register items, then open, close or
 * fetch them by type. Types that are not registered are ignored by SetTipsVisible, and GetTip
 * returns null for them.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TipsManager : MonoBehaviour
{
    private static TipsManager _instance;

    public Dictionary<TIPS_TYPE, TipsItem> Dic;

    public static TipsManager GetSingleton()
    {
        return _instance;
    }

    public static bool IsInitialized()
    {
        return _instance != null;
    }

    void OnDestroy()
    {
        _instance = null;
    }

    void Awake()
    {
        // The dictionary exists only after Awake has run, so adding an item earlier would fail.
        Dic = new Dictionary<TIPS_TYPE, TipsItem>();
        _instance = this;
    }

    public void AddTipsItem(TipsItem item, bool forceAdd)
    {
        if (Dic.ContainsKey(item.TipsType))
        {
            // Without forceAdd, the first item registered for a type is kept and later ones are
            // dropped; with forceAdd, the newest item replaces it.
            if (forceAdd)
            {
                Dic.Remove(item.TipsType);
                Dic.Add(item.TipsType, item);
            }
            return;
        }
        Dic.Add(item.TipsType, item);
    }

    public void SetTipsVisible(TIPS_TYPE type, bool visible)
    {
        if (Dic.ContainsKey(type))
        {
            TipsItem item = Dic[type];
            if (visible) item.Open(); else item.Close();
        }
    }

    public TipsItem GetTip(TIPS_TYPE type)
    {
        return Dic.ContainsKey(type) ? Dic[type] : null;
    }
}
