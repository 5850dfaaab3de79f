/*
 * Protobuf-net contract carrying one AccountInfo object at tag 1.
 */
using ProtoBuf;

namespace PBMessage
{
    [ProtoContract]
    public class RT23001 : PBMessageBase
    {
        [ProtoMember(1)]
        public AccountInfo accountInfo;
    }
}
