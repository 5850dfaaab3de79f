/*
 * Downloads changed asset bundles from a CDN into persistentDataPath by comparing an online
 * version list with a local one. Launch reads the local list, from persistentDataPath or else the
 * copy shipped in streaming assets, and fetches the online list through LoadOnlineVersionFiles
 * into onlineVersionData. It downloads each entry missing from the local list through
 * DownloadFile, which sets the shared downloadFailed flag on error. It writes the online list as
 * the new local version file only when every download succeeded. Awake must run first to build the
 * paths, and Init must supply the callbacks that Launch and CheckClientVersion invoke.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System;

// 热更：本地 -> 线上
public class ResHotUpdateManager : MonoBehaviour
{
    /// <summary>
    /// Receives the completed count and the total file count, as passed by UpdateLoadingUI.
    /// </summary>
    public delegate void UpdateProgressDelegate(int progress, int total);

    public const string CDN_URL_SANDBOX = "http://203.0.113.10/";
    public const string CDN_URL_PRODUCTION = "https://cdn.example/";
    public const string CDN_URL_PRODUCTION_ORIGINAL = "http://source-cdn.example/";

    public const string CDN_IP = "https://cdn.example/";

    public const string CDN_IP_TEST = "";

    public const string PLATFORM_ANDROID = "Android";
    public const string PLATFORM_IOS = "IOS";
    public const string PLATFORM_WINDOWS_EDITOR = "WINDOWS";
    public const string PLATFORM_OSX_EDITOR = "OSX";


    /// <summary>
    /// Assigned in Awake, so GetSingleton returns null until an instance has woken.
    /// </summary>
    public static ResHotUpdateManager Instance;

    // 是否启用测试服
    public static bool TEST_SANDBOX = false;

    // 是否启用本地热更加载模式（需要真机）
    public static bool LOAD_FROM_STREAMINGASSETS = false;

    // project配置文件( project.properties )
    public static string PROJECT_PROPERTIES_URL;

    /// <summary>
    /// Built in Awake and ending in "/", so names taken from the version list are appended to it
    /// directly.
    /// </summary>
    public string CDN_URL;
    public static string SD_ROOT;
    public static string STREAMING_ASSETS_PATH;

    // byte data
    private byte[] localVersionData;
    /// <summary>
    /// Raw bytes of the online version file, kept so they can become the local version file after a
    /// fully successful download pass.
    /// </summary>
    private byte[] onlineVersionData;
    /// <summary>
    /// Set by DownloadFile on any request error and reset by Launch before its download loop.
    /// </summary>
    private bool downloadFailed;

    // 统计相关
    private string ff1;

    public int DownloadFileCount = 0;
    /// <summary>
    /// Starts at 1 and rises by one per successful download; UpdateLoadingUI reports it with
    /// DownloadFileCount.
    /// </summary>
    public int UpdateCompletedCount = 1;

    public System.Action UpdateStart;
    public System.Action UpdateComplete;
    public System.Action CheckVersion;
    public UpdateProgressDelegate UpdateProgress;

    public string str = string.Empty;






    /// <summary>
    /// 记录每个文件的版本号,格式:文件名+版本号,以<code>@</code>分隔
    /// </summary>       
    public static string VERSION_FILE = "AssetBundleVersion.txt";
    /// <summary>
    /// asset目录
    /// </summary>                  
    public static string ASSETBUNDLE = "AssetBundles";
    /// <summary>
    /// 记录ios与android版本号
    /// </summary>                
    public static string PROJECT_PROPERTIES = "project.properties";

    /// <summary>
    /// TEST_SANDBOX and the running platform are read only here, so changing TEST_SANDBOX later
    /// does not change CDN_URL or PROJECT_PROPERTIES_URL.
    /// </summary>
    void Awake()
    {
        Instance = this;


        SD_ROOT = Application.persistentDataPath + ASSETBUNDLE_PATH();
        CDN_URL = HttpNetManager.ServerURL(CDN_URL_PRODUCTION) + ENVIRONMENT() + ASSETBUNDLE_PATH();
        PROJECT_PROPERTIES_URL = HttpNetManager.ServerURL(CDN_URL_PRODUCTION) + ENVIRONMENT() + "/" + PLATFORM();

        STREAMING_ASSETS_PATH = Application.streamingAssetsPath + ASSETBUNDLE_PATH();

        Debug.Log("hotupdate:" + CDN_URL + ",environment:" + ENVIRONMENT());
    }

    public static ResHotUpdateManager GetSingleton()
    {
        return Instance;
    }

    /// <summary>
    /// Draws red debug labels each GUI pass: one when sandbox or streaming-assets mode is on, one
    /// when not on the outer network, one for the bank debug flags.
    /// </summary>
    void OnGUI()
    {
        if (LOAD_FROM_STREAMINGASSETS || TEST_SANDBOX)
        {
            GUIStyle style = new GUIStyle();
            style.normal.background = null;
            style.normal.textColor = new Color(1, 0, 0);
            style.fontSize = 20;

            GUI.Label(new Rect(Screen.width / 2, Screen.height / 2, 200, 30), "ResHotUpdate Debug Mode", style);
        }

        if (!GameDefine.IsOuterNetwork)
        {
            GUIStyle style = new GUIStyle();
            style.normal.background = null;
            style.normal.textColor = new Color(1, 0, 0);
            style.fontSize = 20;
            GUI.Label(new Rect(Screen.width / 2, 0, 200, 30), "IP_SANDBOX", style);
        }

        if (DebugInfoWindow.MoneyInBank && DebugInfoWindow.ShowMoneyTips)
        {
            GUIStyle style = new GUIStyle();
            style.normal.background = null;
            style.normal.textColor = new Color(1, 0, 0);
            style.fontSize = 30;

            GUI.Label(new Rect(Screen.width / 2, Screen.height / 2, 200, 30), "DEBUG", style);
        }
    }

    /// <summary>
    /// Must be called before Launch or CheckClientVersion, which invoke these delegates without
    /// null checks, so an unset one throws NullReferenceException.
    /// </summary>
    public void Init(System.Action start, System.Action complete, System.Action checkVersion, UpdateProgressDelegate updateprogress)
    {
        UpdateStart = start;
        UpdateComplete = complete;
        CheckVersion = checkVersion;
        UpdateProgress = updateprogress;
    }

    public string ENVIRONMENT()
    {
        return TEST_SANDBOX ? "sandbox" : "production";
    }

    // 热更新请求配置文件
    public IEnumerator CheckClientVersion()
    {
        Debug.Log("检测版本");
        // The request coroutine is awaited whether it succeeds or fails, so CheckVersion always
        // runs afterwards.
        yield return StartCoroutine(RequesProjectProperties(PROJECT_PROPERTIES_URL, PROJECT_PROPERTIES));
        CheckVersion.Invoke();
    }

    public IEnumerator Launch()
    {
        UpdateStart.Invoke();

        // 获取本地版本数据
        List<string> localVersionLists = new List<string>();
        // A version file in persistentDataPath exists only after an earlier pass downloaded files;
        // until then the list shipped in streaming assets is used.
        if (!FileExists(SD_ROOT + VERSION_FILE))
        {
            //1.初次加载 或者清除缓存 
            CheckDirectory(Application.persistentDataPath + ASSETBUNDLE_PATH()); ;
            yield return LoadVersionFilesFromStreamingAssets(PATH_HEADER() + Application.streamingAssetsPath + ASSETBUNDLE_PATH(), VERSION_FILE, localVersionLists);
        }
        else
        {
            LoadVersionFilesFromPersistentDataPath(SD_ROOT, VERSION_FILE, localVersionLists);
        }

        // 获取线上版本数据（文件列表）
        List<string> OnlineVersionLists = new List<string>();
        onlineVersionData = null;
        yield return StartCoroutine(LoadOnlineVersionFiles(CDN_URL, VERSION_FILE));
        // If the online request failed the data stays null and becomes an empty string; splitting
        // gives one empty entry, which the loop skips, so nothing is downloaded.
        string data = onlineVersionData == null ? string.Empty : Encoding.Default.GetString(onlineVersionData);
        string[] str = data.Split('@');
        OnlineVersionLists.AddRange(str);


        //得到需要更新的内容
        List<string> DownLoadFileLists = new List<string>();
        int index = 0;
        string fileData = null;
        for (int i = 0; i < OnlineVersionLists.Count; i++)
        {
            fileData = OnlineVersionLists[i];
            // Entries are compared whole as "name+version", so only a changed version triggers a
            // download: online "ui/a.ab+3" against local "ui/a.ab+2" adds "ui/a.ab".
            if (fileData != string.Empty && !localVersionLists.Contains(fileData))
            {
                DownLoadFileLists.Add(fileData.Split('+')[0]);
            }
        }

        int length = DownLoadFileLists.Count;
        DownloadFileCount = length;
        Debug.Log("更新文件数量:" + length);

        for (int i = 0; i < length; i++)
        {
            Debug.Log("############## new file:" + DownLoadFileLists[i]);
        }

        // Reports the starting progress before any file is fetched.
        UpdateLoadingUI();


        //执行下载
        downloadFailed = false;
        // Downloads run one at a time; a failure sets downloadFailed but the loop carries on with
        // the remaining files.
        for (int i = 0; i < length; i++)
        {
            Debug.Log("更新:" + DownLoadFileLists[i]);
            yield return DownloadFile(CDN_URL, DownLoadFileLists[i]);
        }

        if (length > 0)
        {
            Debug.Log("下载完成");
            // Without this write the local list is unchanged, so the next Launch compares against
            // it again and retries the same entries.
            if (!downloadFailed)
            {
                OverrideVersionFile(onlineVersionData);
                Debug.Log("同步版本文件OK");
            }
        }
        else
        {
            Debug.Log("没有可更新的文件");
        }
        Debug.Log("##更新流程结束##");
        UpdateComplete.Invoke();
    }

    // Use this for initialization
    void Start()
    {

    }

    public void UpdateLoadingUI()
    {
        // Invoked directly, so it needs Init to have set UpdateProgress.
        UpdateProgress(UpdateCompletedCount, DownloadFileCount);
    }

    /// <summary>
    /// Copies one "name+version" entry's bundle from streaming assets into persistentDataPath,
    /// creating the subfolder from the part before the last '/', e.g. "ui/a.ab+2" gives folder
    /// ".../AssetBundles/ui".
    /// </summary>
    public IEnumerator CopyLocalFilesToPersistent(string file)
    {
        string fileName = file.Split('+')[0];
        string filePath = PATH_HEADER() + Application.streamingAssetsPath + ASSETBUNDLE_PATH() + fileName;
        int pos = fileName.LastIndexOf('/');

        string path = pos == -1 ? string.Empty : fileName.Substring(0, pos);
        string directory = Application.persistentDataPath + ASSETBUNDLE_PATH() + path;
        if (!Directory.Exists(directory))
            Directory.CreateDirectory(directory);
        using (WWW www = new WWW(filePath))
        {
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogError(www.error);
            }
            else
            {
                FileInfo fileinfo = new FileInfo(Application.persistentDataPath + ASSETBUNDLE_PATH() + fileName);
                // A file already present is left untouched, even if its contents differ.
                if (!fileinfo.Exists)
                {
                    FileStream s = fileinfo.Create();
                    s.Write(www.bytes, 0, www.bytes.Length);
                    s.Flush();
                    s.Close();
                }
            }
        }
    }

    /// <summary>
    /// For Android this gives "/Android/AssetBundles/"; on an unmapped platform PLATFORM is empty
    /// and the result is "//AssetBundles/".
    /// </summary>
    public static string ASSETBUNDLE_PATH()
    {
        return "/" + PLATFORM() + "/" + ASSETBUNDLE + "/";
    }

    /// <summary>
    /// The Windows editor uses the Android folders and the OSX editor the iOS folders.
    /// </summary>
    public static string PLATFORM()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.WindowsEditor:
            case RuntimePlatform.Android:
                return PLATFORM_ANDROID;
            case RuntimePlatform.IPhonePlayer:
            case RuntimePlatform.OSXEditor:
                return PLATFORM_IOS;

            default: break;
        }
        return string.Empty;
    }

    public static string PATH_HEADER()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.WindowsEditor:
                return "file://";
            case RuntimePlatform.OSXEditor:
                return "file://";

            default: break;
        }
        return string.Empty;
    }

    public bool FileExists(string path)
    {
        return File.Exists(path);
    }

    /// <summary>
    /// FileInfo.Create truncates any existing file, so the old list is fully replaced; data must be
    /// non-null, which Launch ensures by writing only after downloads occurred.
    /// </summary>
    public void OverrideVersionFile(byte[] data)
    {
        Stream sw;
        FileInfo fileInfo = new FileInfo(SD_ROOT + VERSION_FILE);
        sw = fileInfo.Create();
        sw.Write(data, 0, data.Length);
        sw.Close();
        sw.Dispose();

    }

    public void CheckDirectory(string path)
    {
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }
    }

    /// <summary>
    /// Saves url + filename to SD_ROOT + filename, creating missing subfolders, and advances the
    /// progress count only on success.
    /// </summary>
    public IEnumerator DownloadFile(string url, string filename)
    {
        Debug.Log("UDownloadFile URL:" + CDN_URL + filename);
        using (WWW www = new WWW(url + filename))
        {
            yield return www;

            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogError("url:" + url + ",name:" + filename + "," + www.error);
                downloadFailed = true;
            }
            else
            {
                byte[] data = www.bytes;
                Debug.Log("#filename:" + filename + ",length:" + data.Length);
                FileInfo file = new FileInfo(SD_ROOT + filename);
                string ss = SD_ROOT + filename;
                // SD_ROOT contains "/" characters, so LastIndexOf always finds one and the folder
                // part is never empty.
                ss = ss.Substring(0, ss.LastIndexOf("/"));
                CheckDirectory(ss);

                Stream sw = file.Create();
                sw.Write(data, 0, data.Length);
                sw.Close();
                sw.Dispose();

                Debug.Log("download finished######### " + filename);
                UpdateCompletedCount++;
                UpdateLoadingUI();
            }
        }
    }

    /// <summary>
    /// Reads synchronously; the caller checks beforehand that the file exists, since ReadAllBytes
    /// throws otherwise.
    /// </summary>
    public void LoadVersionFilesFromPersistentDataPath(string path, string fileName, List<string> list)
    {
        byte[] data = File.ReadAllBytes(path + "/" + fileName);
        string str = Encoding.Default.GetString(data);
        string[] files = str.Split('@');
        list.AddRange(files);
    }

    public IEnumerator LoadVersionFilesFromStreamingAssets(string url, string fileName, List<string> list)
    {
        Debug.Log("!!!!!StreamingAsset:" + url + fileName);
        using (WWW www = new WWW(url + fileName))
        {
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogError(www.error);
            }
            else
            {
                // The only place localVersionData is set; on error the list stays empty, so every
                // online entry counts as new.
                localVersionData = www.bytes;
                string text = Encoding.Default.GetString(localVersionData);
                string[] splitData = text.Split('@');
                list.AddRange(splitData);
            }
        }
    }

    /// <summary>
    /// On error onlineVersionData is left as it was, which is why Launch sets it to null first.
    /// </summary>
    public IEnumerator LoadOnlineVersionFiles(string url, string fileName)
    {
        using (WWW www = new WWW(url + fileName))
        {
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogError(www.error);
            }
            else
            {
                onlineVersionData = www.bytes;
            }
        }
    }

    /// <summary>
    /// The response body is not stored; only an error is logged.
    /// </summary>
    public IEnumerator RequesProjectProperties(string url, string file)
    {
        using (WWW www = new WWW(url + "/" + file))
        {
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.LogError(www.error);
            }
        }
    }
}
