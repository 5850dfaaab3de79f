/*
 * Protobuf-net contract: type and myRank at tags 1–2, and an EndlessScore list at tag 3 that stays
 * empty when absent; nothing caps its count at 20.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace PBMessage
{
    [ProtoContract]
    public class RE22008 : PBMessageBase
    {
        [ProtoMember(1)]
        public int type;

        [ProtoMember(2)]
        public long myRank;

        [ProtoMember(3)]
        public List<EndlessScore> top20 = new List<EndlessScore>();
    }
}
