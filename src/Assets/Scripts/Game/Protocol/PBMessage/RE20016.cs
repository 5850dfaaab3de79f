/*
 * Protobuf-net contract holding a Mail list at tag 1, empty when absent.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace PBMessage
{
    [ProtoContract]
    public class RE20016 : PBMessageBase
    {
        [ProtoMember(1)]
        public List<Mail> mail = new List<Mail>();
    }
}
