/// <summary>
/// Languages, in the order of the TEXTSET language constants
/// </summary>
public enum LANGUAGE
{
    CN = TEXTSET.Language_Chinese_Simplified,
    EN = TEXTSET.Language_English,
    TW = TEXTSET.Language_Chinese_Traditional,
    ID = TEXTSET.Language_Indonesia,
    TH = TEXTSET.Language_Thailand,
    KR = TEXTSET.Language_Korean,
}
