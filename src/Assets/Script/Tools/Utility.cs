/*
 * Static helpers for the whole game. They cover text lookup through ExternalTextManager, xml data
 * loaded from Resources or from the hot-update folder, and saving, uploading and restoring the
 * player record. They also cover time arithmetic and formatting, float comparison with a
 * tolerance, NGUI widget and popup helpers, and platform calls for store links, quitting, video
 * ads and payment logging. Most methods hand off at once to singletons such as PlayerDataPrefs,
 * HttpNetManager, UIPanelManager and AdNetworksManager, which must exist when they are called.
 * SerializeRecord produces the record for upload, and SyncGameRecord installs the zlib-compressed
 * record that comes back.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using Ionic.Zlib;
using PBMessage;
using UNetPkg;

public static class Utility
{
    /// <summary>
    /// Default tolerance for the CompareFloat helpers: two floats that differ by at most 0.0001
    /// count as equal.
    /// </summary>
    public const float FLOAT_PRECISION = 0.0001f;

    #region text

    public static string GetString(TEXT_DEFINES.ID id)
    {
        // The enum's number is passed as the index into the table ExternalTextManager loaded, so
        // that table must be loaded first.
        return ExternalTextManager.GetSingleton().GetText((int)id);
    }

    /// <summary>
    /// Text id named in a data table, by enum name or by number
    /// </summary>
    public static TEXT_DEFINES.ID GetTextDefineID(string id)
    {
        // Enum.Parse accepts a member name or a numeric string. A number with no matching member
        // still parses to that number, while an unknown name, an empty string or null throws.
        return (TEXT_DEFINES.ID)Enum.Parse(typeof(TEXT_DEFINES.ID), id);
    }

    public static string GetDiscountText(int discount)
    {
        // The argument is the share of the price still paid, so 80 gives "-20%".
        return "-" + (100 - discount) + "%";
    }

    #endregion

    #region data

    public static string LoadAssetBundleFromLocal(string fileName)
    {
        // Only the file name without its extension is used, so "data/Level.xml" loads
        // Resources/xml/Level. Resources.Load returns null when nothing is found, and reading
        // .text then throws.
        return Resources.Load<TextAsset>("xml/" + Path.GetFileNameWithoutExtension(fileName)).text;
    }

    /// <summary>
    /// A file downloaded by the hot update, under ResHotUpdateManager.SD_ROOT
    /// </summary>
    public static string LoadAssetBundle(string path, string fileName)
    {
        // The path is joined to SD_ROOT by plain concatenation, so it must supply any separator
        // the root lacks. File.ReadAllText throws if the file is missing.
        return File.ReadAllText(ResHotUpdateManager.SD_ROOT + path);
    }

    /// <summary>
    /// Saves the player data and uploads it as the record the server keeps
    /// </summary>
    public static void SaveData()
    {
        // The local save comes first, so the local copy is current even if the upload does not go
        // through.
        PlayerDataPrefs.GetSingleton().SavePlayerData();
        HttpNetManager.Instance.GetHttpMessage<GameRecordMsg>(MsgType.RQST_UPLOAD_RECORD).SendMessage(false);
    }

    /// <summary>
    /// The player record as sent to the server (the caller compresses it)
    /// </summary>
    public static byte[] SerializeRecord()
    {
        byte[] record;
        new BinarySerializeFactory().CreateSerialize().SerializeToMemory<PlayerData>(PlayerDataPrefs.GetSingleton().GetPlayerData(), out record);
        return record;
    }

    /// <summary>
    /// Takes the compressed player record from the server as the player data
    /// </summary>
    public static void SyncGameRecord(byte[] gameRecord)
    {
        // The server copy arrives zlib-compressed and is inflated first. A corrupt buffer throws
        // here, before the current player data is touched.
        byte[] record = ZlibStream.UncompressBuffer(gameRecord);
        PlayerData data = new BinarySerializeFactory().CreateSerialize().DeserializeFromMemory<PlayerData>(record);
        // Replaces the whole player data object; no fields are merged.
        PlayerDataPrefs.GetSingleton().SetPlayerData(data);
    }

    public static ShopTemplate GetItemPrice(int itemId)
    {
        return ProxyManager.shopDataProxy.GetTemplateByItemid(itemId);
    }

    /// <summary>
    /// 6006 is the last main cottage (a boss), not a music cottage
    /// </summary>
    public static bool ExceptCottageId(int cottageId)
    {
        return cottageId == GameDefine.COTTAGE_ID_6006;
    }

    /// <summary>
    /// Appends to the given list without clearing it, so the list must not be null.
    /// </summary>
    public static void ParseStringToInt(string str, ref List<int> list)
    {
        // RemoveEmptyEntries drops empty pieces, so "1,,2," yields 1 and 2. int.Parse allows
        // surrounding spaces, but any other non-number throws FormatException after the earlier
        // numbers are already added.
        string[] values = str.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i < values.Length; i++)
        {
            list.Add(int.Parse(values[i]));
        }
    }

    public static bool IsOpen(EVENT_ID id)
    {
        return EventLockerManager.GetSingleton().IsOpen(id);
    }

    #endregion

    #region time

    /// <summary>
    /// Device time in milliseconds
    /// </summary>
    public static long GetCurrentLocalTime()
    {
        // Milliseconds since the Unix epoch from the device clock, so changing the device time
        // changes this value.
        return DateTimeOffset.Now.ToUnixTimeMilliseconds();
    }

    /// <summary>
    /// Device time in seconds
    /// </summary>
    public static long GetCurrentLocalSecTime()
    {
        return DateTimeOffset.Now.ToUnixTimeSeconds();
    }

    public static void GetCurrentDate(out int year, out int month, out int day)
    {
        // DateTime.Now is read once so all three parts come from the same moment; reading it per
        // field could mix two days across midnight.
        DateTime now = DateTime.Now;
        year = now.Year;
        month = now.Month;
        day = now.Day;
    }

    /// <summary>
    /// Seconds as hours, minutes and seconds
    /// </summary>
    public static void GetLocal24HR(long time, out int hour, out int minute, out int second)
    {
        // Hours are not wrapped at 24: 90061 seconds gives 25 hours, 1 minute and 1 second.
        hour = (int)(time / 3600);
        minute = (int)(time % 3600 / 60);
        second = (int)(time % 60);
    }

    /// <summary>
    /// Milliseconds as days, hours, minutes, seconds and milliseconds
    /// </summary>
    public static void FormatTime(long time, out long day, out long hour, out long minute, out long second, out long millisecond)
    {
        // Example: 90061001 ms gives 1 day, 1 hour, 1 minute, 1 second and 1 ms. Only days are
        // left unwrapped.
        millisecond = time % 1000;
        second = time / 1000 % 60;
        minute = time / 60000 % 60;
        hour = time / 3600000 % 24;
        day = time / 86400000;
    }

    public static void FormatTimeBuilder(StringBuilder builder, long hour, long minute, long second)
    {
        // Clears the builder first, so one builder can be reused for every refresh; any text
        // already in it is lost.
        builder.Remove(0, builder.Length);
        AppendTwoDigits(builder, hour).Append(":");
        AppendTwoDigits(builder, minute).Append(":");
        AppendTwoDigits(builder, second);
    }

    public static void FormatTimeBuilder(StringBuilder builder, long day, long hour, long minute, long second)
    {
        // The clock is written first because this overload clears the builder, and the day prefix
        // is inserted afterwards. For example, 2 days and 3:04:05 gives "2d 03:04:05".
        FormatTimeBuilder(builder, hour, minute, second);
        if (day > 0)
        {
            builder.Insert(0, day + "d ");
        }
    }

    static StringBuilder AppendTwoDigits(StringBuilder builder, long value)
    {
        // Pads single digits with one zero: 7 becomes "07", while 12 stays "12".
        if (value < 10)
        {
            builder.Append("0");
        }
        return builder.Append(value);
    }

    public static int ConvertDayFromMinutes(int minutes)
    {
        // Integer division truncates, so 2879 minutes gives 1 day.
        return minutes / (24 * 60);
    }

    public static bool CompareFloatGreater(float a, float b, float precision = FLOAT_PRECISION)
    {
        // a must exceed b by more than the tolerance; inside the tolerance the two count as
        // neither greater nor less.
        return a - b > precision;
    }

    public static bool CompareFloatLess(float a, float b, float precision = FLOAT_PRECISION)
    {
        return b - a > precision;
    }

    public static bool CompareFloatEquals(float a, float b, float precision = FLOAT_PRECISION)
    {
        // The bound is inclusive, so a difference of exactly the tolerance counts as equal.
        // Together with the strict tests above, exactly one of the three comparisons holds for
        // ordinary numbers.
        return Math.Abs(a - b) <= precision;
    }

    #endregion

    #region ui

    public static void AddEventDelegate(UIButton button, EventDelegate.Callback callback)
    {
        EventDelegate.Add(button.onClick, callback);
    }

    public static void ChangeObjectDepth(GameObject go, int depth)
    {
        // Passing true includes inactive children, so hidden widgets shift too and keep their
        // order relative to the visible ones.
        UIWidget[] widgets = go.GetComponentsInChildren<UIWidget>(true);
        for (int i = 0; i < widgets.Length; i++)
        {
            // The depth is added, not set, so calling this twice shifts every widget twice.
            widgets[i].depth += depth;
        }
    }

    public static void ShowPopMessage(TEXT_DEFINES.ID id)
    {
        UIUtility.PopupConfirm(GetString(id), null, false);
    }

    public static void ShowPopMessage(TEXT_DEFINES.ID id, Action confirmCallback)
    {
        UIUtility.PopupConfirm(GetString(id), confirmCallback, false);
    }

    public static void ShowPopMessage(TEXT_DEFINES.ID id, string arg)
    {
        // The text needs a {0} slot for arg; string.Format throws FormatException if the text
        // refers to any slot above 0.
        UIUtility.PopupConfirm(string.Format(GetString(id), arg), null, false);
    }

    public static void ShowConnecting()
    {
        // Sets the shared state that CloseConnecting later moves to Finish.
        HttpNetManager.Instance.NetConnectingState = EnumConnectingState.Connecting;
        UIPanelManager.Instance.OpenUI(UINetConnecting.UIName);
    }

    /// <summary>
    /// Called from the http thread: UINetConnecting closes itself on its next update
    /// </summary>
    public static void CloseConnecting(MsgType type)
    {
        HttpNetManager.Instance.NetConnectingState = EnumConnectingState.Finish;
    }

    /// <summary>
    /// Asks the player to rate the game until he has done it once
    /// </summary>
    public static bool PopUpRateUs()
    {
        // Any non-zero RateUsState stops the popup. Otherwise the method returns whatever OpenUI
        // reports.
        if (PlayerDataPrefs.GetSingleton().GetPlayerData().RateUsState != 0)
        {
            return false;
        }
        return UIPanelManager.Instance.OpenUI(UIRateUs.UIName);
    }

    #endregion

    #region platform

    public static void OpenDownloadURL()
    {
        // Every platform other than iOS, the editor included, goes to the Google Play link.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Application.OpenURL(GameDefine.APP_STORE_DOWNLOAD_URL);
        }
        else
        {
            Application.OpenURL(GameDefine.GOOGLE_PLAY_DOWNLOAD_URL);
        }
    }

    public static void Quit()
    {
        Application.Quit();
    }

    public static void PlayVideoAd(WAY_OF_WATCH way)
    {
        // When no video is available the call does nothing, and the caller gets no signal.
        if (AdNetworksManager.GetSingleton().IsAvailable(AD_TYPE.Video, null))
        {
            AdNetworksManager.GetSingleton().Show(AD_TYPE.Video, way, null);
        }
    }

    public static void BDCLogPayment()
    {
        HttpNetManager.Instance.GetHttpMessage<global::BDCLogPayment>(MsgType.RQST_LOG_PAYMENT).SendMessage(false);
    }

    #endregion
}
