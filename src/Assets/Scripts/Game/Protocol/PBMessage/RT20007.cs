/*
 * Protobuf-net contract: deviceId, recordVersion and versionID at tags 1–3, two strings around an
 * int.
 */
using ProtoBuf;

namespace PBMessage
{
    [ProtoContract]
    public class RT20007 : PBMessageBase
    {
        [ProtoMember(1)]
        public string deviceId = "";

        [ProtoMember(2)]
        public int recordVersion;

        [ProtoMember(3)]
        public string versionID = "";
    }
}
