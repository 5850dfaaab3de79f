/*
 * Protobuf-net contract: remainingTime at tag 1 and a Goods list at tag 2; the initialized list
 * stays empty when tag 2 is absent.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace PBMessage
{
    [ProtoContract]
    public class RE10006 : PBMessageBase
    {
        [ProtoMember(1)]
        public long remainingTime;

        [ProtoMember(2)]
        public List<Goods> goods = new List<Goods>();
    }
}
