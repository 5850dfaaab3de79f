/*
 * Protobuf-net contract: gameRecord bytes at tag 1, recordVersion at tag 2, the reverse of
 * RE20006.
 */
using ProtoBuf;

namespace PBMessage
{
    [ProtoContract]
    public class RT20001 : PBMessageBase
    {
        [ProtoMember(1)]
        public byte[] gameRecord;

        [ProtoMember(2)]
        public int recordVersion;
    }
}
