/*
 * Keeps a counter for each FuncTipType from zero up to, but not including, Max, and announces each
 * change with a TipReresh message carrying the tip type.
 */
using System.Collections.Generic;

public class FuncTipStatus
{
    public FuncTipType mTipType;
    public int mCount;
}

public class FuncTipsDataProxy
{
    private List<FuncTipStatus> mTipStatusList;

    public FuncTipsDataProxy()
    {
        mTipStatusList = new List<FuncTipStatus>();
        Reset();
    }

    /// <summary>
    /// Rebuilds one zeroed entry per tip type, so lookups always find a match for types below Max;
    /// the constructor calls it so the list starts filled.
    /// </summary>
    public void Reset()
    {
        mTipStatusList.Clear();
        for (int i = 0; i < (int)FuncTipType.Max; i++)
        {
            FuncTipStatus status = new FuncTipStatus();
            status.mTipType = (FuncTipType)i;
            status.mCount = 0;
            mTipStatusList.Add(status);
        }
    }

    public int GetTipCount(FuncTipType tipType)
    {
        for (int i = 0; i < mTipStatusList.Count; i++)
        {
            if (mTipStatusList[i].mTipType == tipType)
            {
                return mTipStatusList[i].mCount;
            }
        }

        return 0;
    }

    /// <summary>
    /// With reset the count is replaced; otherwise count is added, and negative values subtract.
    /// Either way the result is clamped at zero, and the message is posted even if no entry
    /// matched.
    /// </summary>
    public void TipStatusRefresh(FuncTipType tipType, int count, bool reset)
    {
        for (int i = 0; i < mTipStatusList.Count; i++)
        {
            if (mTipStatusList[i].mTipType == tipType)
            {
                if (reset)
                {
                    mTipStatusList[i].mCount = count;
                }
                else
                {
                    mTipStatusList[i].mCount += count;
                }

                if (mTipStatusList[i].mCount < 0)
                {
                    mTipStatusList[i].mCount = 0;
                }
            }
        }

        MessageDispatcher.PostMessageWithParam(RSMessageType.TipReresh, tipType);
    }
}
