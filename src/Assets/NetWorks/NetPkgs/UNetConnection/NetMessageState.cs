/*
 * Names each state of a network message, from invalid through completion to error kinds.
 */
namespace UNetPkg
{
    public enum NetMessageState
    {
        // 无效状态
        Invalue = 0,
        // 初始化
        Init,
        // 网络消息Structure处理
        ProcessServerData,
        // 消息完成
        Complete,
        ConnErr,
        SendErr,
        RecvErr,
        StateErr,
        /// <summary>
        /// Equals 8, one more than StateErr.
        /// </summary>
        StateMax,
    }
}
