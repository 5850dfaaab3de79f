/*
 * Protobuf item entry: an item id and a count.
 */
using ProtoBuf;

namespace PBMessage
{
    [ProtoContract]
    public class Item : PBMessageBase
    {
        [ProtoMember(1)]
        public int id;

        [ProtoMember(2)]
        public int count;
    }
}
