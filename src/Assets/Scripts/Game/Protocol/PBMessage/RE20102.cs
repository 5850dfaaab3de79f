/*
 * Protobuf-net contract with one string field, playerId, at tag 1.
 */
using ProtoBuf;

namespace PBMessage
{
    [ProtoContract]
    public class RE20102 : PBMessageBase
    {
        [ProtoMember(1)]
        public string playerId = "";
    }
}
