/*
 * Protobuf-net contract: an int accountType, then account and name strings, at tags 1–3.
 */
using ProtoBuf;

namespace PBMessage
{
    [ProtoContract]
    public class RT20003 : PBMessageBase
    {
        [ProtoMember(1)]
        public int accountType;

        [ProtoMember(2)]
        public string account = "";

        [ProtoMember(3)]
        public string name = "";
    }
}
