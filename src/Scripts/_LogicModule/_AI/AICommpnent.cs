/*
 * A Unity component that runs a monster's skill reactions and times its buffs. SearchSkill starts
 * DoSkillAction as a coroutine for each skill with the given id. For Run and Tired, that coroutine
 * copies the skill's beat onto the parent, which it casts to Monster, and sets the parent's state
 * to Idle or Weak. Buffs live in mBuffs, count down in Update and are removed when their time runs
 * out, while BufferWork scales a value by an active buff of the matching type.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AICommpnent : MonoBehaviour {

	public Actor mParent;
	public List<SkillInfor> mSkillInfors;
	public List<BuffInfor> mBuffs;
	public bool AIStop;
	private SkillInfor mCurrentSkill;

	// Use this for initialization
	void Start () {
		// mBuffs is created here, so AddBuffer or BufferWork called before Start find it null.
		mBuffs = new List<BuffInfor>();
	}

	public void Reset()
	{
		mSkillInfors.Clear ();
	}

	public void InitSkill()
	{
	}

	public void InitTalent()
	{
	}

	public void SearchSkill(int skillId)
	{
		for	(int i = 0; i < mSkillInfors.Count; i++)
		{
			// Every matching entry starts its own coroutine, so repeated ids run side by side.
			if(mSkillInfors[i].mSkillId==skillId)
				StartCoroutine(DoSkillAction(mSkillInfors[i]));

		}
	}

	public IEnumerator DoSkillAction(SkillInfor skill)
	{
		mCurrentSkill = skill;
		switch(skill.mSkillType)
		{
		case SkillType.Run:
			DoRun();
			break;
		case SkillType.Buff:
			yield return new WaitForSeconds(0.5f);
			break;
		case SkillType.Summon:
			//SummonRola 改成看见角色再放了
			break;
		case SkillType.Tired:
			// Tired waits half a second before the monster turns weak.
			yield return new WaitForSeconds(0.5f);
			DoTired();
			break;
		case SkillType.Dark:
			DoDark();
			break;
		case SkillType.StageChange:
			//BossSummonFly 改成看见角色再放了
			break;
		}
	}

	protected void DoRun()
	{
		Monster monster = (Monster)mParent;
		monster.BeatType = mCurrentSkill.mSkillBeat;
		monster.SetState(EnumActorState.Idle);
	}

	protected void DoTired()
	{
		Monster monster = (Monster)mParent;
		monster.BeatType = mCurrentSkill.mSkillBeat;
		monster.SetState(EnumActorState.Weak);
	}

	protected void DoDark()
	{
	}

	// Update is called once per frame
	void Update () {
		if(AIStop)
			return;
		for(int i=0;i<mBuffs.Count;i++)
		{
			mBuffs[i].mBuffTime -= Time.deltaTime;

			if(mBuffs[i].mBuffTime<=0)
			{
				BufferRecover(mBuffs[i]);
				// Steps back because the removal shifts the next buff into slot i.
				i--;
			}
		}
	}

	private void BufferRecover(BuffInfor infor)
	{
		if(mBuffs.Contains(infor))
			mBuffs.Remove (infor);
	}
	
	/// <summary>
	/// 添加Buff效果 
	/// </summary>
	/// <param name="buffId">Buff Id.</param>
	/// <param name="resetHave">是否使用新的替换掉旧的.</param>
	public void AddBuffer(int buffId,bool resetHave,float buffeffect = 0)
	{
		BuffInfor infor = mBuffs.Find (x => x.mBuffId == buffId);
		UNetPkg.BuffTemplate buffTemp = ProxyManager.buffDataProxy.GetTemplateById (buffId);

		if (infor != null) 
		{
			// An existing buff is reset only when resetHave is true; otherwise the call does
			// nothing, so the same id is never added twice.
			if(resetHave)
				infor.Reset(buffTemp,buffeffect);
			return;
		}
		infor = new BuffInfor (buffTemp, buffeffect);
		mBuffs.Add (infor);
	}
	
	public int BufferWork(Buffer_Type type,int source)
	{
		// Only the first buff of this type in the list takes effect.
		BuffInfor infor = mBuffs.Find (x => x.mBuffType == type);

		if(infor==null) return source;

		switch(type)
		{
			case Buffer_Type.GOLD_ADD:
		case Buffer_Type.POINT_ADD:
			// The value is multiplied and then truncated: source 10 with mBuffValue 1.25 gives 12.
			return (int)(source*infor.mBuffValue);
			case Buffer_Type.HP_ADD:
				return 0;
		case Buffer_Type.GOOD2PERFECT:
			return 0;
		}
		return source;
	}
}
