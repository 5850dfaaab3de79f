/*
 * Protobuf friend record from the server's friend list; FriendManager copies its fields into a
 * FriendItemData for each row.
 */
using ProtoBuf;

namespace PBMessage
{
    [ProtoContract]
    public class FriendInfo : PBMessageBase
    {
        [ProtoMember(1)]
        public string id = "";

        [ProtoMember(2)]
        public string name = "";

        [ProtoMember(3)]
        public int accountType;

        [ProtoMember(4)]
        public int resStatus;

        [ProtoMember(5)]
        public int helpStatus;
    }
}
