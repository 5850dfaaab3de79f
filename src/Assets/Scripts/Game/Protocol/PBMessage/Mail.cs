/*
 * Protobuf mail holding an id, a sender name, sender and receiver accounts, attached items and two
 * numeric type fields. The nested AccountInfo fields stay null when absent, and the item list
 * starts empty.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace PBMessage
{
    [ProtoContract]
    public class Mail : PBMessageBase
    {
        [ProtoMember(1)]
        public string mailId = "";

        [ProtoMember(2)]
        public string fromName = "";

        [ProtoMember(3)]
        public AccountInfo fromAccount;

        [ProtoMember(4)]
        public AccountInfo toAccount;

        [ProtoMember(5)]
        public List<Item> item = new List<Item>();

        [ProtoMember(6)]
        public int type;

        [ProtoMember(7)]
        public int bType;
    }
}
