/*
 * Protobuf-net contract with one int field, platform, at tag 1.
 */
using ProtoBuf;

namespace PBMessage
{
    [ProtoContract]
    public class RT10005 : PBMessageBase
    {
        [ProtoMember(1)]
        public int platform;
    }
}
