/*
 * Star leaderboard row that adds the name and star score after the base rank and trophy setup.
 */
using UnityEngine;

public class UIRankStarsItem : UIRankItemBase
{
    public override void Init<T>(int _ranking, T _data)
    {
        base.Init(_ranking, _data);
        var data = _data as PBMessage.StarScore;
        // Names over four characters are cut, e.g. "PlayerOne" becomes "Play…".
        if (!string.IsNullOrEmpty(data.name)
           && data.name.Length > 4)
        {
            //解决名字叠加bug
            lbl_name.text = data.name.Substring(0, 4) + "…";
        }
        else
        {
            lbl_name.text = data.name;
        }
        
        lbl_score.text = data.score.ToString();
    }
}
