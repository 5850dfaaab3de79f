/*
 * Describes a named network channel. Init sets its address, HTTP or POST transport, timeouts, and
 * compression and encryption flags. ChangeAddress replaces the address. Exec runs the channel's
 * work, and messages and listeners are added, with listeners removed by protocol code.
 */
namespace UNetPkg
{
    public interface IUNetConnection
    {
        string Channel { get; }
        // 初始化
        void Init(string channel, string address, bool useHttp, bool usePost, int sendTimeOut, int recvTimeOut, bool useCompress,bool useEncrypt);
        // 修改地址
        void ChangeAddress(string address);
        // 处理操作
        bool Exec();
        // 关闭
        void Close();
        // 添加消息
        bool AddMessage(NetMessageBase msg);
        // 添加监听
        bool AddListener(NetListenerBase listener);
        // 移除监听
        bool RemoveListenser(int protocolCode);
        // 移除所有监听
        bool RemoveAllListenser();
    }
}
