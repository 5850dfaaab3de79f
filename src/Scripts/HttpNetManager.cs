using System;
using System.Collections.Generic;
using PBMessage;
using UnityEngine;

/// <summary>
/// Hands out the http messages and, on the main thread, finishes what an answered message leaves to it
/// </summary>
public class HttpNetManager : MonoBehaviour
{
    private static HttpNetManager _instance;

    public static bool NetworkConnectionError;

    public bool NetConnectionFailed;

    public EnumConnectingState NetConnectingState;

    //answered messages, handed from the net threads to the main thread
    private Queue<MsgType> mAnsweredTypes = new Queue<MsgType>();

    //the last event request was the player's (sent with the connecting screen), not the town's own check
    public bool EventAsked;

    public static HttpNetManager Instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("HttpNetManager");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<HttpNetManager>();
            }
            return _instance;
        }
    }

    public static string URL
    {
        get
        {
            return ServerURL(GameDefine.IsOuterNetwork ? GameDefine.GAME_SERVER_URL_PRODUCTION : GameDefine.GAME_SERVER_URL_SANDBOX);
        }
    }

    /// <summary>
    /// The server setting GAME_SERVER_URL: when set it stands for the game server and the CDN address given
    /// </summary>
    public static string ServerURL(string url)
    {
        string setting = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
        return string.IsNullOrEmpty(setting) ? url : setting.TrimEnd('/') + "/";
    }

    public T GetHttpMessage<T>(MsgType type) where T : BaseHttpMsg, new()
    {
        return new T();
    }

    public void AddMsgType(MsgType type)
    {
        lock (mAnsweredTypes)
        {
            mAnsweredTypes.Enqueue(type);
        }
    }

    void Update()
    {
        while (true)
        {
            MsgType type;
            lock (mAnsweredTypes)
            {
                if (mAnsweredTypes.Count == 0)
                {
                    return;
                }
                type = mAnsweredTypes.Dequeue();
            }
            OnMsgAnswered(type);
        }
    }

    private void OnMsgAnswered(MsgType type)
    {
        switch (type)
        {
            case MsgType.RankGetStars:
                MessageDispatcher.PostMessage(RSMessageType.InitRankStarsItem);
                break;
            case MsgType.RankGetHeroes:
                MessageDispatcher.PostMessage(RSMessageType.InitRankHeroesItem);
                break;
            case MsgType.RankGetHighestScore:
                MessageDispatcher.PostMessage(RSMessageType.InitRankHigestScoreItem);
                break;
            case MsgType.ShopDiscount:
                MessageDispatcher.PostMessage(RSMessageType.UpdateDiscount);
                break;
            case MsgType.SpecialTimeCottage:
                //asked by the player: an event running opens its cottage; none: say so (an open cottage popup says it itself)
                if (EventAsked && ProxyManager.playerDataProxy.SpecialCottageRemainingTime != 0 && UITown.IsInitialized())
                {
                    UITown.GetSingleton().OpenEventActivityCottage(ProxyManager.playerDataProxy.SpecialCottageId, ENTER_TYPE.EVENT_LATEST_ACTIVITY);
                }
                else if (EventAsked && !UIUnlimitedPop.IsInitialized())
                {
                    Utility.ShowPopMessage(TEXT_DEFINES.ID.GUI_text_237);
                }
                MessageDispatcher.PostMessage(RSMessageType.UpdateSpecialCottage);
                break;
            case MsgType.ReportReadRecordversionMsg:
                //a record read from the server is the player data now (PlayerDataPrefs.SetPlayerData): the proxies read it again
                ProxyManager.InitDataProxy();
                MessageDispatcher.PostMessage(RSMessageType.GoldOrMoneyChange);
                break;
            case MsgType.RedeemCode:
                int coins = ProxyManager.playerDataProxy.AddCoinsByRedeemCode;
                ProxyManager.playerDataProxy.AddCoinsByRedeemCode = 0;
                if (coins > 0)
                {
                    ProxyManager.playerDataProxy.AddGoldByRedeemCode(coins);
                }
                break;
        }
    }
}
