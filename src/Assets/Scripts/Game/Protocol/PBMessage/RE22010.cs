/*
 * Protobuf-net contract: type and myRank at tags 1–2, and a StarScore list at tag 3 that stays
 * empty when absent.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace PBMessage
{
    [ProtoContract]
    public class RE22010 : PBMessageBase
    {
        [ProtoMember(1)]
        public int type;

        [ProtoMember(2)]
        public long myRank;

        [ProtoMember(3)]
        public List<StarScore> top20 = new List<StarScore>();
    }
}
