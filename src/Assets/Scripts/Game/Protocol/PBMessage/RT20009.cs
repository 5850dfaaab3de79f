/*
 * Protobuf-net contract with one int field, vipType, at tag 1.
 */
using ProtoBuf;

namespace PBMessage
{
    [ProtoContract]
    public class RT20009 : PBMessageBase
    {
        [ProtoMember(1)]
        public int vipType;
    }
}
