/*
 * Protobuf-net contract: ints phy and coin, a string objString and an int relife, at tags 1–4.
 */
using ProtoBuf;

namespace PBMessage
{
    [ProtoContract]
    public class RT50001 : PBMessageBase
    {
        [ProtoMember(1)]
        public int phy;

        [ProtoMember(2)]
        public int coin;

        [ProtoMember(3)]
        public string objString = "";

        [ProtoMember(4)]
        public int relife;
    }
}
