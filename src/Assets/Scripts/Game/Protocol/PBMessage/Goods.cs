/*
 * Protobuf goods entry: an id and disPerc under tags 1 and 2.
 */
using ProtoBuf;

namespace PBMessage
{
    [ProtoContract]
    public class Goods : PBMessageBase
    {
        [ProtoMember(1)]
        public int id;

        [ProtoMember(2)]
        public int disPerc;
    }
}
