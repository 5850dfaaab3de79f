/*
 * Protobuf-net contract pairing an AccountInfo at tag 1 with a StarScore at tag 2.
 */
using ProtoBuf;

namespace PBMessage
{
    [ProtoContract]
    public class RT22003 : PBMessageBase
    {
        [ProtoMember(1)]
        public AccountInfo accountInfo;

        [ProtoMember(2)]
        public StarScore star;
    }
}
