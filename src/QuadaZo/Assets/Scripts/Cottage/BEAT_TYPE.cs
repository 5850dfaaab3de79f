/// <summary>
/// 节拍点类型(节拍文件中的 Type)
/// </summary>
public enum BEAT_TYPE
{
    B = 0,      // boss 出现
    BA = 1,     // boss 动作
    BC = 2,     // boss 冲锋
    BT = 3,     // boss 提示音
    C = 4,      // 生成怪物
    D = 5,
    EX = 6,     // 追加事件
    M = 7,      // 指挥官
    Q = 8,      // 提示音
    T = 9,      // 节拍提示
}
