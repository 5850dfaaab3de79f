/*
 * Shows the highest-score leaderboard. When the panel is enabled, it requests data for the current
 * range: the global board, or the friends board filtered by friend ids. When the
 * InitRankHigestScoreItem message is posted, InitItemList rebuilds one row per entry and fills in
 * the player's own rank line. A coroutine then lays out the grid and scroll view one frame later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIRankHighestScore : MonoBehaviour
{
    public UILabel userRanking;
    //Item列表父物体
    public GameObject parent;
    //Item预制体
    public GameObject itemPrefab;
    //Item列表
    List<GameObject> items = new List<GameObject>();

    void Awake()
    {
        // The observer is added in Awake and removed in OnDestroy, so a message posted while the
        // panel is disabled still rebuilds the list.
        MessageDispatcher.AddObserver(InitItemList, RSMessageType.InitRankHigestScoreItem);
    }

    void OnDestroy()
    {
        MessageDispatcher.RemoveObserver(InitItemList, RSMessageType.InitRankHigestScoreItem);
    }

    void OnEnable()
    {
        // With no account info, the range is forced to Global and ERankRangeTypeChange is posted
        // before Init, so the request below always uses Global.
        if(null == AccountManager.Instance.GetMyAccountInfo())
        {
            RankManager.Instance.RankRangeType = ERankRangeType.Global;
            MessageDispatcher.PostMessage(RSMessageType.ERankRangeTypeChange);
        }
        Init();
    }

    /// <summary>
    /// Only starts the request; rows are built later by InitItemList when the message arrives.
    /// </summary>
    public void Init()
    {
          Debug.LogError(RankManager.Instance.RankRangeType+"___UIRankHighestScore");
        if (RankManager.Instance.RankRangeType == ERankRangeType.Global)
        {
              RankManager.Instance.GetHighestScoreDataFromServer(ERankRangeType.Global);
        }
        else
        {
              RankManager.Instance.GetHighestScoreDataFromServer(ERankRangeType.Friends, FaceBookManager.Instance.friendIds);
        }
        
    }

    void InitItemList()
    {
        Debug.LogError("DEV::__ UIRankHighestScore __  InitItemList");
        // Old rows are destroyed and the list is replaced so that repeated messages do not stack
        // rows.
        items.ForEach(go => Destroy(go));
        items = new List<GameObject>();
        // A value of -1 selects the text that shows only the score; any other value is shown as
        // the rank plus the score. When not logged in, the label keeps its previous text.
        long userRankingID = (RankManager.Instance.RankRangeType == ERankRangeType.Friends) ? RankManager.Instance.FriendsHighestScoreRanking : RankManager.Instance.GlobalHighestScoreRanking;
        if (FaceBookManager.Instance.IsLoggedIn())
        {
            if (userRankingID == -1)
            {
                userRanking.text = string.Format(Utility.GetString(TEXT_DEFINES.ID.GUI_text_319), ProxyManager.cottageGameDataProxy.GetInfinteLevelHighestScore());
            }
            else
            {
                userRanking.text = string.Format(Utility.GetString(TEXT_DEFINES.ID.GUI_text_307), userRankingID, ProxyManager.cottageGameDataProxy.GetInfinteLevelHighestScore());
            }
        }

        List<PBMessage.EndlessScore> listData = RankManager.Instance.GetHighestScoreData(RankManager.Instance.RankRangeType);
        // Null data leaves the list empty and skips the layout coroutine.
        if (listData == null) return;
        for (int i = 0; i < listData.Count; i++)
        {
            GameObject go = NGUITools.AddChild(parent, itemPrefab);
            // Ranks are 1-based: the entry at index 0 gets rank 1.
            go.GetComponent<UIRankHighestScoreItem>().Init(i + 1, listData[i]);
            items.Add(go);
        }
        StartCoroutine(RefreshItemList());
    }

    private IEnumerator RefreshItemList()
    {
        // Waits one frame so that the destroyed old rows are really gone before the grid
        // repositions and the scroll view resets.
        yield return 0;
        parent.GetComponent<UIGrid>().Reposition();
        parent.GetComponentInParent<UIScrollView>().ResetPosition();
    }    
}
