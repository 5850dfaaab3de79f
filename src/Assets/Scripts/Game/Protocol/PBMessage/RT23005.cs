/*
 * Protobuf-net contract with two AccountInfo objects: accountInfo at tag 1, friend at tag 2.
 */
using ProtoBuf;

namespace PBMessage
{
    [ProtoContract]
    public class RT23005 : PBMessageBase
    {
        [ProtoMember(1)]
        public AccountInfo accountInfo;

        [ProtoMember(2)]
        public AccountInfo friend;
    }
}
