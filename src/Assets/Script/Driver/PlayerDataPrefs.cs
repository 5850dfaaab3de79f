/*
 * Holds the local PlayerData save, loading it from a password-zipped file in persistent storage at
 * startup and writing it back on save. Awake sets the instance, builds the binary serializer,
 * reads the zip password from a resource and only then calls LoadPlayerData, which relies on
 * Instance already being set. After loading, it fills in missing lists and builds a
 * zlib-compressed game record for DriverManager. It then asks the server through HttpNetManager
 * about the record version. Each SavePlayerData call raises RecordVersion by one.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

using Ionic.Zlib;
using PBMessage;

public class PlayerDataPrefs : MonoBehaviour
{
    public static PlayerDataPrefs Instance { get; set; }

    PlayerData Data;

    DataSerialize Sarizlize;
    ISerializeFactory SerizlizeFactory;

    string FilePath;

    string Password;

    /// <summary>
    /// Passed to BinaryHelper.ReadBytes to turn the bytes of the Data/p resource into Password.
    /// </summary>
    int BitMask = 1650815860;


    public static PlayerDataPrefs GetSingleton()
    {
        return Instance;
    }

    public static bool IsInitialized()
    {
        return Instance != null;
    }

    public  PlayerData GetPlayerData()
    {
        return Data;
    }


    /// <summary>
    /// 玩家数据更新完毕开始提交至服务器记录
    /// </summary>
    public void SetPlayerData(PlayerData data)
    {
        // Replaces the held data wholesale, then queues a ReportReadRecordversionMsg request.
        Data = null;
        Data = data;
        Debug.Log("Update PlayerData-------------完成");
        //Read record version after login
        HttpNetManager.Instance.AddMsgType(MsgType.ReportReadRecordversionMsg);
    }

    void Awake()
    {
        Instance = this;
        SerizlizeFactory = new BinarySerializeFactory();
        Sarizlize = SerizlizeFactory.CreateSerialize();
        FilePath = Application.persistentDataPath + "/" + "RunMics";

        TextAsset file = Resources.Load("Data/p") as TextAsset;
        // If the resource is missing, Password stays null and that null is handed to both zip
        // helpers.
        if(file!=null)
        {
            Password = BinaryHelper.ReadBytes(file.bytes, BitMask);
        }
        LoadPlayerData();
        
    }

    //存储本地player信息
    public void SavePlayerData()
    {
        // The stored time only moves forward: if the device clock is behind the saved time, the
        // saved value is kept.
        if(Utility.GetCurrentLocalTime()>Data.MainPlayer.time)
        {
            Data.MainPlayer.time = Utility.GetCurrentLocalTime();
        }
        Sarizlize.Serialize(FilePath, Data);

        // The version is raised before the second write, so the zipped file holds the incremented
        // value.
        Data.RecordVersion += 1;



        ISerializeFactory caclInterFactory = new BinarySerializeFactory();
        DataSerialize cSarizlize = caclInterFactory.CreateSerialize();

        cSarizlize.Serialize(FilePath, Data);
        // Zips the plain file with Password, using the same path as both source and target.
        ZipHelper.CreateZipFile(FilePath, FilePath, Password, true);
    }

    //读取本地PlayerData;
    public void LoadPlayerData()
    {
        // Unzips to FilePath in place. A successful read then deletes that plain file, while a
        // null result starts a new save through Init.
        ZipHelper.UnZipFile(FilePath, Password);
        Data = Sarizlize.Deserialize<PlayerData>(FilePath);
        Debug.Log("QQQQQQQQQQ" + FilePath);
        if (Data == null)
        {
            Data = new PlayerData();
            Data.Init();  //创建新档
        }
        else 
        {
            File.Delete(FilePath);
        }

        // This is the same object as Data, reached through the singleton. The null checks below
        // ensure these lists exist whether the save came from disk or from Init.
        PlayerData temp = GetSingleton().GetPlayerData();
        temp.AddFacebookTask(false);
        if (temp.TheChaptersOfGotGiftBag == null)
        {
            temp.TheChaptersOfGotGiftBag = new List<int>();
        }
        if (temp.TheFacebookOfGotGiftBag == null)
        {
            temp.TheFacebookOfGotGiftBag = new List<int>();
        }
        if (temp.DailyTaskDataList == null)
        {
            temp.DailyTaskDataList = new List<DailyTaskData>();
        }

        if(temp.LevelDieCount==null)
        {
            temp.LevelDieCount = new List<LevelDieCount>();
        }

        if(temp.PlayedStageHard==null)
        {
            temp.PlayedStageHard = new List<int>();
        }

        if(temp.PlayedStageEasy==null)
        {
            temp.PlayedStageEasy = new List<int>();
        }

        if(temp.BuyedGiftbagCottagesEasy==null)
        {
            temp.BuyedGiftbagCottagesEasy = new List<int>();
        }

        if(temp.BuyedGiftbagCottagesHard==null)
        {
            temp.BuyedGiftbagCottagesHard = new List<int>();
        }
        //Driver level data & cottage data create game save data
        DriverManager.GetSingleton().AddCommonManagers();
        DriverManager.GetSingleton().GameRecordData = Utility.SerializeRecord();
        // Utility serializes the record, and it is zlib-compressed before DriverManager stores it
        // alongside the current RecordVersion.
        DriverManager.GetSingleton().GameRecordData = ZlibStream.CompressBuffer(DriverManager.GetSingleton().GameRecordData);
        DriverManager.GetSingleton().RecordVersion = GetSingleton().GetPlayerData().RecordVersion;

        
        Debug.LogError("##############:" + DriverManager.GetSingleton().GameRecordData.Length+",version:"+ DriverManager.GetSingleton().RecordVersion);
        HttpNetManager.Instance.GetHttpMessage<ReadRecordWithDeviceIdMsg>(MsgType.ReportReadRecordversionMsg)
          .SendMessage(true, DriverManager.MobileDeviceId, Data.RecordVersion.ToString(), GameDefine.VERSION_BUNDLE);
        Data.ReadEnergyData();
    }

    //ReadRecordFromserver
    public void ReadRecordFromServer()
    {
        HttpNetManager.Instance.GetHttpMessage<ReadRecordWithDeviceIdMsg>(MsgType.ReportReadRecordversionMsg)
          .SendMessage(true, DriverManager.MobileDeviceId, Data.RecordVersion.ToString());
        Data.ReadEnergyData();
    }
    void OnApplicationQuit()
    {
        

    }

}
