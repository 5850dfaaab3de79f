/*
 * Maps the device's system language to a text-table index. It is reached through a
 * self-registering singleton that stays null until the component's Awake runs.
 */
using UnityEngine;

public class LanguageManager : MonoBehaviour
{
    private static LanguageManager _instance;

    public static LanguageManager GetSingleton()
    {
        return _instance;
    }

    public static bool IsInitialized()
    {
        return _instance != null;
    }

    void Awake()
    {
        _instance = this;
    }

    void OnDestroy()
    {
        _instance = null;
    }

    /// <summary>
    /// Index of the device language in the text table (TEXTSET constants); other languages get English
    /// </summary>
    public int GetLanguageIndex()
    {
        switch (Application.systemLanguage)
        {
            // Both the generic Chinese value and ChineseSimplified map to simplified text. ID and
            // TH exist in LANGUAGE, but no system language maps to them here, so those devices get
            // English.
            case SystemLanguage.Chinese:
            case SystemLanguage.ChineseSimplified:
                return (int)LANGUAGE.CN;
            case SystemLanguage.ChineseTraditional:
                return (int)LANGUAGE.TW;
            case SystemLanguage.Korean:
                return (int)LANGUAGE.KR;
            default:
                return (int)LANGUAGE.EN;
        }
    }
}
