/// <summary>
/// Holds the game text table (TextIndex.xml) loaded for one language
/// </summary>
public class ExternalTextManager
{
    /// <summary>
    /// Shared instance that GetSingleton creates on its first call, with no locking; IsInitialized
    /// only reports whether that has happened yet.
    /// </summary>
    private static ExternalTextManager _instance;

    /// <summary>
    /// Null until LoadBaseTextSet has run, so GetText called before then throws a
    /// NullReferenceException.
    /// </summary>
    private ExternalText mBaseText;

    public static ExternalTextManager GetSingleton()
    {
        if (_instance == null)
        {
            _instance = new ExternalTextManager();
        }
        return _instance;
    }

    public static bool IsInitialized()
    {
        return _instance != null;
    }

    public void LoadBaseTextSet(int language, bool fromAssetBundle)
    {
        // The new table is loaded completely before it is assigned, so a load that throws leaves
        // the earlier table in place.
        ExternalText text = new ExternalText();
        text.LoadStringIndex(TEXTSET.TEXTSET_FILE_TEXT, language, fromAssetBundle);
        mBaseText = text;
    }

    public string GetText(int index)
    {
        return mBaseText.GetStringByArrayIndex(index);
    }
}
