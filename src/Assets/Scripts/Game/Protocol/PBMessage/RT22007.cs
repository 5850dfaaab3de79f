/*
 * Protobuf-net contract: AccountInfo at tag 1, an int type at tag 2, and a list of account strings
 * at tag 3, empty when absent.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace PBMessage
{
    [ProtoContract]
    public class RT22007 : PBMessageBase
    {
        [ProtoMember(1)]
        public AccountInfo accountInfo;

        [ProtoMember(2)]
        public int type;

        [ProtoMember(3)]
        public List<string> account = new List<string>();
    }
}
