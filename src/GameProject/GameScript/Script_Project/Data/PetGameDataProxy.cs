/*
 * Keeps the player's pet list and favourite pet, and walks the list as a ring for previous and
 * next browsing. The pets list is not created here, so it must be assigned before any method uses
 * it.
 */
using System.Collections.Generic;

//游戏里萌宠数据代理
public class PetGameDataProxy
{

    //主体相关
    public List<PetData> pets;    //萌宠列表

    public PetData curPet;    //用户喜爱的宠物

    //构造方法
    public PetGameDataProxy()
    {
    }

    //添加一只宠物
    public void AddPet(int templateid)
    {
        pets.Add(new PetData(templateid));
    }

    //删除一只宠物
    public void RemovePet(PetData data)
    {
        pets.Remove(data);
    }

    //设置当前喜爱的宠物
    public void SetCurPet(PetData data)
    {
        curPet = data;
        OperateManager.GetSingleton().LoadHero();
    }

    //获取前一只宠物
    public PetData GetPreviousPet(PetData data)
    {
        // Index 0 wraps to the last pet, and a pet not in the list yields the first one; an empty
        // list throws.
        int index = 0;//default first

        for (int i = 0; i < pets.Count; i++)
        {
            if (pets[i] == data)
            {
                if (i - 1 >= 0)
                {
                    index = i - 1;
                }
                else
                {
                    index = pets.Count - 1;
                }
                break;
            }
        }

        return pets[index];
    }

    //获取后一只宠物
    public PetData GetNextPet(PetData data)
    {
        // The last pet wraps to the first. As with GetPreviousPet, an unknown pet yields the first
        // one and an empty list throws.
        int index = 0;//default first

        for (int i = 0; i < pets.Count; i++)
        {
            if (pets[i] == data)
            {
                if (i + 1 >= pets.Count)
                {
                    index = 0;
                }
                else
                {
                    index = i + 1;
                }
                break;
            }
        }

        return pets[index];
    }
}
