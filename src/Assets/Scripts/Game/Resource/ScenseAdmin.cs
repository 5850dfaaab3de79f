/*
 * Holds the talents granted for a run and rolls each one by chance when it is used. Reset must run
 * before AddTalent, because it creates the list. TalentWork rolls a talent through CheckTalent and
 * applies its effect to a value. CheckBuff passes buffer lookups to the AI component.
 */
using UnityEngine;
using System.Collections.Generic;


public class TalentInfor
{
    public int talentId;

    public TalentType talentType;

    public int ratio;

    public int talentEffect;

    public int effectCounter;

    public Buffer_Type buff;
}




public class ScenseAdmin : MonoBehaviour
{

    private List<TalentInfor> talents;

    public AICommpnent mAICommponent;

    /// <summary>
    /// Reset also resets the AI component, so mAICommponent must already be assigned.
    /// </summary>
    public void Reset()
    {
        if (talents == null)
        {
            talents = new List<TalentInfor>();
        }
        talents.Clear();

        mAICommponent.Reset();
    }

    
    public void AddTalent(TalentType type, int ratio, int effect)
    {
        TalentInfor infor = new TalentInfor();
        infor.talentType = type;
        infor.ratio = ratio;
        infor.talentEffect = effect;

        if(type == TalentType.Good2Perfect)
        {

            // For Good2Perfect, effect is the number of uses, not a percentage.
            infor.effectCounter = effect;
        }
        talents.Add(infor);

    }

    
    /// <summary>
    /// Only the first talent of the given type is rolled. Random.Range(0, 1000) gives 0 to 999, so
    /// a ratio of 250 fires 25% of the time, 1000 or more always fires, and 0 or less never does.
    /// </summary>
    public TalentInfor CheckTalent(TalentType _talent)
    {
        var tInfor = talents.Find(x => x.talentType == _talent);
        if (tInfor != null)
        {
            if (tInfor.ratio > Random.Range(0, 1000))
            {
                return tInfor;
            }
        }

        return null;
    }
    

    
    /// <summary>
    /// A failed roll, or no matching talent, returns source unchanged.
    /// </summary>
    public int TalentWork(TalentType type, int source, float probability)
    {
        TalentInfor tInfor = CheckTalent(type);
        if (tInfor == null)
            return source;

        switch (type)
        {
            case TalentType.GOLD_ADD:
            case TalentType.SCORE_ADD:
                int effect = tInfor.talentEffect;
                // The effect is the whole result as a percentage, in integer maths. For example,
                // source 50 with effect 150 gives 75, and effect 50 halves it.
                return source * effect / 100;
            case TalentType.LIFE_ADD:
                return 0;
            case TalentType.BUFF:
                mAICommponent.AddBuffer((int)tInfor.buff, false, tInfor.talentEffect);

                break;

            case TalentType.ATK_DROP:
                break;

            case TalentType.Good2Perfect:
                // Each success uses one charge and returns 1. Once the charges run out, source is
                // returned.
                if (tInfor.effectCounter > 0)
                {
                    tInfor.effectCounter--;
                    return 1;
                }
                break;
            case TalentType.DropRateUp:
                int e = tInfor.talentEffect;
                return e;
        }


        return source;
    }

    
    /// <summary>
    /// Only GOLD_ADD and POINT_ADD are passed to the AI component. Any other type gives 0.
    /// </summary>
    public int CheckBuff(Buffer_Type type, int addVal)
    {
        switch (type)
        {
            case Buffer_Type.GOLD_ADD:


                int ret2 = mAICommponent.BufferWork(Buffer_Type.GOLD_ADD, addVal);
                
                return ret2;
            case Buffer_Type.POINT_ADD:
                int ret = mAICommponent.BufferWork(Buffer_Type.POINT_ADD, addVal);

                
                return ret;
            default:
                return 0;
        }

    }

    
}
