/*
 * Protobuf-net contract: playerId, gameRecord and recordVersion at tags 1–3, a tag order unlike
 * RE20006's.
 */
using ProtoBuf;

namespace PBMessage
{
    [ProtoContract]
    public class RE20008 : PBMessageBase
    {
        [ProtoMember(1)]
        public string playerId = "";

        [ProtoMember(2)]
        public byte[] gameRecord;

        [ProtoMember(3)]
        public int recordVersion;
    }
}
