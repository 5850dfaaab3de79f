/*
 * Protobuf-net contract of seven fields at tags 1–7: deviceId, platform, the gameRecord bytes with
 * their recordVersion, then ip, channel and versionID strings; gameRecord stays null when absent.
 */
using ProtoBuf;

namespace PBMessage
{
    [ProtoContract]
    public class RT20101 : PBMessageBase
    {
        [ProtoMember(1)]
        public string deviceId = "";

        [ProtoMember(2)]
        public int platform;

        [ProtoMember(3)]
        public byte[] gameRecord;

        [ProtoMember(4)]
        public int recordVersion;

        [ProtoMember(5)]
        public string ip = "";

        [ProtoMember(6)]
        public string channel = "";

        [ProtoMember(7)]
        public string versionID = "";
    }
}
