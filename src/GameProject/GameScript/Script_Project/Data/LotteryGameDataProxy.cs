//游戏里抽奖数据代理
public class LotteryGameDataProxy
{

    //构造方法
    public LotteryGameDataProxy()
    {
    }
}
