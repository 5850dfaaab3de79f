/*
 * Keeps the player's leaderboard data for three boards (star scores, hero scores and endless-level
 * high scores), each split into a global and a friends range. The Get...FromServer methods only
 * send HTTP requests. The replies arrive later through MessageDispatcher, whose observers are
 * registered in Awake, and go to the matching Set...Data method, which stores the player's own
 * rank and a fresh copy of the returned top list. Callers read those cached lists with the
 * Get...Data methods and the ranks through the read-only properties. The Post... methods upload
 * the player's own results and do not change the cache.
 */
using UnityEngine;
using System.Collections.Generic;
using PBMessage;

public class RankManager : SingletonMonoBehaviour<RankManager> {

    #region Private Attributes

    /// <summary>
    /// Each of these six lists stays null until the first reply for its board and range arrives, so
    /// readers must handle null.
    /// </summary>
    private List<StarScore> FriendStarScores;

    private List<StarScore> GlobalStarScores;

    private List<HeroScore> FriendHeroScores;

    private List<HeroScore> GlobalHeroScores;

    private List<EndlessScore> FriendHighestScores;

    private List<EndlessScore> GlobalHighestScores;

    /// <summary>
    /// The player's own rank per board and range, copied from myRank in each reply; each stays 0
    /// until its reply is stored.
    /// </summary>
    private long globalStarScoreRanking;

    private long friendsStarScoreRanking;

    private long globalHeroesRanking;

    private long friendsHerosRanking;

    private long globalHighestScoreRanking;

    private long friendsHighestScoreRanking;

    /// <summary>
    /// Only stored and returned by RankRangeType; none of the shown methods read it when choosing
    /// which data to load or return.
    /// </summary>
    private ERankRangeType rankRangeType;
    #endregion

    #region Public Attributes

    public long GlobalStarScoreRanking
    {
        get
        {
            return globalStarScoreRanking;
        }
    }

    public long FriendsStarScoreRanking
    {
        get
        {
            return friendsStarScoreRanking;
        }
    }

    public long GlobalHeroesRanking
    {
        get
        {
            return globalHeroesRanking;
        }
    }

    public long FriendsHerosRanking
    {
        get
        {
            return friendsHerosRanking;
        }
    }

    public long GlobalHighestScoreRanking
    {
        get
        {
            return globalHighestScoreRanking;
        }
    }

    public long FriendsHighestScoreRanking
    {
        get
        {
            return friendsHighestScoreRanking;
        }
    }

    public ERankRangeType RankRangeType
    {
        get
        {
            return rankRangeType;
        }
        set
        {
            // The field is written only when the new value differs from the current one; setting
            // the same range again does nothing.
            if (rankRangeType != value)
            {
                switch (RankRangeType)
                {
                    case ERankRangeType.Friends:
                        break;
                    case ERankRangeType.Global:
                        break;
                }
                rankRangeType = value;
            }
        }
    }

    #endregion

    #region Public Methods

    #endregion

    #region MonoBehaviour Callback

    /// <summary>
    /// Subscribes the three setters, so replies dispatched before this Awake runs are not cached.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        MessageDispatcher.AddObserverWithParam(SetStarScoreData, RSMessageType.LoadRankStarsSucess);
        MessageDispatcher.AddObserverWithParam(SetHeroesData, RSMessageType.LoadRankHeroesSucess);
        MessageDispatcher.AddObserverWithParam(SetHighestScoreData, RSMessageType.LoadRankHigestScoreSucess);

    }

    /// <summary>
    /// Removes the same three handler and message pairs, so the dispatcher stops calling into this
    /// object once it is destroyed.
    /// </summary>
    protected override void OnDestroy()
    {
        MessageDispatcher.RemoveObserverWithParam(SetStarScoreData, RSMessageType.LoadRankStarsSucess);
        MessageDispatcher.RemoveObserverWithParam(SetHeroesData, RSMessageType.LoadRankHeroesSucess);
        MessageDispatcher.RemoveObserverWithParam(SetHighestScoreData, RSMessageType.LoadRankHigestScoreSucess);
    }

    #endregion

    /// <summary>
    /// _data must be the star-score reply; any other type makes the cast throw InvalidCastException
    /// before any state changes.
    /// </summary>
    public void SetStarScoreData(object _data)
    {
        RE22010 _retMsg = (RE22010)_data;
        // The reply's integer type picks which rank and list pair is overwritten; a value that is
        // neither Global nor Friends leaves all state untouched.
        ERankRangeType type = (ERankRangeType)_retMsg.type;
        if (type == ERankRangeType.Global)
        {
            globalStarScoreRanking = _retMsg.myRank;
            // A new list replaces the old one rather than being refilled, so a list handed out
            // earlier by GetStarScoreData keeps the previous snapshot.
            GlobalStarScores = new List<StarScore>();
            GlobalStarScores.AddRange(_retMsg.top20);
            // Logs the rank and then one line per entry as score, three underscores, then name.
            Debug.LogError("DBG::__ SetStarScoreData ____ globalStarScoreRanking::" + globalStarScoreRanking);
            if (GlobalStarScores != null)
            {
                GlobalStarScores.ForEach(a =>
                {
                    Debug.LogError(a.score + "___" + a.name);
                });
            }
        }
        else if (type == ERankRangeType.Friends)
        {
            friendsStarScoreRanking = _retMsg.myRank;
            FriendStarScores = new List<StarScore>();
            FriendStarScores.AddRange(_retMsg.top20);
            Debug.LogError("DBG::__ SetStarScoreData ____ friendsStarScoreRanking::" + friendsStarScoreRanking);
            if (FriendStarScores != null)
            {
                FriendStarScores.ForEach(a =>
                {
                    Debug.LogError(a.score + "___" + a.name);
                });
            }

        }
    }

    /// <summary>
    /// Same flow as SetStarScoreData for the hero board; only the friends branch logs, printing
    /// each entry's hero-id count rather than the ids.
    /// </summary>
    public void SetHeroesData(object _data)
    {
        RE22012 _retMsg = (RE22012)_data;
        ERankRangeType type = (ERankRangeType)_retMsg.type;
        if (type == ERankRangeType.Global)
        {
            globalHeroesRanking = _retMsg.myRank;
            GlobalHeroScores = new List<HeroScore>();
            GlobalHeroScores.AddRange(_retMsg.top20);
        }
        else if (type == ERankRangeType.Friends)
        {
            friendsHerosRanking = _retMsg.myRank;
            FriendHeroScores = new List<HeroScore>();
            FriendHeroScores.AddRange(_retMsg.top20);
            Debug.LogError("DBG::__ SetHeroesData ____ friendsHerosRanking::" + friendsHerosRanking);
            if (FriendHeroScores != null)
            {
                FriendHeroScores.ForEach(a =>
                {
                    Debug.LogError(a.heroId.Count + "___" + a.name);
                });
            }
        }
    }

    /// <summary>
    /// Same flow for the endless-level board; both branches log each entry's heroId, name and
    /// score.
    /// </summary>
    public void SetHighestScoreData(object _data)
    {
        RE22008 _retMsg = (RE22008)_data;
        ERankRangeType type = (ERankRangeType)_retMsg.type;
        if (type == ERankRangeType.Global)
        {
            globalHighestScoreRanking = _retMsg.myRank;
            GlobalHighestScores = new List<EndlessScore>();
            GlobalHighestScores.AddRange(_retMsg.top20);
            if (GlobalHighestScores != null)
            {
                GlobalHighestScores.ForEach(a =>
                {
                    Debug.LogError(a.heroId + "___" + a.name + "_____" + a.score);
                });
            }
        }
        else if (type == ERankRangeType.Friends)
        {
            friendsHighestScoreRanking = _retMsg.myRank;
            FriendHighestScores = new List<EndlessScore>();
            FriendHighestScores.AddRange(_retMsg.top20);
            if (FriendHighestScores != null)
            {
                FriendHighestScores.ForEach(a =>
                {
                    Debug.LogError(a.heroId + "___" + a.name + "_____" + a.score);
                });
            }
        }
    }


    /// <summary>
    /// Sends the request only, and the result reaches the cache later through SetStarScoreData.
    /// _type travels as its integer value and _userIds is passed on as given, null by default.
    /// </summary>
    public void GetStarScoreDataFromServer(ERankRangeType _type,List<string> _userIds = null)
    {
        HttpNetManager.Instance.GetHttpMessage<RankGetStarsMsg>(MsgType.Http_GetStarScore).SendMessageObjects(true,(int)_type,_userIds);
    }

    /// <summary>
    /// Its reply is stored through SetHeroesData, once that message type is dispatched.
    /// </summary>
    public void GetHeroScoreDataFromServer(ERankRangeType _type, List<string> _userIds = null)
    {
        HttpNetManager.Instance.GetHttpMessage<RankGetHeroesMsg>(MsgType.Http_GetHeroData).SendMessageObjects(true, (int)_type, _userIds);
    }

    /// <summary>
    /// Its reply is stored through SetHighestScoreData.
    /// </summary>
    public void GetHighestScoreDataFromServer(ERankRangeType _type, List<string> _userIds = null)
    {
        HttpNetManager.Instance.GetHttpMessage<RankGetHighestScoreMsg>(MsgType.Http_GetEndlessLevelScore).SendMessageObjects(true, (int)_type, _userIds);
    }

    /// <summary>
    /// Packs the three values into one EndlessScore and sends it; unlike the other two post
    /// methods, it runs no checks on its input.
    /// </summary>
    public void PostHighestScoreData(string _name, int _heroId, int _score)
    {
        EndlessScore _data = new EndlessScore();
        _data.name = _name;
        _data.heroId = _heroId;
        _data.score = _score;
        HttpNetManager.Instance.GetHttpMessage<RankPostEndLessLevelScoreMsg>(MsgType.Http_PostEndlessLevelScore).SendMessageObjects(false, _data);
    }

    /// <summary>
    /// Every id is logged first, even when the guard below then rejects the call.
    /// </summary>
    public void PostHeroScoreData(string _name, List<int> _heroesIds)
    {
        if (_heroesIds != null)
        {
            _heroesIds.ForEach(a =>
            {
                Debug.LogError("DBG::" + a);
            });
        }
        // Nothing is sent for a null or empty name or a null id list; an empty id list is still
        // sent.
        if (string.IsNullOrEmpty(_name) || _heroesIds == null)
            return;
        HttpNetManager.Instance.GetHttpMessage<RankPostHerosMsg>(MsgType.Http_PostHeroScore).SendMessageObjects(false, _name,_heroesIds);
    }

    /// <summary>
    /// An empty or null name stops the call before anything is built.
    /// </summary>
    public void PostStarScoreData(string _name, int _score)
    {
        if (string.IsNullOrEmpty(_name))
            return;
        StarScore _data = new StarScore();
        _data.name = _name;
        _data.score = _score;
        // The name goes out twice, inside the StarScore and as a separate argument.
        HttpNetManager.Instance.GetHttpMessage<RankPostStarsMsg>(MsgType.Http_PostStarScore).SendMessageObjects(false, _data,_name);
    }

    /// <summary>
    /// Returns the cached list itself, not a copy, so a caller's changes alter the stored data;
    /// null before any reply for that range or for an unlisted range value.
    /// </summary>
    public List<StarScore> GetStarScoreData(ERankRangeType _rankRangeType)
    {
        switch (_rankRangeType)
        {
            case ERankRangeType.Friends:
                return FriendStarScores;
            case ERankRangeType.Global:
                return GlobalStarScores;
            default:
                return null;
        }
    }

    /// <summary>
    /// Same lookup as GetStarScoreData over the hero lists, filled by SetHeroesData.
    /// </summary>
    public List<HeroScore> GetHeroScoreData(ERankRangeType _rankRangeType)
    {
        switch (_rankRangeType)
        {
            case ERankRangeType.Friends:
                return FriendHeroScores;
            case ERankRangeType.Global:
                return GlobalHeroScores;
            default:
                return null;
        }
    }

    /// <summary>
    /// Same lookup over the endless-level lists, filled by SetHighestScoreData.
    /// </summary>
    public List<EndlessScore> GetHighestScoreData(ERankRangeType _rankRangeType)
    {
        switch (_rankRangeType)
        {
            case ERankRangeType.Friends:
                return FriendHighestScores;
            case ERankRangeType.Global:
                return GlobalHighestScores;
            default:
                return null;
        }
    }

    private void LoadRankData()
    {
        List<string> _users = new List<string>();
    }
}
