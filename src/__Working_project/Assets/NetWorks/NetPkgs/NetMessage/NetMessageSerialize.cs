/*
 * Describes conversion of a message to a byte array and back.
 */
using PBMessage;

namespace UNetPkg
{
    // Buffer转换为网络报文的接口定义
    public interface INetMessageSerialize
    {
        byte[] ToDataSteam();
        void ToStruct(byte[] data);
    }
}
