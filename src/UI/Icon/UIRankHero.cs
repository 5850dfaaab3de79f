/*
 * Shows the hero ranking list. Each time it is enabled, it discards the old rows, falls back to
 * the global range when there is no account, and requests scores for the current range from
 * RankManager. Whenever the InitRankHeroesItem message is dispatched, InitItemList sets the
 * player's ranking label, builds one row per score entry, and repositions the grid a frame later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UGameTools;

public class UIRankHero : MonoBehaviour
{
    public UILabel userRanking;
    public GameObject parent;
    public GameObject itemPrefab;
	
	/// <summary>
	/// 排名Item集合
	/// </summary>
    private List<GameObject> items = new List<GameObject>();

	/// <summary>
	/// Unity Awake
	/// </summary>
    void Awake()
    {
        // The observer is added in Awake and removed in OnDestroy, so rebuilds still happen while
        // the object is disabled.
        MessageDispatcher.AddObserver(InitItemList, RSMessageType.InitRankHeroesItem);
    }

	/// <summary>
	/// Unity OnDestroy
	/// </summary>
    void OnDestroy()
    {
        MessageDispatcher.RemoveObserver(InitItemList, RSMessageType.InitRankHeroesItem);
    }

	/// <summary>
	/// Unity OnEnable
	/// </summary>
    void OnEnable()
    {
        items.ForEach(
            go =>
            {
                // Each row's hero icons are destroyed before the row itself.
                go.GetComponent<UIRankHeroesItem>().DestroyItems();
                Destroy(go);
            }
        );
        items.Clear();
        // Without account info, the range is forced to Global and the change is announced before
        // Init reads RankRangeType.
        if (SingletonMonoBehaviour<AccountManager>.Instance.GetMyAccountInfo() == null)
        {
            SingletonMonoBehaviour<RankManager>.Instance.RankRangeType = ERankRangeType.Global;
            MessageDispatcher.PostMessage(RSMessageType.ERankRangeTypeChange);
        }

		Init ();
    }

    public void Init()
    {
        if (SingletonMonoBehaviour<RankManager>.Instance.RankRangeType == ERankRangeType.Global)
        {
            // A global request passes no id list. A friends request passes the friend ids held by
            // FaceBookManager.
            SingletonMonoBehaviour<RankManager>.Instance.GetHeroScoreDataFromServer(ERankRangeType.Global, null);
        }
        else
        {
            SingletonMonoBehaviour<RankManager>.Instance.GetHeroScoreDataFromServer(ERankRangeType.Friends, SingletonMonoBehaviour<FaceBookManager>.Instance.friendIds);
        }
    }

	/// <summary>
	/// Inits the item list.
	/// </summary>
    void InitItemList()
    {
        NGUITools.DestroyChildren(parent.transform);

        items = new List<GameObject>();

        // A ranking of -1 selects text 321, which shows only the owned hero count. Any other value
        // fills text 309 with the ranking and the count. The label is left unchanged when not
        // logged in.
        long userRankingNumData = SingletonMonoBehaviour<RankManager>.Instance.RankRangeType == ERankRangeType.Friends ? SingletonMonoBehaviour<RankManager>.Instance.FriendsHerosRanking : SingletonMonoBehaviour<RankManager>.Instance.GlobalHeroesRanking;
        if (SingletonMonoBehaviour<FaceBookManager>.Instance.IsLoggedIn())
        {
            if (userRankingNumData == -1)
            {
                userRanking.text = string.Format(Utility.GetString(TEXT_DEFINES.ID.GUI_text_321), ProxyManager.heroGameDataProxy.GetUserOwnHeroCount());
            }
            else
            {
                userRanking.text = string.Format(Utility.GetString(TEXT_DEFINES.ID.GUI_text_309), userRankingNumData, ProxyManager.heroGameDataProxy.GetUserOwnHeroCount());
            }
        }

		List<PBMessage.HeroScore> heroRanks = SingletonMonoBehaviour<RankManager>.Instance.GetHeroScoreData(SingletonMonoBehaviour<RankManager>.Instance.RankRangeType);
        if (heroRanks == null)
        {
            return;
        }
        for (int i = 0; i < heroRanks.Count; i++)
        {
            GameObject item = NGUITools.AddChild(parent, itemPrefab);
            // Ranks are 1-based, so the first score entry is shown as rank 1.
            item.GetComponent<UIRankHeroesItem>().Init(i + 1, heroRanks[i]);
            items.Add(item);
        }

        StartCoroutine(RefreshItemList());
    }

	/// <summary>
	/// Refreshs the item list.
	/// </summary>
	/// <returns>The item list.</returns>
    IEnumerator RefreshItemList()
    {
        // The grid and scroll view are reset one frame after the rows are added, not in the same
        // frame as AddChild.
        yield return 0;
        parent.GetComponent<UIGrid>().Reposition();
        parent.GetComponentInParent<UIScrollView>().ResetPosition();
    }
}
