/*
 * Shows the star leaderboard. Enabling the panel requests star data for the global range or for
 * friend ids. When InitRankStarsItem is posted, InitItemList replaces all rows, sets the player's
 * rank line from the star total, and repositions the grid after one frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIRankStars : MonoBehaviour {
    
    public UILabel userRanking;
    //Item列表父物体
    public GameObject parent;
    //Item预制体
    public GameObject itemPrefab;
    //Item列表
    List<GameObject> items = new List<GameObject>();

    void Awake()
    {
        // Registered for the whole object lifetime, not per enable, so data posted while the panel
        // is hidden is still applied.
        MessageDispatcher.AddObserver(InitItemList, RSMessageType.InitRankStarsItem);
    }

    void OnDestroy()
    {
        MessageDispatcher.RemoveObserver(InitItemList, RSMessageType.InitRankStarsItem);
    }

    void OnEnable()
    {
        // Without account info, the friends range is dropped: the range becomes Global and
        // listeners are told before the request.
        if (null == AccountManager.Instance.GetMyAccountInfo())
        {
            RankManager.Instance.RankRangeType = ERankRangeType.Global;
            MessageDispatcher.PostMessage(RSMessageType.ERankRangeTypeChange);
        }
        Init();
    }

    /// <summary>
    /// Only sends the request; InitItemList draws the rows once InitRankStarsItem is posted.
    /// </summary>
    public void Init()
    {
        Debug.LogError(RankManager.Instance.RankRangeType+"___UIRankStars");
        if (RankManager.Instance.RankRangeType == ERankRangeType.Global)
        {
            RankManager.Instance.GetStarScoreDataFromServer(ERankRangeType.Global);
        }
        else
        {
            RankManager.Instance.GetStarScoreDataFromServer(ERankRangeType.Friends, FaceBookManager.Instance.friendIds);
        }
    }

    void InitItemList()
    {
        // Clearing first keeps one row set per response.
        items.ForEach(go => Destroy(go));
        items = new List<GameObject>();

        // A value of -1 selects the text showing only the star sum; otherwise the rank and star
        // sum are shown. Nothing changes when not logged in.
        long ranking = (RankManager.Instance.RankRangeType == ERankRangeType.Friends) 
            ? RankManager.Instance.FriendsStarScoreRanking 
            : RankManager.Instance.GlobalStarScoreRanking;
        if (FaceBookManager.Instance.IsLoggedIn())
        {
            if (ranking == -1)
            {
                userRanking.text = string.Format(Utility.GetString(TEXT_DEFINES.ID.GUI_text_320), ProxyManager.cottageGameDataProxy.GetStarSumOfGame());
            }
            else
            {
                userRanking.text = string.Format(Utility.GetString(TEXT_DEFINES.ID.GUI_text_308), ranking, ProxyManager.cottageGameDataProxy.GetStarSumOfGame());
            }
        }

        List<PBMessage.StarScore> listData = RankManager.Instance.GetStarScoreData(RankManager.Instance.RankRangeType);
        // Null data ends here with no rows and no layout pass.
        if (listData == null) return;
        for (int i = 0; i < listData.Count; i++)
        {
            GameObject go = NGUITools.AddChild(parent, itemPrefab);
            // The first entry gets rank 1.
            go.GetComponent<UIRankStarsItem>().Init(i + 1, listData[i]);
            items.Add(go);
			parent.GetComponent<UIGrid>().Reposition();
        }
        StartCoroutine(RefreshItemList());
    }

    private IEnumerator RefreshItemList()
    {
        // Delayed one frame so that the grid no longer counts the rows destroyed above.
        yield return 0;
        parent.GetComponent<UIGrid>().Reposition();
        parent.GetComponentInParent<UIScrollView>().ResetPosition();
    }
}
