/*
 * Protobuf-net contract: vipType (int) at tag 1 and remainingTime (long) at tag 2.
 */
using ProtoBuf;

namespace PBMessage
{
    [ProtoContract]
    public class RE20012 : PBMessageBase
    {
        [ProtoMember(1)]
        public int vipType;

        [ProtoMember(2)]
        public long remainingTime;
    }
}
