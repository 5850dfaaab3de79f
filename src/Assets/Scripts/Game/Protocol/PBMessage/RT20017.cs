/*
 * Protobuf-net contract with one string field, mailId, at tag 1.
 */
using ProtoBuf;

namespace PBMessage
{
    [ProtoContract]
    public class RT20017 : PBMessageBase
    {
        [ProtoMember(1)]
        public string mailId = "";
    }
}
