/*
 * Describes a platform TCP client: connect with send and receive timeouts, send byte arrays,
 * receive into a passed array, close.
 */
using UnityEngine;

namespace UNetPkg
{
    // 平台相关的Tcp接口描述
    public interface IUNetClient
    {
        bool IsConnected { get; }
        // 连接服务器
        bool Connect(string address, int sendTimeOut, int recvTimeOut);
        // 发送同步消息
        bool Send(byte[] msg);
        // 接收消息
        bool Receive(ref byte[] msg);
        // 关闭连接
        void Close();
    }
}
