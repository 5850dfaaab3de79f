/*
 * Base for leaderboard rows. Init sets the rank label and shows a trophy only for ranks 1 to 3;
 * subclasses call it, then fill in the name and score.
 */
using UnityEngine;

public class UIRankItemBase : MonoBehaviour
{
    //名字
    public UILabel lbl_name;
    //排名
    public UILabel lbl_ranking;
    //分数
    public UILabel lbl_score;
    //玩家头像
    public UISprite spr_heroIcon;
    //奖杯Go
    public GameObject cupObj;
    //奖杯
    protected UISprite spr_cup;


    protected virtual void Awake()
    {
        // Subclasses overriding Awake must call it, or spr_cup stays null.
        spr_cup = cupObj.GetComponent<UISprite>();
    }

    public virtual void Init<T>(int _ranking, T _data)
    {
        cupObj.SetActive(IsCupShow(_ranking));
        if (IsCupShow(_ranking))
        {
            // For example, rank 2 gives "ranking_list_trophy02".
            spr_cup.spriteName = "ranking_list_trophy0"+_ranking;
        }
        lbl_ranking.text = _ranking.ToString();
    }

    //排名在3名以内显示奖杯
    protected bool IsCupShow(int _ranking)
    {
        return _ranking <= 3;
    }
}
