/*
 * Loads one language column of an XML string table into a flat list and serves the strings by
 * position. TEXTSET maps a language index to the attribute name read from each child of the
 * stringindex root; for example, index 1 reads the english attribute. LoadStringIndex picks its
 * source text from the hot-update folder or the local bundle, while LoadStringIndexTest takes the
 * text directly and uses language 0. Both loaders append to the same contents list, and its order
 * gives the indexes that GetStringByArrayIndex uses.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
/// <summary>
/// 2014.11.28:试验性：多语言支持
/// </summary>
public class TEXTSET
{
    public const int TEXTSET_TEXT = 0;

    // 用这些常量指向下面的数组常量，请确保表中顺序和下面的枚举顺序一致。
    public const int Language_Chinese_Simplified = 0;
    public const int Language_English = 1;
    public const int Language_Chinese_Traditional = 2;
    public const int Language_Indonesia = 3;
    public const int Language_Thailand = 4;
    public const int Language_Korean = 5;
    public const string TEXTSET_FILE_TEXT = "TextIndex.xml";

    /// <summary>
    /// Positions must match the Language_ constants above; an index outside 0 to 5 throws
    /// IndexOutOfRangeException in GetAtributesByLanguage.
    /// </summary>
    public static string[] LANGUAGE_LISTS = {
      "chinese_Simplified",
      "english",
      "chinese_Traditional",
      "Indonesia",
      "Thailand",
      "Korean"
      };
}
public class ExternalText
{
    private int mCurrentLanguage;
    private string tablename;
    List<string> contents;
    Dictionary<int, List<string>> TextContents;

    public ExternalText()
    { 

        contents = new List<string>();
    }

    public string GetAtributesByLanguage(int lang)
    {
        return TEXTSET.LANGUAGE_LISTS[lang];
    }

    public void LoadStringIndexTest(string text)
    {
        mCurrentLanguage = 0;
        System.Xml.XmlDocument xd = new System.Xml.XmlDocument();
        // With no resolver, the parser does not fetch DTDs or external entities that the text
        // refers to.
        xd.XmlResolver = null;

        xd.LoadXml(text);
        System.Xml.XmlNodeList nl = xd.SelectSingleNode("stringindex").ChildNodes;
        string content;
        string atributesname = GetAtributesByLanguage(0);
       
        for (int i = 0; i < nl.Count; i++)
        {
            // A child that lacks this language's attribute is skipped, which moves every later
            // string down by one index.
            if (nl[i].Attributes[atributesname] != null)
            {
                content = nl[i].Attributes[atributesname].Value;
                if (string.IsNullOrEmpty(content))
                {
                    // An empty value becomes the literal 'NULL', so the entry still takes up its
                    // index.
                    content = "'NULL'";
                }

                // if content == empty, assign it to 'NULL' which is String.Format's representation.
                contents.Add(content);
            }
        }



        Debug.Log("count:" + contents.Count);
    }

    /// <summary>
    /// 初始化字符串数据
    /// </summary>
    /// <param name="filename">字符串索引表</param>
    public void LoadStringIndex(string filename, int language, bool fromAssetBundle = false)
    {
        mCurrentLanguage = language;

        string result = null;

        //在资源更新情况下，result返回的还是旧数据,需要改为返回sd对应的路径
        if (fromAssetBundle)
        {
            string path = ResHotUpdateManager.SD_ROOT + "xml/" + filename;

            // A copy in the hot-update folder takes precedence over the bundled one; without
            // fromAssetBundle, the folder is never checked.
            if (System.IO.File.Exists(path))
            {
                Debug.LogError("load asset from sd!");
                result = Utility.LoadAssetBundle("xml/" + filename, filename);
            }
            else
            {
                result = Utility.LoadAssetBundleFromLocal(filename);

            }
        }
        else
        {
            result = Utility.LoadAssetBundleFromLocal(filename);
        }


        System.Xml.XmlDocument xd = new System.Xml.XmlDocument();
        xd.XmlResolver = null;
        xd.LoadXml(result);
        System.Xml.XmlNodeList nl = xd.SelectSingleNode("stringindex").ChildNodes;
        // Keeps everything before the first dot, so TextIndex.xml gives TextIndex; a name with no
        // dot makes IndexOf return -1, and Substring then throws.
        tablename = filename.Substring(0, filename.IndexOf(@"."));
        string content;
        string atributesname = GetAtributesByLanguage(language);
        for (int i = 0; i < nl.Count; i++)
        {
            if (nl[i].Attributes[atributesname] != null)
            {
                content = nl[i].Attributes[atributesname].Value;
                if (string.IsNullOrEmpty(content))
                {
                    content = "'NULL'";
                }

                // if content == empty, assign it to 'NULL' which is String.Format's representation.
                contents.Add(content);
            }
        }

        Debug.Log("count:" + contents.Count);
    }

    /// <summary>
    /// 通过数组编号返回字符串
    /// </summary>
    /// <param name="index"></param>
    public string GetStringByArrayIndex(int index)
    {
        // Indexes at or past the end return null; a negative index throws
        // ArgumentOutOfRangeException from the list.
        if (index < contents.Count)
        {
            return contents[index];
        }

        return null;
    }

    /// <summary>
    /// 设置当前语言
    /// </summary>
    /// <param name="language"></param>
    public void SetCurrentLanguage(int language)
    {
        mCurrentLanguage = language;
    }

    /// <summary>
    /// 获取当前语言
    /// </summary>
    public int GetCurrentLanguage()
    {
        // The result comes from LanguageManager's current index.
        return LanguageManager.GetSingleton().GetLanguageIndex();
    }
}
