/*
 * Protobuf account record: account string, account type and platform under tags 1 to 3.
 */
using ProtoBuf;

namespace PBMessage
{
    [ProtoContract]
    public class AccountInfo : PBMessageBase
    {
        [ProtoMember(1)]
        public string account = "";

        [ProtoMember(2)]
        public int accountType;

        [ProtoMember(3)]
        public int platform;
    }
}
