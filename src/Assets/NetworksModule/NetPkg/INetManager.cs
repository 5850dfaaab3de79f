/*
 * Describes a manager that creates and removes channels by name, accepts messages, processes them
 * and frees its resources.
 */
using PBMessage;

namespace UNetPkg
{
    public interface INetManager
    {
        void CreateNetChannel(string name, string address, bool isShort, bool isHttp, bool isPost, int sendtimeout, int recvtimeout, bool useCompress, bool useEncrpt);
        bool RemoveChannel(string name);
        void AddNetMessage(NetMessageBase msg);
        void ProcessMessage();
        void Free();
    }
}
