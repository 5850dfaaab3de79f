/*
 * Protobuf-net contract: recordVersion at tag 1, gameRecord bytes at tag 2, null when absent.
 */
using ProtoBuf;

namespace PBMessage
{
    [ProtoContract]
    public class RE20006 : PBMessageBase
    {
        [ProtoMember(1)]
        public int recordVersion;

        [ProtoMember(2)]
        public byte[] gameRecord;
    }
}
