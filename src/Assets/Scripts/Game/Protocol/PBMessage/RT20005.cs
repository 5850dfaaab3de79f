/*
 * Protobuf-net contract of five fields at tags 1–5: accountType, account, platform, deviceId and
 * versionID; the tags, not the field order, fix the wire format.
 */
using ProtoBuf;

namespace PBMessage
{
    [ProtoContract]
    public class RT20005 : PBMessageBase
    {
        [ProtoMember(1)]
        public int accountType;

        [ProtoMember(2)]
        public string account = "";

        [ProtoMember(3)]
        public int platform;

        [ProtoMember(4)]
        public string deviceId = "";

        [ProtoMember(5)]
        public string versionID = "";
    }
}
