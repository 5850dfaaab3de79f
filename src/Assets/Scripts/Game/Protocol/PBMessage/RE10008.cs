/*
 * Protobuf-net contract with one int field, addCoin, at tag 1.
 */
using ProtoBuf;

namespace PBMessage
{
    [ProtoContract]
    public class RE10008 : PBMessageBase
    {
        [ProtoMember(1)]
        public int addCoin;
    }
}
